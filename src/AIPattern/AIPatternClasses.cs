//AI設定


using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;


#region AIPattern


namespace AIPattern
{
    /// <summary>
    /// Map coordinates run from (1,1) to (9,9). In the index scheme, attack entries start at 0 and
    /// skill entries at 5.
    /// </summary>
    public static class Params
    {

		public static readonly IVector2 cMinMap = new IVector2(1, 1);
		public static readonly IVector2 cMaxMap = new IVector2(9, 9);

		//----
		// 攻撃指定の開始インデックス定義

		public static readonly int attackStartIndex = 0;
		
		//----
		// 技指定の開始インデックス定義

		public static readonly int skillStartIndex = 5;
	}

    /// <summary>
    /// These are display-name tables looked up by the integer codes stored in the AI classes.
    /// aiTypeNames has 13 entries in AIType.Type order and aiTurnTypeNames has 13 in
    /// AITurnType.Type order. aiSubStateTypeNames follows AISubStateType.Type. aiReactiveTypeNames
    /// has 10 entries in AIReactiveType.Type order, where the attack and skill variants of an
    /// attribute share a label.
    /// </summary>
    public static class AINames
    {
        //-----
        // AIタイプ名

		public static readonly string[] aiTypeNames = {
			"近場",
			"その場",
			"マップ",
			"残HP低い",
			"最大HP低い",
			"[心]優先",
			"[技]優先",
			"[体]優先",
			"[勇]優先",
			"[知]優先",
			"範囲(小)優先",
			"範囲(大)優先",
			"遠方",
		};

		/// <summary>
		/// The id is clamped, so a bad code never throws. The unset AIType default of -1 gives
		/// entry 0, and 20 gives the last entry, index 12.
		/// </summary>
		public static string GetAITypeName(int id)
		{
			return aiTypeNames[Mathf.Clamp(id, 0, aiTypeNames.Length - 1)];
		}


        //----   
        // AIターンタイプ名

		public static readonly string[] aiTurnTypeNames = {
			"通常",
			"危険",
			"回復",
			"支援",
			"阻害",
			"逃走",
			"変更",
			"蘇生",
			"召喚",
			"分裂",
			"連続",
			"先制",
			"奥義",
		};

		public static string GetAITurnTypeName(int id)
		{
			// Out-of-range turn types clamp the same way, to entries 0 through 12.
			return aiTurnTypeNames[Mathf.Clamp(id, 0, aiTurnTypeNames.Length - 1)];
		}


        //-----
        // AI（生データ）以外のサブステートタイプ名

		public static readonly string[] aiSubStateTypeNames = {
			"行動",
			"分岐",
		};

		//-----
		// リアクティブ名

		public static readonly string[] aiReactiveTypeNames = {
			"心",
			"技",
			"体",
			"勇",
			"知",
			"心",
			"技",
			"体",
			"勇",
			"知",
		};

	}


    //-----
    // AIのタイプ (攻撃情報）

    [System.Serializable]
    public class AIType : AIPatternBase
    {
        /// <summary>
        /// m_AIType holds an AIType.Type as an int. The default -1 matches no member. m_mapX and
        /// m_mapY start at 1, the lower bound in Params.cMinMap.
        /// </summary>
        public int m_AIType = -1;
        public sbyte m_mapX = 1;
        public sbyte m_mapY = 1;

		/// <summary>
		/// These values are the indexes into aiTypeNames, so adding or reordering members needs the
		/// name table changed to match.
		/// </summary>
		public enum Type {
			Target		= 0,	// ターゲットから
			Current		= 1,	// 自分を中心に
			Floor		= 2,	// マス目指定
			LowHP		= 3,	// 残り体力の低い敵
			LowMaxHP	= 4,	// 体力上限値の低い敵
			Attr1		= 5,	// 属性[心]を優先
			Attr2		= 6,	// 属性[技]を優先
			Attr3		= 7,	// 属性[体]を優先
			Attr4		= 8,	// 属性[勇]を優先
			Attr5		= 9,	// 属性[知]を優先
			MinRange	= 10,	// 範囲(小)を優先
			MaxRange	= 11,	// 範囲(大)を優先
			FarTarget	= 12,	// 遠方の敵を狙う
		};
    }

    //-----
    // AIのサブステートタイプ
    [System.Serializable]
    public class AISubStateType : AIPatternBase
    {
        public enum Type {
            Action,		// アクションを実行
            Transit,	// 分岐を実行
        }

        /// <summary>
        /// Holds an AISubStateType.Type as an int: 0 is Action and 1 is Transit, the same order as
        /// aiSubStateTypeNames.
        /// </summary>
        public int m_AISubStateType;
        public int m_Priority;
    }


    //-----
    // AIのターンタイプ（攻撃情報）
    [System.Serializable]
    public class AITurnType : AIPatternBase
    {
        public int m_AITurnType;

		/// <summary>
		/// The explicit values 0 to 12 index aiTurnTypeNames and must stay in the same order.
		/// </summary>
		public enum Type {
			Normal		= 0,	// 通常
			Danger		= 1,	// 危険
			Heal		= 2,	// 回復
			Buff		= 3,	// 支援
			Debuff		= 4,	// 阻害
			Escape		= 5,	// 逃走
			Change		= 6,	// 変更
			Ressurect	= 7,	// 蘇生
			Summon		= 8,	// 召喚
			Divide		= 9,	// 分裂
			Continue	= 10,	// 連続
			First		= 11,	// 先制
			Secret		= 12,	// 奥義
		};
    }


    //-----
    // ターン情報（攻撃情報）
    [System.Serializable]
    public class AIData : AIPatternBase
    {
        /// <summary>
        /// m_Turn defaults to 1. m_ComParam is a struct, so GetComParam returns a copy and edits to
        /// that copy leave the stored parameters unchanged.
        /// </summary>
        public AIAction.Type m_Action;

        public sbyte m_Turn = 1;

        public ActionData m_ComParam = new ActionData();

        public AIAction.Type GetAction()
        {
            return m_Action;
        }
        
        public ActionData GetComParam()
        {
            return m_ComParam;
        }
    }

    //-----
    // ユニオン
    [System.Serializable]
    [StructLayout(LayoutKind.Explicit)]
    public struct ActionData
    {
        //アクション
        [FieldOffset(0)]
        private uint skillId;
        /// <summary>
        /// maxUse shares byte 4 with characterId1 and int1. On little-endian platforms it reads
        /// int1's low byte, so int1 = 255 gives maxUse -1.
        /// </summary>
        [FieldOffset(4)]
        private sbyte maxUse;

        //キャラ指定
        [FieldOffset(0)]
        private uint characterId0;
        [FieldOffset(4)]
        private uint characterId1;
        [FieldOffset(8)]
        private uint characterId2;
        /// <summary>
        /// The level bytes 12 to 14 and max bytes 16 to 18 sit inside int3 and int4. Byte 15
        /// belongs to no character field.
        /// </summary>
        [FieldOffset(12)]
        private byte level0;
        [FieldOffset(13)]
        private byte level1;
        [FieldOffset(14)]
        private byte level2;
        [FieldOffset(16)]
        private byte max0;
        [FieldOffset(17)]
        private byte max1;
        [FieldOffset(18)]
        private byte max2;
        
        //バフ
        [FieldOffset(12)]
        private byte buffAtkUpValue;
        /// <summary>
        /// The buff fields reuse bytes 12 to 17, so they read the same memory as the levels and
        /// maxes. Only one view is meaningful for a given action.
        /// </summary>
        [FieldOffset(13)]
        private byte buffAtkUpTurn;
        [FieldOffset(14)]
        private byte buffProtectValue;
        [FieldOffset(15)]
        private byte buffProtectTurn;
        [FieldOffset(16)]
        private byte buffBarrierValue;
        [FieldOffset(17)]
        private byte buffBarrierTurn;

        //-----
        // 汎用

        [FieldOffset(0)]
        public int int0;
        /// <summary>
        /// Unity serializes only these public ints here, so every typed getter reads data stored
        /// through int0 to int4. On little-endian platforms, int3 = 258 gives level0 = 2 and level1
        /// = 1.
        /// </summary>
        [FieldOffset(4)]
        public int int1;
        [FieldOffset(8)]
        public int int2;
        [FieldOffset(12)]
        public int int3;
        [FieldOffset(16)]
        public int int4;

        public uint GetSkillId()
        {
            return skillId;
        }

        /// <summary>
        /// The sbyte is widened to int, so negative counts stay negative.
        /// </summary>
        public int    GetMaxUse()
        {
            return maxUse;
        }

        public uint GetCharacterId0()
        {
            return characterId0;
        }

        public uint GetCharacterId1()
        {
            return characterId1;
        }

        public uint GetCharacterId2()
        {
            return characterId2;
        }
        
        public byte GetLevel0()
        {
            return level0;
        }
        
        public byte GetLevel1()
        {
            return level1;
        }
        
        public byte GetLevel2()
        {
            return level2;
        }

        public byte GetMax0()
        {
            return max0;
        }

        public byte GetMax1()
        {
            return max1;
        }

        public byte GetMax2()
        {
            return max2;
        }

        public byte GetBuffAtkUpValue()
        {
            return buffAtkUpValue;
        }
        
        public byte GetBuffAtkUpTurn()
        {
            return buffAtkUpTurn;
        }

        public byte GetBuffProtectValue()
        {
            return buffProtectValue;
        }
        
        public byte GetBuffProtectTurn()
        {
            return buffProtectTurn;
        }

        public byte GetBuffBarrierValue()
        {
            return buffBarrierValue;
        }
        
        public byte GetBuffBarrierTurn()
        {
            return buffBarrierTurn;
        }
    }

    //-----
    // リアクティブタイプ
    [System.Serializable]
    public class AIReactiveType : AIPatternBase
    {
        /// <summary>
        /// Each flag is 1 shifted by the matching Type ordinal, for example SkillSpirit = 1
        /// &lt;&lt; 5 = 32. Flags can be combined, and reordering Type changes the flag values.
        /// </summary>
        [System.Flags]
        public enum Flag {
            AttackSpirit		= 1 << (int)Type.AttackSpirit,		// 心属性攻撃を受けた
            AttackTechnique		= 1 << (int)Type.AttackTechnique,	// 技属性攻撃を受けた
            AttackBody			= 1 << (int)Type.AttackBody,		// 体属性攻撃を受けた
            AttackCourage		= 1 << (int)Type.AttackCourage,		// 勇属性攻撃を受けた
            AttackWisdom		= 1 << (int)Type.AttackWisdom,		// 知属性攻撃を受けた
            SkillSpirit			= 1 << (int)Type.SkillSpirit,		// 心属性スキルを受けた
            SkillTechnique		= 1 << (int)Type.SkillTechnique,	// 技属性スキルを受けた
            SkillBody			= 1 << (int)Type.SkillBody,			// 体属性スキルを受けた
            SkillCourage		= 1 << (int)Type.SkillCourage,		// 勇属性スキルを受けた
            SkillWisdom			= 1 << (int)Type.SkillWisdom,		// 知属性スキルを受けた
        };
        
        public enum Type {
            AttackSpirit,
            AttackTechnique,
            AttackBody,
            AttackCourage,
            AttackWisdom,
            SkillSpirit,
            SkillTechnique,
            SkillBody,
            SkillCourage,
            SkillWisdom,
        }
    }

    //-----
    // アクションの繰り返し
    [System.Serializable]
    public class AIRepeat : AIPatternBase
    {
        /// <summary>
        /// The repeat range is inclusive at both ends. Both default to 1, so by default an action
        /// runs once.
        /// </summary>
        public int m_RepeatStart = 1;
        public int m_RepeatEnd = 1;

        public AIRepeat() { }

        public int GetRepeatCount()
        {
            // Equal bounds return directly, with no random draw.
            if (m_RepeatStart == m_RepeatEnd) {
                return m_RepeatStart;
            }

            // When GameManager.instance is present the draw comes from it. Otherwise it falls back
            // to UnityEngine.Random with the same arguments.
            if (GameManager.instance) {
                return GameManager.instance.RandomRange(m_RepeatStart, m_RepeatEnd + 1);
            } else {
                // Unity's integer Random.Range excludes the upper bound, so the +1 makes the end
                // reachable: start 2 and end 4 give 2, 3 or 4.
                return Random.Range(m_RepeatStart, m_RepeatEnd + 1);
            }
        }
    }

    //-----
    // モンスターパラメータ
    public class AIParameter : AIPatternBase
    {
    }

    public class AISelectType : AIPatternBase
    {
        public byte m_Select = 1;
    }

    /// <summary>
    /// Empty common base for the AI setting classes. It has no members.
    /// </summary>
    public abstract class AIPatternBase
    {
    }

    //-----
    // AIの分岐
    [System.Serializable]
    public class AIPatternTransit
    {

        /// <summary>
        /// m_Type is cast to TransitType.Type in GetTransitType without a range check.
        /// </summary>
        public int m_Type;
        /// <summary>
        /// Each Transit is one branch target. It starts with m_Num 1 and m_Id -1.
        /// </summary>
        public List<Transit> m_Next = new List<Transit>();
        public AIReactiveType m_reactiveType = new AIReactiveType();


        //----
        // 分岐先
        [System.Serializable]
        public class Transit
        {
            public int m_Num = 1;
            public int m_Id = -1;
        }


        public AIPatternTransit()
        {
        }

        public List<Transit> GetList()
        {
            return m_Next;
        }       
        
        public bool IsNext()
        {
            // Returns true when at least one branch is listed.
            return m_Next.Any();
        }

        public TransitType.Type GetTransitType()
        {
            return (TransitType.Type)m_Type;
        }

        public int Count()
        {
            // LINQ Count on a List gives the same result as m_Next.Count.
            return m_Next.Count();
        }

        /// <summary>
        /// Private and unchecked: an index outside m_Next throws ArgumentOutOfRangeException.
        /// </summary>
        private Transit this[int indexer]
        {
            get
            {
                return m_Next[indexer];
            }
        }

    }
}


#endregion

/*
 * Holds the battle state every character shares: a stat block (Info) built from unit master data,
 * and a Wave record describing how an enemy enters, drops loot and counts as a target. Assigning
 * unitData is what fills the stats: it looks up the Unit for the current battle mode, derives HP,
 * attack, defense, speed and skills, applies the PvP attribute HP rate and any special-attack
 * (tokkou) boost, then builds the AI pattern controller. That setter reads battleMode,
 * PvPAttrHPRates, getHPInt, getMaxHPInt and _isSupport, so these must be set before unitData is
 * assigned. Most other properties only read from info, info.unit or wave.
 */
using UnityEngine;
using System.Collections;

public abstract class CharacterBase : MonoBehaviour, AIPattern.IAIPatternChara
{
  /// <summary>
  /// Per-character stats and skill data, filled in once by the unitData setter.
  /// </summary>
  public class Info
  {
    public EntangledInt uniqueId;
    public EntangledInt baseHp;
    public EntangledInt hp;
    public EntangledInt maxHp;
    public EntangledInt power;
    public EntangledInt def;
    public EntangledInt spd;
    public EntangledInt max_chakra;
    public Net.CharaData unitData;
    public Unit unit;
    public Unit edit;
    public Vector2 mapPosition;
    public Vector2 push;
    /// <summary>
    /// Collision radius in map units; the radius property exposes it read-only.
    /// </summary>
    public float radius = 40;
    public Skill skill;
    public Skill secret;
    public string skillText = string.Empty;
    public string secretText = string.Empty;
    /// <summary>
    /// Stored as a fraction: unit.chainRate is a percentage, so 150 becomes 1.5.
    /// </summary>
    public float chainRate;
    public AIPattern.AIType.Type aiType;
    public AIPattern.AIPatternController pattern;
  }
  protected Info info = new Info();

  [System.Serializable]
  public class Wave
  {
    public int wIndex;
    public WaveInfo.Type enemyType;
    public int enterPosition_x;
    public int enterPosition_y;
    public int bossId;
    public BossBase.Parts bossParts;
    public int dropCoin;
    public bool isDropCard;
    public DropGem.Rarity dropGemRarity;
    public WaveInfo info = new WaveInfo();
  }
  protected Wave wave = new Wave();

  public enum UseAttackType
  {
    Attack,
    Skill,
    Secret
  }
  protected UseAttackType atkType;

  // support
  protected bool _isSupport = false;
  /// <summary>
  /// Read only; _isSupport is set by subclasses, and when true the unitData setter applies no
  /// tokkou boost.
  /// </summary>
  public bool isSupport { get { return _isSupport; } }

  /// <summary>
  /// Updated by the hp setter and UpdateAlive; isAlive returns it unchanged, so it can lag behind
  /// hp if info.hp.Value is written directly.
  /// </summary>
  private bool alive;
  /// <summary>
  /// Optional factories that wrap a starting HP value in an EntangledInt; when null, the unitData
  /// setter creates a plain EntangledInt instead.
  /// </summary>
  protected System.Func<int, EntangledInt> getHPInt;
  protected System.Func<int, EntangledInt> getMaxHPInt;
  /// <summary>
  /// HP percentages indexed by attribute minus one (attributes 1 to 5), used only in PvP.
  /// </summary>
  protected int[] PvPAttrHPRates;
  protected GameConfig.BattleMode battleMode = GameConfig.BattleMode.Normal;
  public SpecialAttackInputParam tokkouParam;

  public int uniqueId { get { return info.uniqueId != null ? info.uniqueId.Value : -1; } }
  public uint chara_id { get { return info.unitData.chara_id; } }
  public int baseHp { get { return info.baseHp != null ? info.baseHp.Value : 0; } }
  public int hp
  {
    get { return info.hp != null ? info.hp.Value : 0; }
    protected set
    {
      if (info.hp == null)
      {
        info.hp = new EntangledInt(value);
      }
      // Stored HP is clamped to [0, maxHp], so maxHp must be set first or the value is clamped to
      // 0.
      info.hp.Value = Mathf.Clamp(value, 0, maxHp);
      // alive is taken from the unclamped value, so a negative value gives false and anything
      // above maxHp gives true.
      alive = 0 < value;
    }
  }
  public int maxHp
  {
    get { return info.maxHp != null ? info.maxHp.Value : 0; }
    protected set
    {
      // Does nothing when info.maxHp is null; the unitData setter is the one that creates it.
      if (info.maxHp != null)
      {
        info.maxHp.Value = value;
      }
    }
  }
  public int power
  {
    get
    {
      return info.power.Value;
    }
  }

    public int def { get { return info.def.Value; } }
  public int spd { get { return info.spd.Value; } }

  public bool isAlive { get { return alive; } }

  public Net.CharaData unitData
  {
    get { return info.unitData; }
    protected set
    {
      // Only the first assignment counts; any later assignment is silently ignored.
      if (info.unitData != null)
      {
        return;
      }

      var em = SingleObject<ExternalData>.instance;
      var bPvP = (battleMode == GameConfig.BattleMode.PvP);
      info.unitData = value;
      info.unit = em.GetUnit(info.unitData.chara_id, battleMode);
      info.edit = null;
      // HP
      var hp = info.unit.GetHp(info.unitData.chara_level) + (int)info.unitData.plus_s;
      // PvP属性倍率
      var attr = info.unit.attr;
      if (bPvP)
      {
        if (PvPAttrHPRates != null)
        {
          // The Clamp comparison is a range check: it passes only when attr is between 1 and 5
          // inclusive.
          if (attr == Mathf.Clamp(attr, 1, 5))
          {
            // The rate is a percentage; for example, hp 1000 with a rate of 120 gives 1200,
            // truncated to an int.
            var HPRate = (PvPAttrHPRates[attr - 1] * 0.01f);
            hp = (int)(hp * HPRate);
          }
        }
      }
      info.maxHp = getMaxHPInt == null ? new EntangledInt(hp) : getMaxHPInt(hp);
      info.hp = getHPInt == null ? new EntangledInt(hp) : getHPInt(hp);
      // baseHp keeps the mode-adjusted HP before any tokkou boost, and the boost below then adds
      // the same increase to all three values.
      info.baseHp = new EntangledInt(hp);
      // 力
      info.power = new EntangledInt(info.unit.GetAtk(info.unitData.chara_level) + (int)info.unitData.plus_a);
      info.def = new EntangledInt((!bPvP ? info.unit.GetDef(info.unitData.chara_level) : info.unit.GetDefPvP(info.unitData.chara_level)) + (int)info.unitData.plus_d);
      info.spd = new EntangledInt(info.unit.GetSpeed(info.unitData.chara_level) + (int)info.unitData.plus_sp);
      // chakra
      info.max_chakra = new EntangledInt(info.unit.chakuraMax);
      // チェインヒットゲージ増減率
      info.chainRate = info.unit.chainRate * 0.01f;
      // スキル
      var skillID = !bPvP ? info.unit.skillId : info.unit.skillIdPvP;
      info.skill = em.GetSkill(skillID);
      // 奥義スキル
      var sSkillID = !bPvP ? info.unit.sSkillId : info.unit.sSkillIdPvP;
      info.secret = em.GetSkill(sSkillID);

      GameManager gm = GameManager.instance;

      // 特効持ち
      bool isTokkou = false;
      CharacterUnit unit = this as CharacterUnit;
      if (unit != null)
      {
        // Tokkou applies only to CharacterUnit instances. In the listed story, event and similar
        // categories it applies to non-enemies; in League it applies to the defender, and to the
        // attacker only in a real match (not CPU matching).
        switch ((GameConfig.StageCategory)em.userInfo.selectMissionData.category)
        {
        case GameConfig.StageCategory.Story:
        case GameConfig.StageCategory.Event:
        case GameConfig.StageCategory.StoryHard:
        case GameConfig.StageCategory.SRoad:
        case GameConfig.StageCategory.Trial:
        case GameConfig.StageCategory.Arena:
        case GameConfig.StageCategory.SideStory:
        case GameConfig.StageCategory.SideStoryHard:
          if (unit.isEnemy == false)
          {
            isTokkou = true;
          }
          break;
        case GameConfig.StageCategory.League:
          // 自分が守備側
          // 攻撃側 ただし、リアル対戦の場合
          if (unit.isDefender || (unit.isAttacker && (gm.bpMng.um.isStartMatchingCpu == false)))
          {
            isTokkou = true;
          }
          break;
        }
      }

      //サポート時は特効は掛からない
      if ((_isSupport == false) && isTokkou)
      {
        tokkouParam = gm.GetTokkouChara(info.unitData.chara_id);
        if (tokkouParam != null)
        {
          float num;

          // HP
          info.unit = info.unit.Clone();
          // Rates are in thousandths, and anything up to 1000 means no change. For example, hpRate
          // 1500 with hp 1000 gives 1500, so addHp is 500 and is added to maxHp, hp and baseHp.
          num = Mathf.CeilToInt(hp * (tokkouParam.hpRate <= 1000 ? 1.0f : tokkouParam.hpRate / 1000f));
          var addHp = (int)num - hp;
          info.maxHp.Value += addHp;
          info.hp.Value += addHp;
          info.baseHp.Value += addHp;
          // 力
          num = info.power.Value * (tokkouParam.attackRate <= 1000 ? 1.0f : tokkouParam.attackRate / 1000f);
          info.power = new EntangledInt(Mathf.CeilToInt(num));
          // 素早さ
          num = info.spd.Value * (tokkouParam.speedRate <= 1000 ? 1.0f : tokkouParam.speedRate / 1000f);
          info.spd = new EntangledInt(Mathf.CeilToInt(num));
          // スキル
          if (tokkouParam.skillId != 0)
          {
            info.skill = em.GetSkill((uint)tokkouParam.skillId);
          }
          // 奥義スキル
          if (info.secret.id != 0 && tokkouParam.sskillId != 0)
          {
            info.secret = em.GetSkill((uint)tokkouParam.sskillId);
          }
          // フィールドスキルID
          if (tokkouParam.fieldSkillID != 0)
          {
            info.unit.fieldSkillId = (uint)tokkouParam.fieldSkillID;
          }
          // バディースキルID
          if (tokkouParam.buddySkillID != 0)
          {
            info.unit.buddySkillId = (uint)tokkouParam.buddySkillID;
          }
          // コネクトスキルid情報、個別に入れ替え
          for (int i = 0; i < info.unit.connectSkills.Length; i++)
          {
            if (tokkouParam.connectSkillIds[i] == 0)
            {
              continue;
            }
            if (info.unit.connectSkills[i] == 0)
            {
              continue;
            }
            info.unit.connectSkills[i] = (uint)tokkouParam.connectSkillIds[i];
          }
        }
      }
      // Recomputes alive from the final HP, because the tokkou step writes info.hp.Value directly
      // and bypasses the hp setter.
      UpdateAlive();
      // スキル名
      if (info.skill.id != 0)
      {
        info.skillText = em.GetLanguageData(info.skill.langNameID);
      }
      if (info.secret.id != 0)
      {
        info.secretText = em.GetLanguageData(info.secret.langNameID);
      }
      // AI
      var ai = em.GetAIData((int)info.unit.aiid);
      info.pattern = new AIPattern.AIPatternController(this, ai);
      // The same AI data feeds the pattern controller and the subclass hook SetAIList.
      SetAIList(ai);
    }
  }
  /// <summary>
  /// Creates the editable copy lazily on first access and returns that same copy afterwards, until
  /// a new unitData is assigned.
  /// </summary>
  public Unit editUnitInfo { get { if (info.edit == null) { info.edit = info.unit.Clone(); } return info.edit; } }

  public Unit unitInfo { get { return info.unit; } }

  public string unitName { get { return SingleObject<ExternalData>.instance.GetLanguageData(info.unit.langId); } }
  public string unitNameSecond { get { return SingleObject<ExternalData>.instance.GetLanguageData(info.unit.langId2); } }

  public virtual string skillText { get { return info.skillText; } }
  public Skill skill { get { return info.skill; } }
  public virtual string secretText { get { return info.secretText; } }
  public Skill secret { get { return info.secret; } }

  public string criIcon { get { return info.unit.criId; } }
  public int ImageId { get { return info.unit.imageId; } }

  public Vector2 mapPosition { get { return info.mapPosition; } set { info.mapPosition = value; } }

#region 地形
  public int paramType { get { return info.unit.type; } }
  public int paramType2 { get { return info.unit.type2; } }
#endregion

  public uint[] charaTypes { get { return info.unit.charaTypes; } }

  public Vector2 push { get { return info.push; } set { info.push = value; } }
  public float radius { get { return info.radius; } }

  public string mountEffectName { get { return info.unit.mountEffect; } }

  public int max_chakra { get { return info.max_chakra.Value; } }

  /// <summary>
  /// Converts the float map position with Map.ToIntPosition.
  /// </summary>
  public Vector2 mapIntPosition { get { return Map.ToIntPosition(mapPosition); } }

  public int wIndex { get { return wave.wIndex; } set { wave.wIndex = value; } }

  public uint changeMapId { get { return (uint)wave.info.changeMapBgId; } }

  public bool isBeatOffPoolPosition { get { return wave.info.poolPosition; } }

  public WaveInfo.Type enemyType { get { return wave.enemyType; } set { wave.enemyType = value; } }

  public uint fieldSkillId { get { return info.unit.fieldSkillId; } }
  /// <summary>
  /// hp divided by maxHp as floats; for example, 250 out of 1000 gives 0.25.
  /// </summary>
  public float _HpRatio { get { return (float)hp / (float)maxHp; } }
  public virtual int _Turn { get { return 0; } }
  protected virtual int _AtkTurn { get { return 0; } set { } }
  public virtual string _Name { get { return unitName; } }
  public virtual AIPattern.AIType.Type _DefaultAI { get { return AIPattern.AIType.Type.Target; } }
  public virtual bool _IsSkillSeal { get { return true; } }

  public virtual int AIID { get { return 0; } }
  public virtual int _ReactiveType { get { return 0; } }
  public virtual System.Collections.Generic.IEnumerable<CharacterUnit> _AllCurrentDeck { get { return null; } }

  public void UpdateAlive()
  {
    alive = 0 < info.hp.Value;
  }

  protected virtual void SetAIList(AIPattern.AIPatternList list) { }
  protected virtual void SetAITurn(int turn) { }

  /// <summary>
  /// The getter reads from the pattern controller, while the setter only stores info.aiType, which
  /// GetDefaultAIType returns.
  /// </summary>
  public AIPattern.AIType.Type aiType { get { return info.pattern.GetAIType(); } set { info.aiType = value; } }
  public AIPattern.AIType.Type GetDefaultAIType() { return info.aiType; }

  public abstract void AddReactiveType(AIPattern.AIReactiveType.Flag flag);
  public abstract void BattleUpdate();

  public void SetBattleMode(GameConfig.BattleMode mode)
  {
    battleMode = mode;
  }

  public bool isTarget { get { return (wave.enemyType != WaveInfo.Type.NoTarget); } }
  public bool isBoss { get { return (wave.enemyType == WaveInfo.Type.Boss); } }
  public bool isMBoss { get { return (wave.enemyType == WaveInfo.Type.MBoss); } }

  public IVector2 enterPosition
  {
    get { return new IVector2(wave.enterPosition_x, wave.enterPosition_y); }
    set
    {
      wave.enterPosition_x = value.x;
      wave.enterPosition_y = value.y;
    }
  }

  public int bossId { get { return wave.bossId; } set { wave.bossId = value; } }
  public BossBase.Parts bossParts { get { return wave.bossParts; } set { wave.bossParts = value; } }
  /// <summary>
  /// Parts.Invalid marks a character that is not a boss part.
  /// </summary>
  public bool isBossParts { get { return (bossParts != BossBase.Parts.Invalid); } }
  public int dropCoin { get { return wave.dropCoin; } set { wave.dropCoin = value; } }
  public bool isDropCard { get { return wave.isDropCard; } set { wave.isDropCard = value; } }
  /// <summary>
  /// Looks up the rarity of the dropped unit in Normal mode, whatever the current battle mode.
  /// </summary>
  public int dropCardRarity { get { return SingleObject<ExternalData>.instance.GetUnit(info.unit.dropId, GameConfig.BattleMode.Normal).rare; } }
  public uint dropCardId { get { return info.unit.dropId; } }
  public DropGem.Rarity dropGemRarity { get { return wave.dropGemRarity; } set { wave.dropGemRarity = value; } }
  public bool isDropGem
  {
    get
    {
      // Any nonzero rarity counts as a gem drop.
      return ((int)dropGemRarity != 0);
    }
  }

  /// <summary>
  /// Drops the references to the unit and unitData when the GameObject is destroyed.
  /// </summary>
  void OnDestroy()
  {
    info.unit = null;
    info.unitData = null;
  }
}

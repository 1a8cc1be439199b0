/*
 * Defines serializable data records for map items, enemy sets and enemy waves, plus a
 * MonoBehaviour that holds a MapInfo. Each record class offers a Clone built on MemberwiseClone.
 * Every field in these three classes is a value type or an enum, so a clone shares no mutable
 * state with its source. WaveInfo packs two meanings into its fields: a negative id marks a
 * command instead of an enemy, and count and param are read differently depending on the type or
 * command.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class MapItemInfo
{
    public MapItem.MainType mainType;
    public int x;
    public int y;
    public int type;
    public MapItem.Item item;
    public int coin; //!< コインの時のみ使用
    public int selfHeal; //!< 自分回復の時のみ使用
    public int allHeal; //!< 全体回復の時のみ使用
    public bool initPos; //!< 初期地点かどうか
    public bool randPos; //!< ランダム出現があるかどうか
    public int minTurn; //!< 出現時間のターン数の初期値
    public int maxTurn; //!< 出現時間のターン数のばらつき
    public int minRepeat; //!< 回数制限の初期値
    public int maxRepeat; //!< 回数制限のばらつき
    public int minGrowthTurn; //!< 育成フィールドにおける最低時間
    public int maxGrowthTurn; //!< 育成フィールドにおける最大時間

    public MapItemInfo()
    {
    }

    /// <summary>
    /// Three display names. GetTypeNames returns this shared array itself, so a caller that writes
    /// into it changes what every later caller sees.
    /// </summary>
    static string[] typeNames = { "小", "中", "大" };

    public static string[] GetTypeNames()
    {
        return typeNames;
    }

    public MapItemInfo Clone()
    {
        var info = (MapItemInfo)base.MemberwiseClone();
        return info;
    }

    /// <summary>
    /// Returns false in every case and changes no field.
    /// </summary>
    public bool Optimize()
    {
        bool result = false;
        return result;
    }

    bool Convert()
    {
        bool result = false;
        return result;
    }
}

[System.Serializable]
public class EnemySet
{
    public int enemySetId;
    public int rate;
    public int towerGemNormal;
    public int towerGemRare;
    public int towerGemSpecial;
    public int towerExp;

    public EnemySet()
    {
    }

    public EnemySet(int enemySetId, int rate, int towerGemNormal = 0, int towerGemRare = 0, int towerGemSpecial = 0, int towerExp = 0) {
        this.enemySetId = enemySetId;
        this.rate = rate;
        this.towerGemNormal = towerGemNormal;
        this.towerGemRare = towerGemRare;
        this.towerGemSpecial = towerGemSpecial;
        this.towerExp = towerExp;
    }

    /// <summary>
    /// クローンする
    /// </summary>
    public EnemySet Clone()
    {
        var info = (EnemySet)base.MemberwiseClone();
        return info;
    }
}

[System.Serializable]
public class WaveInfo
{
    public enum Type
    {
        Unit,
        NoTarget, // 非敵
        Boss,
        MBoss,
    }

    /// <summary>
    /// Stored as an int and cast to Type by GetEnemyType. The default 0 is Unit, so a new WaveInfo
    /// is an ordinary enemy.
    /// </summary>
    public int type = 0;
    public int id;
    public int aiType;
    public int rangeType;
    public bool enabled = true; // 出現させるか

    public uint level = 1;
    public int count = 1; //!< 敵なら出現数 ボスならHP
    public int enterType; // 出現条件
    public int enterId = 1; // 出現条件用 ID
    public int way = 5; // 出現回数

    public bool rare;
    public int param;
    public int dropRate;

    public int bossId;
    public int bossParts;

    public int changeMapBgId;

    public bool poolPosition;

    public enum Command
    {
        WaitFrame = -1,
        WaitDestroyAll = -2,
        WaitDestroyWave = -3,
    }

    /// <summary>
    /// Commands reuse id as a negative value. For example, WaitDestroyAll stores -2, which makes
    /// isCommand true and lets GetCommand read the same value back.
    /// </summary>
    public void SetCommand(Command command)
    {
        this.id = (int)command;
    }
    
    public WaveInfo()
    {
    }

    public Type GetEnemyType()
    {
        return (Type)type;
    }

    static string[] typeNames = { "敵", "非敵", "ボス", "中ﾎﾞｽ" };

    public static string[] GetTypeNames()
    {
        return typeNames;
    }

    public bool isTarget()
    {
        return type != (int)Type.NoTarget;
    }

    public bool isBoss()
    {
        return type == (int)Type.Boss;
    }

    public bool isMBoss()
    {
        return type == (int)Type.MBoss;
    }

    /// <summary>
    /// Only Boss collapses to 1, because for a boss count holds HP. MBoss still returns count.
    /// </summary>
    public int GetCount()
    {
        return isBoss() ? 1 : count;
    }

    public int GetBossHp()
    {
        return count;
    }

    public bool isCommand()
    {
        return id < 0;
    }


    public Command GetCommand()
    {
        return (Command)id;
    }

    /// <summary>
    /// param is shared: it is the wait in turns for WaitFrame and the target wave id for
    /// WaitDestroyWave.
    /// </summary>
    public int GetWaitTurn()
    {
        return param;
    }

    public int GetWaitDestroyWaveId()
    {
        return param;
    }

    public WaveInfo Clone()
    {
        var info = (WaveInfo)base.MemberwiseClone();
        return info;
    }
}

[System.Serializable]
public class MapData : MonoBehaviour
{
    /// <summary>
    /// データの最適化をする
    /// </summary>
    /// <returns>The optimize.</returns>
    public bool Optimize()
    {
        // Delegates to mapInfo, so a null mapInfo raises NullReferenceException.
        return this.mapInfo.Optimize();
    }

    public MapInfo mapInfo;
}

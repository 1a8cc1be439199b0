/*
 * Holds the response types for arena rankings and arena records. Each response carries an int res
 * from ResBase plus an array of entries. ArenaRank and ArenaRecord each have a parameterless
 * constructor and a constructor that copies every field from another instance.
 */
using System;

public class ResBase
{
    public int res;
}

public class ResArenaRankingAll : ResBase
{
    public ArenaRank[] arank;
}

public class ResArenaRankingFriend : ResBase
{
    public ArenaRank[] frank;
}

public class ArenaRank
{
    #region NotNull
    public uint arank;
    public string name;
    public uint rank;
    public uint uid;
    #endregion

    #region Nullable
    public ulong oid;
    public uint apt;
    public uint wnum;
    public uint lnum;
    #endregion

    public ArenaRank()
    {
    }

    /// <summary>
    /// Copies field by field. name takes the same string reference, which is enough because strings
    /// are immutable.
    /// </summary>
    public ArenaRank(ArenaRank rank)
    {
        arank = rank.arank;
        name = rank.name;
        this.rank = rank.rank;
        uid = rank.uid;
        oid = rank.oid;
        apt = rank.apt;
        wnum = rank.wnum;
        lnum = rank.lnum;
    }
}

public class ResArenaRecord : ResBase
{
    public ArenaRecord[] records;
}

public class ArenaRecord
{
    /// <summary>
    /// Record stat type.
    /// </summary>
    public enum Stat
    {
        /// <summary>
        /// [集約]
        /// </summary>
        Aggregate = 0,
        /// <summary>
        /// [結果]
        /// </summary>
        Result = 1
    }

    #region NotNull

    /// <summary>
    /// Id
    /// </summary>
    public int aid;

    /// <summary>
    /// Name
    /// </summary>
    public string name;

    /// <summary>
    /// Record type
    /// </summary>
    public int stat;
    #endregion

    public ArenaRecord()
    {
    }

    public ArenaRecord(ArenaRecord record)
    {
        aid = record.aid;
        // string.Copy makes a distinct string instance and throws ArgumentNullException when
        // record.name is null.
        name = string.Copy(record.name);
        stat = record.stat;
    }
}

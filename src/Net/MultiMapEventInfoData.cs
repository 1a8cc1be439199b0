/*
 * Defines the data for map event missions. MapEventInfoData ties a map ID to its event table, and
 * DropGemData and DropUnitData list what enemies dropped on a map. The two Exclude classes list
 * enemy numbers to leave out. GuestPlayerinfoData groups a support player's ID and hash with
 * arrays of drop unit and drop gem records. Each class resets through its own Initialize, which
 * its parameterless constructor calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Net
{
    //--------------------------------------------------------
    /// <summary>
    /// 緊急ミッションイベント情報
    /// </summary>
    //--------------------------------------------------------
    [Serializable]
    public class MapEventInfoData
    {
        public uint map_id;                 // マップID
        // ミッション情報
        public Dictionary<string, EventInfoData> info;

        public MapEventInfoData()
        {
            Initialize();
        }

        /// <summary>
        /// Stores the given dictionary reference as it is, so a null argument leaves info null and
        /// the caller's table is shared, not copied.
        /// </summary>
        public MapEventInfoData(uint _map_id, Dictionary<string, EventInfoData> _map_event_info)
        {
            this.map_id = _map_id;
            this.info = _map_event_info;
        }
        
        //--------------------------------------------------------
        /// <summary>
        /// ミッションイベント情報を初期化
        /// </summary>
        //--------------------------------------------------------
        protected void Initialize()
        {
            // Initialize is protected, so outside code resets an instance only by building a new
            // one, while a derived class can still call it.
            this.map_id = 0;
            // A new empty dictionary, so a default-built instance never holds a null table.
            this.info = new Dictionary<string, EventInfoData>();
        }
    }

    //--------------------------------------------------------
    /// <summary>
    /// クエストイベントドロップ素材情報
    /// </summary>
    //--------------------------------------------------------
    [Serializable]
    public class DropGemData
    {
        public uint map_id;			// 緊急MapID
        /// <summary>
        /// enemy, ids and rarity are separate arrays, and Initialize sets each one to an empty
        /// array rather than null.
        /// </summary>
        public uint[] enemy;        // 敵ナンバー
        public uint[] ids;          // 素材ID
        public ushort[] rarity;     // レアリティ

        public DropGemData()
        {
            Initialize();
        }

        //--------------------------------------------------------
        /// <summary>
        /// クエストイベントドロップ素材情報を初期化
        /// </summary>
        //--------------------------------------------------------
        public void Initialize()
        {
            map_id = 0;
            // Empty arrays let callers read Length or loop without a null check.
            enemy = new uint[0];
            ids = new uint[0];
            rarity = new ushort[0];
        }
    }

    //--------------------------------------------------------
    /// <summary>
    /// クエストイベントドロップキャラユニット情報
    /// </summary>
    //--------------------------------------------------------
    [Serializable]
    public class DropUnitData
    {
        public uint map_id;			// 緊急MapID
        /// <summary>
        /// Same as DropGemData but without a rarity array.
        /// </summary>
        public uint[] enemy;        // 敵ナンバー
        public uint[] ids;          // キャラID

        public DropUnitData()
        {
            Initialize();
        }

        //--------------------------------------------------------
        /// <summary>
        /// クエストイベントドロップキャラユニット情報を初期化
        /// </summary>
        //--------------------------------------------------------
        public void Initialize()
        {
            // Resets the same way as DropGemData: map_id to 0 and both arrays to empty.
            map_id = 0;
            enemy = new uint[0];
            ids = new uint[0];
        }
    }

    //--------------------------------------------------------
    /// <summary>
    /// クエストイベント除外対象ドロップ素材情報
    /// </summary>
    //--------------------------------------------------------
    [Serializable]
    public class ExcludeDropGemData
    {
        public uint map_id;			// 緊急MapID
        /// <summary>
        /// Holds only a map ID and enemy numbers; no drop IDs are kept for excluded entries.
        /// </summary>
        public uint[] enemy;        // 敵ナンバー

        public ExcludeDropGemData()
        {
            Initialize();
        }

        //--------------------------------------------------------
        /// <summary>
        /// クエストイベント除外対象ドロップ素材情報を初期化
        /// </summary>
        //--------------------------------------------------------
        public void Initialize()
        {
            map_id = 0;
            enemy = new uint[0];
        }
    }

    //--------------------------------------------------------
    /// <summary>
    /// クエストイベント除外対象キャラユニット情報
    /// </summary>
    //--------------------------------------------------------
    [Serializable]
    public class ExcludeDropUnitData
    {
        public uint map_id;			// 緊急MapID
        /// <summary>
        /// Same shape as ExcludeDropGemData, for units instead of gems.
        /// </summary>
        public uint[] enemy;        // 敵ナンバー

        public ExcludeDropUnitData()
        {
            Initialize();
        }

        //--------------------------------------------------------
        /// <summary>
        /// クエストイベント除外対象キャラユニット情報を初期化
        /// </summary>
        //--------------------------------------------------------
        public void Initialize()
        {
            map_id = 0;
            enemy = new uint[0];
        }
    }

    //--------------------------------------------------------
    /// <summary>
    /// 支援プレイヤーユーザー情報
    /// </summary>
    //--------------------------------------------------------
    [Serializable]
    public class GuestPlayerinfoData
    {
        public ulong player_id;                             // プレイヤーID
        public string hash;                                 // hash値
        /// <summary>
        /// Arrays of the drop records defined above, one element per record.
        /// </summary>
        public DropUnitData[] drop_units;                   // タイムオーバー時のドロップキャラリスト
        public DropGemData[] drop_gems;                     // タイムオーバー時のドロップ素材リスト

        public GuestPlayerinfoData()
        {
            Initialize();
        }

        //--------------------------------------------------------
        /// <summary>
        /// 支援プレイヤーユーザー情報を初期化
        /// </summary>
        //--------------------------------------------------------
        public void Initialize()
        {
            player_id = 0;
            // hash starts empty, not null.
            hash = string.Empty;
            // Unlike the drop classes, whose arrays start empty, these two arrays start null, so
            // readers must check them before looping.
            drop_units = null;
            drop_gems = null;
        }
    }
}

/*
 * Pairs a sub-mission ID with a string-keyed table of EventInfoData; Initialize sets the ID to 0
 * and replaces the table with a new empty one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Net
{
    //--------------------------------------------------------
    /// <summary>
    /// ミッションサブイベント情報
    /// </summary>
    //--------------------------------------------------------
    [Serializable]
    public class MissionSubEventInfoData
    {
        public uint mission_sub_id;         // ミッションサブID
        // ミッション情報
        public Dictionary<string, EventInfoData> info;

        public MissionSubEventInfoData()
        {
            Initialize();
        }

        //--------------------------------------------------------
        /// <summary>
        /// ミッションサブイベント情報を初期化
        /// </summary>
        //--------------------------------------------------------
        public void Initialize()
        {
            this.mission_sub_id = 0;
            // A fresh dictionary rather than null, so lookups and adds work on a new instance; any
            // dictionary held before is dropped, not cleared.
            this.info = new Dictionary<string, EventInfoData>();
        }
    }
}

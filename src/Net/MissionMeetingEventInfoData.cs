/*
 * Carries the owner player ID for a multiplayer mission event. The constructor calls Initialize,
 * which sets the ID to 0, and calling Initialize again clears it for reuse.
 */
using System;
using UnityEngine;

namespace Net
{
    //--------------------------------------------------------
    /// <summary>
    /// マルチ用ミッションイベント情報
    /// </summary>
    //--------------------------------------------------------
    [Serializable]
    public class MissionMeetingEventInfoData
    {
        public ulong player_id; // オーナープレイヤーID

        public MissionMeetingEventInfoData()
        {
            Initialize();
        }

        //--------------------------------------------------------
        /// <summary>
        /// マルチ用ミッションイベント情報を初期化
        /// </summary>
        //--------------------------------------------------------
        public void Initialize()
        {
            this.player_id = 0;
        }
    }
}

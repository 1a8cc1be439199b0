/*
 * Friendship state of another player as seen locally; None and Null are distinct members.
 */
using ExitGames.Client.Photon.LoadBalancing;
using Net;
using UnityEngine;

namespace Net {
    // 今現在のフレンドの状態
    public enum FriendStatus {
        None,
        Friend,             // フレンド
        Accept_Friend,      // フレンド承認待ち
        Null,               // なし(リストに表示するとき要素として使う)
        Not_Friend,         // 他プレイヤーが持ちかけてきた
    }
}

/*
 * A Udp LoadBalancingClient used only to read the lobby room list, handing it to
 * onEventGameListCallback whenever the server sends a full list or an update.
 */
using System;
using ExitGames.Client;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

namespace ExitGames.Client.PhotonRoomCollector
{
    /// <summary>
    /// マスター、ゲームをけっこせず
    /// ロビーリストを取得するだけのクライアント
    /// </summary>
    public class PhotonRoomCollectorClient : LoadBalancingClient
    {
        public PhotonRoomCollectorClient() : base( ConnectionProtocol.Udp )
        {
        }

        //lobby情報を受けた結果
        public Action<System.Collections.Generic.Dictionary<string, RoomInfo>> onEventGameListCallback { get; set; }


        public override void OnOperationResponse( OperationResponse operationResponse )
        {
            base.OnOperationResponse( operationResponse );
        }

        public override void OnEvent( EventData photonEvent )
        {
            // The base handler runs first so RoomInfoList already includes this event; the
            // callback receives the whole list each time, not only the changed rooms.
            base.OnEvent( photonEvent );

            switch ( photonEvent.Code ) {
                case EventCode.GameListUpdate:	// 取得したRoom情報リストが来た
                case EventCode.GameList:		// ロビー接続時に、部屋情報を取得に来る
                    if ( this.onEventGameListCallback != null ) {
                        this.onEventGameListCallback(this.RoomInfoList);
                    }
                    break;
            }
        }
    }
}

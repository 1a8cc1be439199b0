/*
 * Acts as one scroll row for a friend's multiplayer room. Awake creates the visual MultiListItem
 * under the row. SetData hands it the row's FriendData. A click records the friend as the
 * selection and plays a sound. As host it moves to the standby scene. As guest it looks up the
 * friend's open room in the lobby list and joins it, asking for a password first when the room has
 * one. If no room is found, it offers a reload.
 */
using UnityEngine;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon.LoadBalancing;
using Net;

/// <summary>
/// コネクトフレンドスクロールアイテム
/// </summary>
public class InfiniteScrollMultiRoomListItem : InfiniteScrollItemBase
{
	//--------- 定数 ---------
	public const float LIST_ITEM_MARGIN = 140f;

	private Transform m_transform;

	public InfiniteScrollMultiRoomList scrollList;  //親スクロールへの参照

	public GameObject menuPrefab;

	public MultiRoomList multiRoomList;

	public MultiListItem item;

	//------------------------------
	// Public methods
	//------------------------------

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		m_transform  = transform;

		// menuPrefab must hold a MultiListItem. The copy is reset to unit scale at the row origin
		// so it lines up with the row's position.
		GameObject addMenu = GameObject.Instantiate(menuPrefab) as GameObject;
		Transform menuTransform  = addMenu.transform;
		menuTransform.parent        = m_transform;
		menuTransform.localScale    = Vector3.one;
		menuTransform.localPosition = Vector3.zero;
		item = addMenu.GetComponent<MultiListItem>();
	}

	/// <summary>
	/// データセット
	/// </summary>
	public void SetData()
	{
		// Needs Awake to have run and multiRoomList to be set, which SetItem in the list does
		// before calling this.
		item.SetData(multiRoomList.friendData);
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();
	}

	private void OnClickMultiRoom()
	{
		// The selection is stored before the mode check, so it is set even when the mode matches
		// neither case and nothing else happens.
		ed.selectPlayerId = this.multiRoomList.friendData.player_id;
		ed.selectFriendData = this.multiRoomList.friendData;
		var play = SingleObject<AudioManager>.instance;
		play.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		ExternalData.MissionPlayMode missionPlayMode = ed.GetMissionPlayMode();
		switch (missionPlayMode)
		{
		case ExternalData.MissionPlayMode.MultiHost:
			sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top_mission_Host_standby);
			break;
		case ExternalData.MissionPlayMode.MultiGuest:
			bool found = false;

			// Rooms are only searched while the player is in the lobby. In any other state found
			// stays false and the reload dialog opens.
			if (SingleObject<MultiplayManager>.instance.CurrentPlayerState ==
				MultiplayPlayer.ActionStateCode.InLobby)
			{
				//連結先プレイヤーネーム以下のルームを検索   
				ulong playerId = this.multiRoomList.friendData.player_id;
				var roomList = SingleObject<MultiplayManager>.instance.RoomInfoList;
				foreach (RoomInfo info in roomList.Values)
				{
					// A room matches when the player id in its name is the friend's. The first match
					// wins.
					var roomInfo = MultiplayManager.GetRoomInfoData(info);
					if (roomInfo.player_id == playerId)
					{
						found = true;
						SingleObject<MultiplayManager>.instance.toEntryRoom = info;
						ed.missionId = this.multiRoomList.friendData.missionId;
						
						if (roomInfo.password != string.Empty)
						{
							// The callback reads toEntryRoom when the password is confirmed, not
							// when the window opens. It passes the room id typed into the input
							// window as the password.
							cm.pageManager.OpenRoomPasswordSetting(() =>
								{
									this.JoinMultiRoom(SingleObject<MultiplayManager>.instance.toEntryRoom, cm.pageManager.dataPageRoomIDInputWindow.getInputRoomId);
								});
						}
						else
						{
							this.JoinMultiRoom(SingleObject<MultiplayManager>.instance.toEntryRoom);
						}

						break;
					}
				}
			}

			// The dialog's callback closes it and asks the current friend page to offer a room
			// reload. This assumes the cached scene object is a FriendPageManager.
			if (!found)
			{
				//見つからなかった場合はリロードを促す
				SingleObject<CommonManager>.instance.OpenConfirmDialog(
					CommonManager.ConfirmDialogType.MultiRoomNotExist,
					(closeDialog) =>
					{
						closeDialog.Invoke();
						FriendPageManager pageManager = (FriendPageManager)sm.GetNowSceneCache();
						pageManager.OpenReloadRoom();
					});
			}
			break;
		}
	}

	private void JoinMultiRoom(RoomInfo info, string pass = null)
	{
		// A null pass skips validation and joins directly. Any password, even an empty one, is
		// checked first.
		if (pass != null)
		{
			RoomSettingData rsd = new RoomSettingData(true, string.Empty, true, pass, string.Empty);
			CommonManager.ConfirmDialogType confirmDialogType = CommonManager.ConfirmDialogType.None;
			switch (rsd.validatePassword)
			{
				case RoomSettingData.ValidateResult.nothing:
					confirmDialogType = CommonManager.ConfirmDialogType.MultiNothingPassword;
					break;
				case RoomSettingData.ValidateResult.shortLength:
					confirmDialogType = CommonManager.ConfirmDialogType.MultiShortPassword;
					break;
				case RoomSettingData.ValidateResult.wrongCode:
				case RoomSettingData.ValidateResult.ngWord:
					confirmDialogType = CommonManager.ConfirmDialogType.MultiWrongPassword;
					break;
			}
			// An invalid password shows the matching dialog and returns without joining or storing
			// it. A valid one is kept in userInfo before the join.
			if (confirmDialogType != CommonManager.ConfirmDialogType.None)
			{
				SingleObject<CommonManager>.instance.OpenConfirmDialog(
						confirmDialogType,
						(closeDialog) =>
						{
							closeDialog.Invoke();
						});
				return;
			}
			else
			{
				ed.userInfo.inputRoomPassword = pass;
			}

		}
		SingleObject<MultiplayManager>.instance.JoinRoom(info, pass);
		// The join request is sent before the connecting indicator opens.
		SingleObject<CommonManager>.instance.ConnectOpen();
	}

	/// <summary>
	/// マルチ情報データクラス
	/// </summary>
	[System.Serializable]
	public class MultiRoomList
	{
		/// <summary>
		/// listNo and menuId are both filled from the same running count in Initialize.
		/// </summary>
		public int listNo;
		public int menuId;
		public Net.FriendData friendData;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MultiRoomList(int _listNo, int _menuId, FriendData _friendData)
		{
			this.listNo = _listNo;
			this.menuId = _menuId;
			this.friendData = _friendData;
		}
	}

}

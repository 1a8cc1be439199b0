/*
 * Exposes the signed-in player's state as properties that tolerate missing data, read from
 * userInfo and from the network manager nm, so screens can read tutorial progress, currencies,
 * stamina, friend lists, volumes and login counters without checking each layer. Most getters walk
 * userInfo, then playerData, dateData or authData, then u_status. When any link is missing they
 * return a fixed fallback such as 0, 1, an empty string, a new object or null. A few members write
 * back: tutorial progress, friend entries, stamina, sound settings and saved flags, and the Save
 * methods persist userInfo at once. Present-box helpers check amounts against holding caps and
 * build the receipt text after a bulk claim, drawing on the same box list and network state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Net;
using System.Linq;
using System.Text;

/// <summary>
/// 外部 共通データクラス.
/// </summary>
public partial class ExternalData : SingleObject<ExternalData>
{
	/// <summary>
	/// マルチプレイヤーのホストデータ
	/// </summary>
	public PlayerData getHostPlayerData
	{
		// Builds a fresh object on each call. With no host set, the result is a blank PlayerData
		// whose only set field is the placeholder name, so it can fill the same slot as a real
		// host.
		get
		{
			PlayerData playerData = new PlayerData();

			//マルチプレイヤーのホストが存在しない場合は「－」
			if (multi_player_list.multi_host == null)
			{
				playerData.player_name = "-";
				return playerData;
			}

			//ホスト情報を返却
			return new PlayerData(multi_player_list.multi_host);
		}
	}

	/// <summary>
	/// マルチプレイヤーのプレイヤー名データリスト
	/// </summary>
	public List<PlayerData> getMultiPlayerNameList
	{
		// Produces the host first, then guests in the dictionary's enumeration order, then padding
		// up to three entries. Example: a host plus one guest gives two entries, and case 2 adds
		// one placeholder for a total of three.
		get
		{
			List<PlayerData> playerList = new List<PlayerData>();

			//ホストを追加
			playerList.Add(getHostPlayerData);

			//プレイヤーを追加
			foreach (var item in multi_player_list.multi_guest)
			{
				//nullの場合はそこまでのリストを返す
				if (item.Value == null)
				{
					// Returning here skips the padding below, so a null guest value yields a list
					// shorter than three. Example: host, one guest, then a null gives two entries.
					return playerList;
				}
				playerList.Add(new PlayerData(item.Value));
			}

			//規定の人数になるまでとりあえず「-」表示
			PlayerData no_participation_play = new PlayerData();
			// Counts above three match no case and pass through unchanged. A count of zero cannot
			// occur, because the host slot is added first.
			switch (playerList.Count)
			{
				// Both entries added in this case are the same object, so a later edit to one
				// placeholder's fields shows in both slots.
				case 1:
					no_participation_play = new PlayerData();
					no_participation_play.player_name = "-";
					playerList.Add(no_participation_play);
					playerList.Add(no_participation_play);
					break;

				case 2:
					no_participation_play = new PlayerData();
					no_participation_play.player_name = "-";
					playerList.Add(no_participation_play);
					break;

				// Three entries already fill the expected slots, so nothing is added.
				case 3:
					break;
			}

			return playerList;
		}
	}

	/// <summary>
	/// 現在実装中のチュートリアルリストデータ.
	/// </summary>
	public List<TutorialData> getCurrentTutorialList
	{
		// Returns the list the instance holds, not a copy. Changes made by callers affect the
		// shared list that LoadCurrentTutorialList and ClearPlayerExternalData replace.
		get
		{
			return currentTutorialList;
		}
	}

	/// <summary>
	/// チュートリアルリストをロードする.
	/// </summary>
	public void LoadCurrentTutorialList()
	{
		// Uses the stored tutorial_id, not the next step, so the list reflects the progress
		// already reached. With no player data the progress reads 0.
		currentTutorialList = rm.GetTutorialDataList(getPlayerTutorialProgress);
	}

	/// <summary>
	/// 現在の誕生日の認証状態を取得する.
	/// </summary>
	public BirthdayCondition getBirthdayCondition
	{
		// The checks run in a fixed order. Builds other than the Japan ROM skip the age gate, a
		// player with no registered birthday gets None, and only then is the age computed.
		// Example: an age of 19 returns UnderTwenty and 20 returns OverTwenty.
		get
		{
			if (!SystemConfig.isJapanRom)
			{
				return BirthdayCondition.OverTwenty;
			}

			if (!userInfo.isBirthDay)
			{
				return BirthdayCondition.None;
			}

			//20歳以下
			if (getPlayerAge < 20)
			{
				// getPlayerAge returns 0 for an empty or unparsable birthday. When the birthday
				// flag is set, that case lands here as UnderTwenty.
				return BirthdayCondition.UnderTwenty;
			}

			//20歳以上
			return BirthdayCondition.OverTwenty;
		}
	}

	/// <summary>
	/// チュートリアルが開かれているかどうかのフラグ.
	/// </summary>
	public bool isTutorialOpen
	{
		get
		{
			// The scene's tutorial data is consulted only while a TutorialManager instance exists.
			// Unlike isNowTutorialPlay, this does not look at userInfo.
			if (TutorialManager.isInstance)
			{
				var tutorial_data = SceneManager.instance.getNowPlayTutorialData;

				if (tutorial_data != null)
				{
					//チュートリアル再生中
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// 次に実行されるアクションを登録する.
	/// </summary>
	/// <param name="_callback"></param>
	public void SetPlayAction(Action _callback)
	{
		// The next step is tutorial_id plus one, or 0 when no player data exists.
		uint player_tutorial_progress = (uint)getPlayerNextTutorialProgress;

		// Steps below 8 are reported to the server before the action runs, and from 8 onward the
		// action runs at once. Example: tutorial_id 3 sends step 4 and waits, while tutorial_id 7
		// gives step 8 and calls back immediately.
		if (player_tutorial_progress < 8)
		{
			nm.Tutorial(player_tutorial_progress, res =>
				{
					//成功・失敗チェック
					if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
					{
						// The callback runs only when IsConflictResponseOk accepts the status. Any
						// other status drops it, so the caller's next action never starts.
						_callback();
					}
				}
				);
		}
		else
		{
			// No request is made on this path, so the callback runs synchronously before
			// SetPlayAction returns.
			_callback();
		}
	}

	/// <summary>
	/// 選択したフレンドの情報
	/// </summary>
	public FriendData selectFriendData { get; set; }

	/// <summary>
	/// 選択したプレイヤーID
	/// </summary>
	public UInt64 selectPlayerId { get; set; }

	/// <summary>
	/// プレイヤーの拡張データを消去する.
	/// </summary>
	void ClearPlayerExternalData()
	{
		// Resets the per-player caches together. The tutorial list becomes empty rather than null,
		// and the friend selection becomes a blank FriendData instead of null.
		mailText = string.Empty;
		tutorialIndex = 0;
		selectPlayerId = 0u;
		selectFriendData = new FriendData();
		getPresentBoxData = null;
		allPresentBoxListData = null;
		currentTutorialList = new List<TutorialData>();
	}

	/// <summary>
	/// ローカルのチュートリアル進行状況を取得する.
	/// </summary>
	public int NextLocalTutorial()
	{
		// Pre-increment: the stored index moves first and the new value is returned, so the first
		// call from 0 returns 1.
		++tutorialIndex;
		return tutorialIndex;
	}

	/// <summary>
	/// ローカルのチュートリアル進行状況を更新する.
	/// </summary>
	/// <param name="_progressIndex">Progress index.</param>
	public void UpdateLocalTutorial(int _progressIndex)
	{
		// Overwrites the local counter that NextLocalTutorial advances. SetPlayerTutorialProgress
		// passes 0 here to restart local steps.
		tutorialIndex = _progressIndex;
	}

	/// <summary>
	/// 現在、チュートリアルを進行しているかどうかを取得する.
	/// <para>主に、跳ね橋で次に戻す画面を判定するために使用する.</para>
	/// </summary>
	/// <value>
	/// <c>true</c> if is now tutorial play; otherwise, <c>false</c>.
	/// </value>
	public bool isNowTutorialPlay
	{
		get
		{
			// Short-circuit evaluation means SceneManager is only read once userInfo and
			// playerData both exist.
			return (userInfo != null && userInfo.playerData != null && SceneManager.instance.getNowPlayTutorialData != null);
		}
	}

	/// <summary>
	/// チュートリアルが終了しているかどうかを取得する.
	/// </summary>
	public bool isFinishedTutorial
	{
		get
		{
			// Missing user or player data counts as finished rather than as step 0.
			if (userInfo == null || userInfo.playerData == null)
			{
				return true;
			}

			// Any tutorial_id of 7 or more counts as finished. This matches SetPlayAction, where
			// tutorial_id 7 gives a next step of 8 and skips the server call.
			if (7 <= userInfo.playerData.tutorial_id)
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// プレイヤーのチュートリアル現在進行状況を取得する.
	/// </summary>
	public int getPlayerTutorialProgress
	{
		get
		{
			if (userInfo != null && userInfo.playerData != null)
			{
				// Returns the stored step as is; getPlayerNextTutorialProgress adds one to this
				// same field.
				return userInfo.playerData.tutorial_id;
			}

			return 0;
		}
	}

	/// <summary>
	/// プレイヤーの次のチュートリアル進行状況を取得する.
	/// </summary>
	public int getPlayerNextTutorialProgress
	{
		get
		{
			if (userInfo != null && userInfo.playerData != null)
			{
				return userInfo.playerData.tutorial_id + 1;
			}

			// With no player data, both the current and the next step read 0, so in that case they
			// are not one apart.
			return 0;
		}
	}

	/// <summary>
	/// プレイヤーのチュートリアル進行状況を設定する.
	/// </summary>
	/// <param name="_tutorial_id"></param>
	public void SetPlayerTutorialProgress(int _tutorial_id)
	{
		if (userInfo != null && userInfo.playerData != null)
		{
			// Changing the stored step restarts the local sub-step counter at 0. When no player
			// data exists, neither the step nor the counter changes.
			userInfo.playerData.tutorial_id = _tutorial_id;

			UpdateLocalTutorial(0);
		}
	}

	/// <summary>
	/// プレイヤーの地域データを取得する.
	/// </summary>
	public RegionAssetData getPlayerRegionData
	{
		get
		{
			if (userInfo != null)
			{
				// region_code is cast straight to GameConfig.RegionList and looked up through rm.
				// A null userInfo returns null rather than a default region.
				return rm.GetRegionAssetData((GameConfig.RegionList)userInfo.region_code);
			}

			return null;
		}
	}

	/// <summary>
	/// 日付が変わっているかどうかを判定する.
	/// <para>※必ずNetworkManager.startup_user()を事前に実行しておくこと</para> 
	/// </summary>
	public bool isNextDay
	{
		get
		{
			// A lastAccessDay of 0 or less is treated as not recorded and gives false.
			if (userInfo != null && userInfo.lastAccessDay > 0)
			{
				// Only the day of the month is compared. Example: lastAccessDay 14 with today the
				// 15th gives true, but the 14th of the following month gives false because the
				// month is not checked.
				return !(userInfo.lastAccessDay == TimeUtility.GetNow().Day);
			}

			return false;
		}
	}

	/// <summary>
	/// 指定したフレンドデータを取得する.
	/// </summary>
	/// <param name="_playerId">フレンドプレイヤーＩＤ</param>
	/// <returns></returns>
	public bool IsExsistFriendData(UInt64 _playerId)
	{
		// Friend lists are keyed by the decimal string of the player id, so the id is converted
		// with ToString before every lookup.
		if (nm.friendListData != null && nm.friendListData.friend_list != null)
		{
			if (nm.friendListData.friend_list.ContainsKey(_playerId.ToString()))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 指定したフレンドデータを取得する.
	/// </summary>
	/// <param name="_playerId">フレンドプレイヤーＩＤ</param>
	/// <returns></returns>
	public FriendData GetFriendData(UInt64 _playerId)
	{
		// A missing list or id yields a new blank FriendData rather than null. Use
		// IsExsistFriendData to tell whether a real entry exists.
		if (nm.friendListData != null && nm.friendListData.friend_list != null)
		{
			if (nm.friendListData.friend_list.ContainsKey(_playerId.ToString()))
			{
				return nm.friendListData.friend_list[_playerId.ToString()];
			}
		}

		return new FriendData();
	}

	/// <summary>
	/// フレンドデータを更新する.
	/// </summary>
	/// <param name="_friendData"></param>
	public void SetFriendData(FriendData _friendData)
	{
		// Inserts or replaces the entry under the id string. When the friend list has not been
		// loaded, the data is dropped without error.
		if (nm.friendListData != null && nm.friendListData.friend_list != null)
		{
			if (nm.friendListData.friend_list.ContainsKey(_friendData.player_id.ToString()))
			{
				nm.friendListData.friend_list[_friendData.player_id.ToString()] = _friendData;
			}
			else
			{
				nm.friendListData.friend_list.Add(_friendData.player_id.ToString(), _friendData);
			}
		}

	}

	/// <summary>
	/// リクエストフレンドデータを取得する.
	/// </summary>
	/// <param name="_playerId"></param>
	/// <returns></returns>
	public bool IsExsistRequestFriendData(UInt64 _playerId)
	{
		// Uses the same string-key lookup as the friend list, against the pending request list.
		if (nm.requestListData != null && nm.requestListData.request_list != null)
		{
			if (nm.requestListData.request_list.ContainsKey(_playerId.ToString()))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// リクエストフレンドデータを取得する.
	/// </summary>
	/// <param name="_playerId"></param>
	/// <returns></returns>
	public FriendData GetRequestFriendData(UInt64 _playerId)
	{
		if (nm.requestListData != null && nm.requestListData.request_list != null)
		{
			if (nm.requestListData.request_list.ContainsKey(_playerId.ToString()))
			{
				return nm.requestListData.request_list[_playerId.ToString()];
			}
		}
		// A missing entry gives a new blank FriendData rather than null.
		return new FriendData();
	}

	/// <summary>
	/// リクエストフレンドリストを取得する.
	/// </summary>
	/// <returns></returns>
	public List<ulong> getRequestFriendIdList
	{
		get
		{
			// Collects ids in the order the dictionary yields its values, skipping repeats. The
			// Contains check is linear, so cost grows with the square of the entry count. An
			// unloaded list gives an empty list, not null.
			List<ulong> idList = new List<ulong>();

			if (nm.requestListData != null && nm.requestListData.request_list != null)
			{
				foreach (var item in nm.requestListData.request_list.Values)
				{
					if (!idList.Contains(item.player_id))
					{
						idList.Add(item.player_id);
					}
				}
			}

			return idList;
		}
	}

	/// <summary>
	/// アクセプトフレンドデータを取得する.
	/// </summary>
	/// <param name="_playerId"></param>
	/// <returns></returns>
	public bool IsExsistAcceptFriendData(UInt64 _playerId)
	{
		// Uses the same lookup pattern, against the accept list.
		if (nm.acceptListData != null && nm.acceptListData.accept_list != null)
		{
			if (nm.acceptListData.accept_list.ContainsKey(_playerId.ToString()))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// アクセプトフレンドデータを取得する.
	/// </summary>
	/// <param name="_playerId"></param>
	/// <returns></returns>
	public FriendData GetAcceptFriendData(UInt64 _playerId)
	{
		if (nm.acceptListData != null && nm.acceptListData.accept_list != null)
		{
			if (nm.acceptListData.accept_list.ContainsKey(_playerId.ToString()))
			{
				return nm.acceptListData.accept_list[_playerId.ToString()];
			}
		}
		return new FriendData();
	}

	/// <summary>
	/// アクセプトフレンドリストを取得する.
	/// </summary>
	/// <returns></returns>
	public List<ulong> getAcceptFriendIdList
	{
		get
		{
			// Built the same way as getRequestFriendIdList, from the accept list values.
			List<ulong> idList = new List<ulong>();

			if (nm.acceptListData != null && nm.acceptListData.accept_list != null)
			{
				foreach (var item in nm.acceptListData.accept_list.Values)
				{
					if (!idList.Contains(item.player_id))
					{
						idList.Add(item.player_id);
					}
				}
			}

			return idList;
		}
	}

	/// <summary>
	/// メールボックスのデータを取得する.
	/// </summary>
	/// <param name="_playerId"></param>
	/// <returns></returns>
	public PlayerData GetMailData(UInt64 _playerId)
	{
		// Mail entries are keyed by the player id string, and a miss returns a blank PlayerData.
		if (nm.mailListData != null && nm.mailListData.player_list != null)
		{
			if (nm.mailListData.player_list.ContainsKey(_playerId.ToString()))
			{
				return nm.mailListData.player_list[_playerId.ToString()];
			}
		}
		return new PlayerData();
	}

	/// <summary>
	/// プレイヤーの年齢を取得する.
	/// </summary>
	public int getPlayerAge
	{
		get
		{
			// Any exception, including a birthday string that DateTime.Parse rejects, is caught
			// and reported as age 0.
			try
			{
				if (string.IsNullOrEmpty(getPlayerBirthday))
				{
					return 0;
				}
				var now = TimeUtility.GetNow();
				// Parses with the current culture, matching the DateTime.ToString call in
				// SaveAgeConfirm that writes this value.
				var birthDay = DateTime.Parse(getPlayerBirthday);
				//年から年齢を引いて一歳引いておくDateTimeの差分だと一歳増えてる可能性がある
				int diff = now.Year - birthDay.Year;
				//月-日の順で判定
				//現在　　生年月日
				//5-4　　　<　　5-5
				//単純に年-年だと1年加算されているので1引いておく
				if (now.Month < birthDay.Month || (now.Month == birthDay.Month && now.Day < birthDay.Day))
				{
					// Example: the year difference is 20, today is month 5 day 4 and the birthday
					// is month 5 day 5. The birthday has not arrived, so the age becomes 19; on
					// month 5 day 5 it stays 20.
					diff--;
				}
				return diff;
			}
			catch (Exception)
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// プレイヤーの生年月日を取得する.
	/// </summary>
	public string getPlayerBirthday
	{
		get
		{
			if (userInfo != null && userInfo.playerData != null)
			{
				// The birthday is read from userInfo itself but only when playerData exists.
				// Otherwise the empty string makes getPlayerAge return 0.
				return userInfo.birthDay;
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// BGM音量の値をSystemconfigに設定する.
	/// </summary>
	public float setBgmVolume
	{
		// Stores the raw value while the matching getter applies a scale factor, so the value read
		// back differs from the value stored.
		set
		{
			// Only UnityException is caught; other exception types reach the caller. The same
			// applies to every accessor in this file that uses this pattern.
			try
			{
				if (userInfo != null)
				{
					userInfo.bgm = value;
				}
			}
			catch (UnityException)
			{
			}
		}
	}

	/// <summary>
	/// BGM音量の値を取得する.
	/// </summary>
	public float getBgmVolume
	{
		get
		{
			try
			{
				if (userInfo != null)
				{
					// Example: a stored bgm of 0.5 reads back as 0.225. With no userInfo the
					// result is the factor itself, as if the stored value were 1.
					return userInfo.bgm * 0.45f;
				}
				return 0.45f;
			}
			catch (UnityException)
			{
			}

			return 0.45f;
		}
	}

	/// <summary>
	/// SE音量の値をSystemconfigから設定する.
	/// </summary>
	public float setSEVolume
	{
		set
		{
			try
			{
				if (userInfo != null)
				{
					// Stores the value unscaled, like the BGM setter.
					userInfo.se = value;
				}
			}
			catch (UnityException)
			{
			}
		}
	}

	/// <summary>
	/// SE音量の値を取得する.
	/// </summary>
	public float getSEVolume
	{
		get
		{
			try
			{
				if (userInfo != null)
				{
					// Example: a stored se of 0.5 reads back as 0.3.
					return userInfo.se * 0.6f;
				}
				return 0.6f;
			}
			catch (UnityException)
			{
			}

			return 0.6f;
		}
	}

	/// <summary>
	/// ボイス音量の値をSystemconfigへ設定する.
	/// </summary>
	public float setVoiceVolume
	{
		set
		{
			try
			{
				if (userInfo != null)
				{
					userInfo.voice = value;
				}
			}
			catch (UnityException)
			{
			}
		}
	}

	/// <summary>
	/// ボイス音量の値を取得する.
	/// </summary>
	public float getVoiceVolume
	{
		get
		{
			try
			{
				if (userInfo != null)
				{
					// A factor of 1 leaves the stored voice value unchanged, and the fallback is
					// full volume.
					return userInfo.voice * 1f;
				}
				return 1f;
			}
			catch (UnityException)
			{
			}

			return 1f;
		}
	}

	/// <summary>
	/// 年齢確認画面にて保存した誕生日を保存する.
	/// </summary>
	/// <param name="_dateTime"></param>
	public void SaveAgeConfirm(DateTime _dateTime)
	{
		try
		{
			if (userInfo != null)
			{
				// The date is stored as DateTime.ToString text and saved at once. getPlayerAge
				// parses it back with DateTime.Parse, so both sides depend on the same culture
				// settings.
				userInfo.birthDay = _dateTime.ToString();
				userInfo.Save();
			}
		}
		catch (UnityException)
		{
		}
	}

	/// <summary>
	/// 初回ダウンロードフラグの保存する.
	/// </summary>
	public void SaveFirstDownload()
	{
		try
		{
			if (userInfo != null)
			{
				// Sets the flag to true and persists it; isFirstDwonload reads it back.
				userInfo.isFirstDownload = true;
				userInfo.Save();
			}
		}
		catch (UnityException)
		{
		}
	}

	/// <summary>
	/// 初ダウンロードフラグを取得する.
	/// </summary>
	public bool isFirstDwonload
	{
		get
		{
			try
			{
				if (userInfo != null)
				{
					return userInfo.isFirstDownload;
				}
				return false;
			}
			catch (UnityException)
			{
			}

			return false;
		}
	}

	/// <summary>
	/// ブートしてからの初回ダウンロードリストビューフラグの保存する.
	/// </summary>
	public void SaveBootDownload1st()
	{
		try
		{
			if (userInfo != null)
			{
				// Saving this flag clears it to false, so isBootDownload1st reads true only until
				// this runs.
				userInfo.isBootDownload1st = false;
				userInfo.Save();
			}
		}
		catch (UnityException)
		{
		}
	}

	/// <summary>
	/// ブートしてからの初回ダウンロードリストビューフラグを取得する.
	/// </summary>
	public bool isBootDownload1st
	{
		get
		{
			try
			{
				if (userInfo != null)
				{
					return userInfo.isBootDownload1st;
				}
				return false;
			}
			catch (UnityException)
			{
			}

			return false;
		}
	}

	/// <summary>
	/// 初回ダウンロードリストビューフラグの保存する.
	/// </summary>
	public void SaveDownload1st()
	{
		try
		{
			if (userInfo != null)
			{
				// Follows the same clear-and-save pattern as SaveBootDownload1st, on a separate
				// flag.
				userInfo.isDownload1st = false;
				userInfo.Save();
			}
		}
		catch (UnityException)
		{
		}
	}

	/// <summary>
	/// 初回ダウンロードリストビューフラグを取得する.
	/// </summary>
	public bool isDownload1st
	{
		get
		{
			try
			{
				if (userInfo != null)
				{
					return userInfo.isDownload1st;
				}
				return false;
			}
			catch (UnityException)
			{
			}

			return false;
		}
	}

	/// <summary>
	/// プレイヤーの連続ログイン日数を取得する.
	/// </summary>
	public uint getPlayerContinuityLogin
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.dateData != null)
				{
					//初回起動時に１回ログインボーナス配布しているので１日目から０をリターンしないこと
					return userInfo.dateData.login_continuity_count;
				}
				// With no date data, the fallback follows the same rule as the stored count and
				// does not drop below 1.
				return 1;
			}
			catch (UnityException)
			{
			}

			return 1;
		}
	}

	/// <summary>
	/// 連続ログインアイテムが存在しているかどうかを取得する.
	/// </summary>
	public bool isPlayerContinuityItem
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.dateData != null)
				{
					// Any positive flag value means a reward is present, and 0 means none.
					return userInfo.dateData.login_continuity_flag > 0;
				}
				return false;
			}
			catch (UnityException)
			{
			}

			return false;
		}
	}

	/// <summary>
	/// プレイヤーの累計ログインを取得する.
	/// </summary>
	public uint getPlayerTotalLogin
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.dateData != null)
				{
					//初回起動時に１回ログインボーナス配布しているので１日目から０をリターンしないこと
					return userInfo.dateData.login_total_count;
				}
				return 1;
			}
			catch (UnityException)
			{
			}

			return 1;
		}
	}

	/// <summary>
	/// プレイヤーの累計ログインが存在しているかどうかを取得する.
	/// </summary>
	public bool isPlayerTotalItem
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.dateData != null)
				{
					return userInfo.dateData.login_total_flag > 0;
				}
				return false;
			}
			catch (UnityException)
			{
			}

			return false;
		}
	}

	/// <summary>
	/// リスターク情報を初期化する.
	/// </summary>
	public void ResetLoginBonusComebackInfoData()
	{
		if (userInfo != null && userInfo.dateData != null)
		{
			// Clearing to null makes getLoginBonusComebackInfoData return null until new data
			// arrives.
			userInfo.dateData.loginbonus_comeback_info = null;
		}
	}

	/// <summary>
	/// プレイヤーのリスターク情報を取得する.
	/// </summary>
	public LoginBonusComebackInfoData getLoginBonusComebackInfoData
	{
		get
		{
			try
			{
				// Every branch that finds no stored info ends in null, so callers need only one
				// null check.
				if (userInfo != null && userInfo.dateData != null)
				{
					if (userInfo.dateData.loginbonus_comeback_info != null)
					{
						return userInfo.dateData.loginbonus_comeback_info;
					}
				}
				else
				{
					return null;
				}
			}
			catch (UnityException)
			{
			}

			return null;
		}
	}

	/// <summary>
	/// 抽選当選情報を初期化する.
	/// </summary>
	public void ResetPlayerLotteryWinData()
	{
		if (userInfo != null && userInfo.playerData != null)
		{
			userInfo.playerData.u_lottery_win = null;
		}
	}

	/// <summary>
	/// プレゼント情報を初期化する.
	/// </summary>
	public void ResetPresentLoginBonusInfoData()
	{
		if (userInfo != null && userInfo.authData != null)
		{
			userInfo.authData.present_info = null;
		}
	}

	/// <summary>
	/// プレゼント情報データを取得する.
	/// </summary>
	public PresentInfoData getLoginBonusPresentInfoData
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.authData != null)
				{
					// Only the first entry of present_info is returned; an empty or null array
					// gives null.
					if (userInfo.authData.present_info != null && userInfo.authData.present_info.Length > 0)
					{
						return userInfo.authData.present_info[0];
					}
				}
				else
				{
					return null;
				}
			}
			catch (UnityException)
			{
			}

			return null;
		}
	}

	/// <summary>
	/// 持っているユーザーのランクを取得する.
	/// </summary>
	public uint getPlayerRank
	{
		get
		{
			try
			{
				// Rank defaults to 1, not 0, when status is missing, so rank-based lookups in
				// getMaxStamina and getPlayerTeamCost still receive rank 1.
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.player_rank;
				}
				return 1u;
			}
			catch (UnityException)
			{
			}

			return 1u;
		}
	}

	/// <summary>
	/// 持っているユーザーのフレーム情報データを取得する.
	/// </summary>
	public RtPvP2FrameInfoData getFrameInfoData
	{
		get
		{
			try
			{
				// The guard checks u_status, but the value comes from
				// playerData.rtpvp2_frame_info. Without status, a new empty frame info is
				// returned.
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.rtpvp2_frame_info;
				}
				return new RtPvP2FrameInfoData();
			}
			catch (UnityException)
			{
			}

			return new RtPvP2FrameInfoData();
		}
	}

	/// <summary>
	/// 持っているユーザーの経験値を取得する.
	/// </summary>
	public uint getPlayerExp
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.player_exp;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// 持っているユーザーのコイン（所持上限適応済）を取得する.
	/// </summary>
	public uint getPlayerCoin
	{
		get
		{
			uint uint_val = getPlayerCoin_Unlimit;
			// Caps the coin display at 99999999. Example: a stored 100000005 returns 99999999,
			// while getPlayerCoin_Unlimit keeps the raw figure.
			if (99999999u < uint_val)
			{
				return 99999999u;
			}
			else {
				return uint_val;
			}
		}
	}

	/// <summary>
	/// 持っているユーザーのコイン（所持上限超過）を取得する.
	/// </summary>
	public uint getPlayerCoin_Unlimit
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.coin;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}


	/// <summary>
	/// 持っているユーザーのネコバアジェム（所持上限適応済）を取得する.
	/// </summary>
	public uint getPlayerFreeJewel
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					// Each gem kind is capped on its own here. The free and purchased values shown
					// can therefore add up to more than getPlayerJewel, which caps the sum.
					if (userInfo.playerData.u_status.stone_free > 99999999u)
					{
						return 99999999u;
					}

					return userInfo.playerData.u_status.stone_free;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// 持っているユーザーの課金ジェム（所持上限適応済）を取得する.
	/// </summary>
	public uint getPlayerPurchaseJewel
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					if (userInfo.playerData.u_status.stone_purchase > 99999999u)
					{
						return 99999999u;
					}
					return userInfo.playerData.u_status.stone_purchase;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// 持っているユーザーのジェムの合計(無料＋課金)を取得する.
	/// </summary>
	public uint getPlayerJewel
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					// The cap applies to the combined total. Example: free 60000000 plus purchased
					// 50000000 is 110000000, so 99999999 is returned.
					if (userInfo.playerData.u_status.stone_free + userInfo.playerData.u_status.stone_purchase > 99999999u)
					{
						return 99999999u;
					}
					return userInfo.playerData.u_status.stone_purchase + userInfo.playerData.u_status.stone_free;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// スタミナの回復までの時間を取得する.
	/// </summary>
	public uint staminaReoveryTime
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.stamina_recovery_time;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// 次回のスタミナ回復時間を取得する.
	/// </summary>
	public uint staminaNextRecoveryTime
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.stamina_next_recovery_time;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}

		set
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					userInfo.playerData.u_status.stamina_next_recovery_time = value;
				}
			}
			catch (UnityException)
			{
			}
		}
	}

	/// <summary>
	/// 持っているユーザーのスタミナ量を取得する.
	/// </summary>
	public uint getStamina
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					// Current stamina includes the stamina_over part, so it can read above
					// getMaxStamina.
					return userInfo.playerData.u_status.stamina + userInfo.playerData.u_status.stamina_over;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// 最大スタミナを取得する.
	/// </summary>
	public uint getMaxStamina
	{
		get
		{
			try
			{
				// The maximum comes from the rank table entry for getPlayerRank.
				RankTableData rank_table = GetRankTable((int)getPlayerRank);
				return rank_table.stamina;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// スタミナを追加する
	/// </summary>
	public void addStamina(uint _stamina)
	{
		try
		{
			if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
			{
				// Adds to base stamina only, not to stamina_over, and no cap against getMaxStamina
				// is applied here.
				userInfo.playerData.u_status.stamina += _stamina;
			}
		}
		catch (UnityException)
		{
		}
	}

	/// <summary>
	/// PvPでプレイ可能な残り回数を取得する.
	/// </summary>
	public uint getPvPStamina
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					// As with stamina, PvP plays count the base energy plus the over amount.
					return userInfo.playerData.u_status.pvp_energy + userInfo.playerData.u_status.pvp_energy_over;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// フレンドポイントを取得する.
	/// </summary>
	public uint getFriendPoint
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.friend_point;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// プレイヤーのネコバアポイントを取得する.
	/// </summary>
	public uint getPlayerNekobaaPoint
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.jewel_normal;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// プレイヤーのトライアルポイントを取得する.
	/// </summary>
	public uint getPlayerTrialPoint
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.jewel_rare;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// プレイヤーのリーグポイントを取得する.
	/// </summary>
	public uint getPlayerLeaguePoint
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.jewel_special;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// サポート回数を取得する.
	/// </summary>
	public uint getSupportCount
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.dateData != null)
				{
					// Counts friend and guest support together.
					return userInfo.dateData.support_passive_friend_count + userInfo.dateData.support_passive_guest_count;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// フレンドからのサポート獲得ポイントを取得する.
	/// </summary>
	public uint getSupportPassiveFriendPoint
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.dateData != null)
				{
					return userInfo.dateData.support_passive_friend_point;
				}
				return 0u;
			}
			catch (UnityException)
			{
			}

			return 0u;
		}
	}

	/// <summary>
	/// キャラクター所持数の上限値を取得する.
	/// <para>初期値</para>
	/// </summary>
	public uint getCharaListMax
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					// Without status data, the current limit falls back to 1.
					return userInfo.playerData.u_status.chara_list_max;
				}
				//DM30参照により初期値は1に変更
				return 1;
			}
			catch (UnityException)
			{
			}

			return 1;
		}
	}

	/// <summary>
	/// キャラクター所持数の最大値を取得する.
	/// </summary>
	public uint getCharaListLimit
	{
		get
		{
			try
			{
				if (nm.startUpData != null)
				{
					// The absolute cap comes from startup data, and 20 is used before startup data
					// is loaded.
					return nm.startUpData.chara_list_max_cap;
				}
				//DM30参照によりデフォルト値は20に変更
				return 20;
			}
			catch (UnityException)
			{
			}

			return 20;
		}
	}

	/// <summary>
	/// キャラクター所持数の上限を追加できる値を取得する.
	/// </summary>
	public uint getCharaListAddLimit
	{
		get
		{
			try
			{
				if (nm.startUpData != null)
				{
					// Remaining room is the cap minus the current limit, and both operands are
					// unsigned. Example: a cap of 300 and a current limit of 250 give 50.
					return nm.startUpData.chara_list_max_cap - getCharaListMax;
				}
				//DM30参照によりデフォルト値は20に変更
				return 20;
			}
			catch (UnityException)
			{
			}

			return 20;
		}
	}

	/// <summary>
	/// フレンド枠上限の上限値を取得する.
	/// <para>初期値</para>
	/// </summary>
	public uint getFriendListMax
	{
		get
		{
			try
			{
				if (userInfo != null && userInfo.playerData != null && userInfo.playerData.u_status != null)
				{
					return userInfo.playerData.u_status.friend_list_max;
				}
				//DM30参照により初期値は1に変更
				return 1;
			}
			catch (UnityException)
			{
			}

			return 1;
		}
	}

	/// <summary>
	/// フレンド枠上限の上限を追加できる値を取得する.
	/// </summary>
	public uint getFriendListAddLimit
	{
		get
		{
			try
			{
				if (nm.startUpData != null)
				{
					// Applies the same subtraction to friend slots, taking the cap minus
					// getFriendListMax.
					return nm.startUpData.friend_list_max_cap - getFriendListMax;
				}
				//DM30参照によりデフォルト値は20に変更
				return 20;
			}
			catch (UnityException)
			{
			}

			return 20;
		}
	}

	/// <summary>
	/// フレンドポイント上限値を取得する.
	/// </summary>
	public uint getFriendPointLimit
	{
		get
		{
			try
			{
				if (nm.startUpData != null)
				{
					// The server value takes precedence, and FriendPointMaxCap applies only when
					// startup data is missing.
					return nm.startUpData.friend_point_max_cap;
				}
				return FriendPointMaxCap;
			}
			catch (UnityException)
			{
			}

			return FriendPointMaxCap;
		}
	}

	/// <summary>
	/// ガシャチケット枚数上限値を取得する.
	/// </summary>
	public uint getGashaTicketLimit
	{
		get
		{
			try
			{
				if (nm.startUpData != null)
				{
					// The server value takes precedence, and GashaTicektMaxCap applies only when
					// startup data is missing.
					return nm.startUpData.g_ticket_max_cap;
				}
				return GashaTicektMaxCap;
			}
			catch (UnityException)
			{
			}

			return GashaTicektMaxCap;
		}
	}

	/// <summary>
	/// プレイヤーデータを作成されているかどうかを取得する.
	/// </summary>
	public bool isCreatePlayerData
	{
		get
		{
			// A player counts as created once authData carries a nonzero player id.
			return getPlayerId != 0;
		}
	}

	/// <summary>
	/// プレイヤーIDを取得する.
	/// </summary>
	public UInt64 getPlayerId
	{
		get
		{
			if (userInfo != null)
			{
				if (userInfo.authData != null)
				{
					return userInfo.authData.player_id;
				}
			}

			return 0;
		}
	}

	/// <summary>
	/// パブリックIDを取得する.
	/// </summary>
	public UInt64 getPublicId
	{
		get
		{
			if (userInfo != null)
			{
				if (userInfo.authData != null && userInfo.playerData != null)
				{
					// This checks authData and playerData before reading playerData.public_id.
					return userInfo.playerData.public_id;
				}
			}

			return 0;
		}
	}

	/// <summary>
	/// プレイヤー名を取得する.
	/// </summary>
	public string getPlayerName
	{
		get
		{
			if (userInfo != null && userInfo.playerData != null)
			{
				return userInfo.playerData.player_name;
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// 引き継ぎコードを取得する.
	/// </summary>
	public string getSecretCode
	{
		get
		{
			if (userInfo != null)
			{
				if (userInfo.publishData != null)
				{
					// The transfer code is read from publishData, separate from authData.
					return userInfo.publishData.transfer_code;
				}
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// プレイヤーのアルバム取得数を取得する.
	/// </summary>
	public int getPlayerAlbumCount
	{
		get
		{
			if (userInfo != null && userInfo.playerData != null)
			{
				// Counts the entries in u_chara_book, which playerData must have set.
				return userInfo.playerData.u_chara_book.Count;
			}

			return 0;
		}
	}

	/// <summary>
	/// プレイヤーのチームコスト取得数を取得する.
	/// </summary>
	public int getPlayerTeamCost
	{
		get
		{
			if (userInfo != null && userInfo.playerData != null)
			{
				// Team cost is the cost column of the rank table for the current rank, truncated
				// to int.
				return (int)SingleObject<ExternalData>.instance.GetRankTable((int)getPlayerRank).cost;
			}

			return 0;
		}
	}

	/// <summary>
	///  SSIDを取得する.
	/// </summary>
	public string getSSId
	{
		get
		{
			if (userInfo != null)
			{
				if (userInfo.authData != null)
				{
					return userInfo.authData.ssid;
				}
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// プレイヤーデータをURI経由で保存する
	/// </summary>
	/// <param name="_item_save_info"></param>
	public void SavePlayerData(ItemSaveInfoData _item_save_info)
	{
		// Hands the save info straight to userInfo.SetItemSaveInfoData.
		userInfo.SetItemSaveInfoData(_item_save_info);
	}

	/// <summary>
	/// ガチャの新キャラクター総数を取得する
	/// </summary>
	public int getNewCharaCount
	{
		get
		{
			if (userInfo != null)
			{
				if (userInfo.newCharas != null)
				{
					return userInfo.newCharas.Count;
				}
			}

			return 0;
		}
	}

	/// <summary>
	/// お知らせが開くフラグ
	/// </summary>
	public bool isNewsOpen
	{
		get
		{
			if (NetworkManager.isInstance)
			{
				// Reading this property consumes the flag. The first read after nm sets it returns
				// true and later reads return false, so evaluate it once per check.
				byte flag = nm.news_flag;

				//開けたら次から開かないように０に
				nm.news_flag = 0;
				return flag != 0;
			}

			return false;
		}
	}

	/// <summary>
	/// イベントお知らせが開くフラグ
	/// </summary>
	public bool isEventNewsOpen
	{
		get
		{
			if (NetworkManager.isInstance)
			{
				// Uses the same read-and-reset behaviour as isNewsOpen, on the event flag.
				byte flag = nm.event_news_flag;
				//開けたら次から開かないように０に
				nm.event_news_flag = 0;
				return flag != 0;
			}

			return false;
		}
	}

	/// <summary>
	/// フレンドリクエストの総数
	/// </summary>
	public ulong getFriendRequestCount
	{
		get
		{
			if (userInfo != null)
			{
				if (userInfo.authData != null)
				{
					// The count lives on nm; the authData check only decides whether it is
					// reported.
					return nm.friend_request_count;
				}
			}

			return 0u;
		}
	}

	/// <summary>
	/// フレンドの新規の総数
	/// </summary>
	public ulong getFriendNewCount
	{
		get
		{
			if (userInfo != null)
			{
				if (userInfo.authData != null)
				{
					return nm.friend_new_count;
				}
			}

			return 0u;
		}
	}

	/// <summary>
	/// 申請中のフレンドの総数
	/// </summary>
	public int getAcceptListCount
	{
		get
		{
			// Read straight from nm with no userInfo check, unlike getFriendRequestCount, and the
			// count is cast to int.
			return (int)nm.friend_accept_count;
		}
	}

	/// <summary>
	/// 保留中のフレンドの総数
	/// </summary>
	public int getRequestListCount
	{
		get
		{
			// Returns the same friend_request_count as getFriendRequestCount, cast to int and
			// without the userInfo guard.
			return (int)nm.friend_request_count;
		}
	}

	/// <summary>
	/// フレンドの総数
	/// </summary>
	public int getFriendListCount
	{
		get
		{
			if (nm.friendListData != null)
			{
				// Counts the entries in friend_list whenever friendListData exists.
				return nm.friendListData.friend_list.Count;
			}

			return 0;
		}
	}

	/// <summary>
	/// カムバックユーザーかどうか
	/// </summary>
	public bool isComebackUser
	{
		get
		{
			// Any nonzero comeback_flag marks a returning player.
			return userInfo != null && userInfo.playerData != null && userInfo.playerData.comeback_flag != 0;
		}
	}

	/// <summary>
	/// 渡したアイテムを持っているか所持数を超える場合を取得する（ただし上限を超えるかの取得は個別に行う必要あり）.
	/// </summary>
	public BoxData[] GetPresent(ulong[] _items)
	{
		// Null or empty input gives null rather than an empty array, and so does missing box data.
		if (_items == null || !_items.Any())
		{
			return null;
		}

		if (userInfo == null || userInfo.boxListData == null)
		{
			return null;
		}

		// Matches boxes by box_no against the requested numbers. Numbers with no box are skipped,
		// so the result can be shorter than the input or empty.
		return userInfo.boxListData.u_box.Values
			.Where(box => _items.Contains(box.box_no))
			.ToArray();
	}

	/// <summary>
	/// 渡したアイテムの情報を消す
	/// </summary>
	/// <param name="_items"></param>
	public void RemovePresent(ulong[] _items)
	{
		if (_items == null)
		{
			return;
		}

		if (userInfo != null && userInfo.boxListData != null)
		{
			foreach (var item in _items)
			{
				//とっておいたボックス番号でプレゼント情報を削除
				if (userInfo.boxListData.u_box.ContainsKey(item.ToString()))
				{
					// Boxes are keyed by the box number as a string, and numbers not present are
					// ignored.
					userInfo.boxListData.u_box.Remove(item.ToString());
				}
			}
		}
	}

	/// <summary>
	/// プレゼントボックスの総数を取得する
	/// </summary>
	public uint getPresentBoxCount
	{
		get
		{
			if (nm != null)
			{
				// The total comes from nm.box_count, not from the local box list, so it does not
				// change when RemovePresent runs.
				return nm.box_count;
			}

			return 0u;
		}
	}

	/// <summary>
	/// 渡したボックスデータで、フレンドポイントが上限未満かをチェックする。
	///上限未満:true
	///上限以上:false
	/// </summary>
	public bool isGetPresentFriendPoint(BoxData _data, uint _friendPoint)
	{
		// Only friend-point boxes are checked, and every other type returns true. Example: with a
		// limit of 5000, holding 4900 and a box of 200 gives 5100, so the result is false; a total
		// of exactly 5000 passes.
		if (_data.type == (uint)GameConfig.PresentItemType.FriendPoint &&
			_friendPoint + _data.num > getFriendPointLimit)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 渡したボックスデータが、ジェムの所持上限以上になるかどうかを判定する
	/// </summary>
	public bool isGetGem(BoxData _data, uint sum = 0u)
	{
		// sum carries amounts already accepted earlier in the same batch, so repeated calls can
		// check a running total. A total of exactly 99999999 is still accepted.
		if (getPlayerConsumePointUnlimit((GameConfig.PresentItemType)(int)_data.type) + _data.num + sum > 99999999u)
		{

			return false;
		}
		return true;
	}

	/// <summary>
	/// 渡したボックスデータが、限定ジェムの所持上限以上になるかどうかを判定する
	/// </summary>
	public bool isGetGemLimited(BoxData _data, uint sum = 0u)
	{
		// Limited gems are held per gem id, so the current amount is looked up with _data.id.
		if (getPlayerConsumePointUnlimit(GameConfig.PresentItemType.Gem_Limited, _data.id) + _data.num + sum > 99999999u)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 渡したボックスデータが、ガシャチケットの所持上限以上になるかどうか判定する
	/// </summary>
	public bool isGetPresentGashaTicket(BoxData _data, uint gasha_ticket_num)
	{
		// Takes the ticket amount from the box's Num member and compares it with
		// getGashaTicketLimit.
		if (gasha_ticket_num + _data.Num > getGashaTicketLimit)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// プレゼントの全受け取りリストデータを返却する.
	/// </summary>
	/// <returns>The all present box message.</returns>
	public string GetAllPresentBoxListMessage(GetAllPresentBoxData allPresentBox, ulong[] expire_box_no)
	{
		//受け取りに成功した情報
		StringBuilder get_inform = new StringBuilder();
		//ポイントを所持数で丸める前の情報
		Dictionary<uint, uint> items = allPresentBox.items;
		// The totals dictionaries are the claim's own objects, so the deductions below change
		// allPresentBox in place.
		Dictionary<uint, uint> charas = allPresentBox.charas;
		Dictionary<uint, uint> gems = allPresentBox.gems;

		//受け取りに失敗した情報
		StringBuilder errMsg = allPresentBox.error;

		//引数としてｎｕｌｌが来ることがある、ｎｕｌｌでもサーバからの報告はなぜか含まれないことがある
		//受け取りエラーのBOXを受け取り可能なボックスリストから召喚する
		if (expire_box_no != null && expire_box_no.Any())
		{
			//受け取りエラー分のボックスを取得す
			var expire_box = GetPresent(expire_box_no);

			//エラー分の受け取り情報を控除する
			if (expire_box != null)
			{
				// Must run while the expired boxes are still in userInfo.boxListData, because
				// GetPresent reads them from there. Each expired box needs a matching key in its
				// totals dictionary, or the indexer throws.
				foreach (var item in expire_box)
				{
					//BOXの種別でセットするものを変更する
					switch (item.ItemType)
					{
						//キャラクターの場合
						case GameConfig.PresentItemType.Charactor:
							// Totals are unsigned, so each deduction expects the expired amount to
							// be part of the total already. Example: 5 of an item received with 2
							// expired leaves 3 in the summary.
							charas[item.chara_id] -= item.num;
							break;
						//限定ジェムの場合
						case GameConfig.PresentItemType.Gem_Limited:
							gems[item.id] -= item.num;
							break;
						//キャラクター以外の場合
						default:
							// Boxes that are neither characters nor limited gems are grouped by
							// their type value.
							items[item.type] -= item.num;
							break;
					}
				}

				//ボックスで送付されてたアイテムで操作数を超えた分を報告する
				errMsg.AppendLine(GetItemExpireLanguage(expire_box));
			}

			//失敗分の受け取り情報を削除
			nm.ClearBoxExpired();
		}

		{
			//受け取りに成功した情報を作る
			string get_inform_format = "{0} " + GetLanguageData("common_name_463") + " {1}\n";
			// Each line shows the item name, a localized label, then the count. Entries reduced to
			// 0 by the deductions are left out.
			foreach (var item in items)
			{
				if (item.Value > 0)
				{
					get_inform.Append(string.Format(get_inform_format, GetItemLanguage(item.Key), item.Value));
				}
			}
			foreach (var item in gems)
			{
				if (item.Value > 0)
				{
					// Limited gems are named through the two-argument GetItemLanguage with their
					// gem id.
					get_inform.Append(string.Format(get_inform_format, GetItemLanguage(9, item.Key), item.Value));
				}
			}
			foreach (var item in charas)
			{
				if (item.Value > 0)
				{
					// Characters are named through GetUnitNameLanguageData with their chara id.
					get_inform.Append(string.Format(get_inform_format, GetUnitNameLanguageData(item.Key), item.Value));
				}
			}
			//エラーはボックスで送付されてたアイテムで操作数を超えた分報告とコイン受取不可を報告する
			get_inform.AppendLine(errMsg.ToString());
			//取得した情報を文字列で返す
			return get_inform.ToString();
		}
	}
}

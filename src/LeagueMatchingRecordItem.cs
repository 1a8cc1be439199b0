/*
 * Draws one opponent row in a league match record. Awake creates the FriendListItem, so the
 * setters must run after it. The record overload shows the opponent, the title points and exactly
 * one of the win, lose or draw markers. The FriendData overload hides all three markers, and hides
 * the points in friend battles.
 */
using UnityEngine;

public class LeagueMatchingRecordItem : LanguageUtil
{
	public GameObject friendListItemPrefab;
	public Transform friendListItemAnchor;
	public GameObject titlePointString;
	public UILabel titlePointLabel;
	public GameObject resultWin;
	public GameObject resultLose;
	public GameObject resultDraw;

	private FriendListItem friendListItem;

    public LeagueMatchingRecordItem() { }

	//-------------------------------------------------
	//	初期化
	//-------------------------------------------------
	public void Awake()
	{
		// The item is created once per row and reused by every setter.
		friendListItem = ResourceManager.CreateObject<FriendListItem>(friendListItemPrefab, friendListItemAnchor);
	}

	//-------------------------------------------------
	//	フレンドリスト初期化
	//-------------------------------------------------
	public void SetMatchingRecordItem(InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord record)
	{
		friendListItem.SetFriendState(record.ToFriendData());
		// The tutorial CPU gets " - " instead of its points; see getTitlePointText.
		titlePointLabel.text = string.Format(ed.GetLanguageData("system_664"), getTitlePointText(record.playerId, record.titlePoint));

		// 勝敗表示を一旦全て非表示にする
		resultWin.SetActive(false);
		resultLose.SetActive(false);
		resultDraw.SetActive(false);
		// A result other than Win, Lose or Draw leaves all three markers hidden.
		switch (record.result)
		{
		case ExternalData.LeagueRecordMatchingInfo.Result.Win:
			resultWin.SetActive(true);
			break;
		case ExternalData.LeagueRecordMatchingInfo.Result.Lose:
			resultLose.SetActive(true);
			break;
		case ExternalData.LeagueRecordMatchingInfo.Result.Draw:
			resultDraw.SetActive(true);
			break;
		}
	}
	public void SetMatchingRecordItem(Net.FriendData opponentPlayerData, uint titlePoint)
	{
		friendListItem.SetFriendState(opponentPlayerData);
		// In friend battles both point objects are hidden and the label text is not written.
		if (ed.isFriendBattle)
		{
			titlePointString.SetActive(false);
			titlePointLabel.gameObject.SetActive(false);
		}
		else
		{
			titlePointString.SetActive(true);
			titlePointLabel.text = string.Format(ed.GetLanguageData("system_664"), getTitlePointText(opponentPlayerData.player_id, titlePoint));
		}
		// 勝敗表示を全て非表示にする
		resultWin.SetActive(false);
		resultLose.SetActive(false);
		resultDraw.SetActive(false);
	}

	/// <summary>
	///	フレンド申請for - SetFrame
	/// </summary>
	public void SetFriendRequestButtonActive(bool enabled)
	{
		// Reaches through the friend list item to its result friend-request button, so Awake must
		// have run first.
		this.friendListItem.resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive(enabled);
	}

	/// <summary>
	/// タイトルポイントの取得
	/// </summary>
	private string getTitlePointText(ulong playerId, uint titlePoint)
	{
		// For example, 250 points give "250", while the tutorial CPU player gives " - " whatever
		// its points.
		return ed.isTutorialCpuPlayer(playerId) ? " - " : titlePoint.ToString();  
	}
}

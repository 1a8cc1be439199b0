/*
 * One row of the friend-battle matching record list. Awake creates a FriendListItem under the
 * anchor, so Awake must run before either setter. One setter fills the row from a stored record
 * and shows its result. The other uses opponent data and a title point, showing no result and
 * hiding the point when ed.isFriendBattle is set.
 */
using UnityEngine;

public class LeagueFriendBattleMatchingRecordItem : LanguageUtil 
{
	public GameObject friendListItemPrefab;
	public Transform friendListItemAnchor;
	public GameObject titlePointString;			//「ポイント」
	public UILabel titlePointLabel;
	public GameObject resultWin;				//勝ち
	public GameObject resultLose;				//負け
	public GameObject resultDraw;				//引分

	private FriendListItem friendListItem;
	public void Awake()
	{
		friendListItem = ResourceManager.CreateObject<FriendListItem>(friendListItemPrefab, friendListItemAnchor);
	}
	
	public void SetMatchingRecordItem(InfiniteScrollLeagueFriendBattleMatchingRecordListItem.LeagueFriendBattleMatchingRecord record)
	{
		// An empty unit array is passed, so the friend row shows no units.
		friendListItem.SetFriendState(record.ToFriendData(), new Unit[]{});
		titlePointLabel.text = string.Format(ed.GetLanguageData("system_664"), record.titlePoint.ToString());

		//結果表示
		resultWin.SetActive(false);
		resultLose.SetActive(false);
		resultDraw.SetActive(false);

		switch(record.result)
		{
			case ExternalData.LeagueFriendBattleRecordMatchingInfo.Result.Win:
				resultWin.SetActive(true);
				break;
				
			case ExternalData.LeagueFriendBattleRecordMatchingInfo.Result.Lose:
				resultLose.SetActive(true);
				break;
				
			case ExternalData.LeagueFriendBattleRecordMatchingInfo.Result.Draw:
				resultDraw.SetActive(true);
				break;
		}
	}

	public void SetMatchingRecordItem(Net.FriendData opponentPlayerData, uint titlePoint)
	{
		friendListItem.SetFriendState(opponentPlayerData, new Unit[]{});
		// In a friend battle both the point caption and its label are hidden.
		if(ed.isFriendBattle)
		{
			titlePointString.SetActive(false);
			titlePointLabel.gameObject.SetActive(false);
		}
		else
		{
			titlePointString.SetActive(true);
			titlePointLabel.text = string.Format(ed.GetLanguageData("system_664"), titlePoint.ToString());
		}
		//結果表示
		resultWin.SetActive(false);
		resultLose.SetActive(false);
		resultDraw.SetActive(false);
	}

	public void SetFriendRequestButtonActive(bool enabled)
	{
		// Toggles the friend request button inside the created FriendListItem.
		friendListItem.resultFriendRequest.CbsResultFriendRequestButton.gameObject.SetActive(enabled);
	}

}

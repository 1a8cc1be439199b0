/*
 * Shows the player's name, coin, jewel, rank digits, experience bar and stamina in the header, all
 * read from ed. Rank digits are rebuilt as up to three sprites in a grid only when the rank
 * changes. A long press shows a rank and experience popup on the side opposite the touch, and
 * releasing hides it. The jewel button moves to the shop, asking for confirmation first if leaving
 * a multiplayer room.
 */
using System;
using UnityEngine;

public class CommonHeader : LongPressBase
{
	public UILabel name;

	public GameObject rankLabelPrefab;

	public UIGrid rankLabelGrid;

	private UISprite lvOnePlace;

	private UISprite lvTenPlace;

	private UISprite lvHundredPlace;

	public UILabel coin;

	public UILabel jewel;

	public UISprite exp;

	public CommonExpInfo expInfo;

	public CommonStaminaInfo staminaInfo;

	public BoxCollider headerCollider;

	public GameObject userInfoPopup_0;

	public GameObject userInfoPopup_1;

	public UILabel userInfoTitle0;

	public UILabel userInfoTitle1;

	public UILabel userInfoValue0;

	public UILabel userInfoValue1;

	public BoxCollider jewellCollider;

	public UISprite jewellSprite;

	/// <summary>
	/// Full width of the experience bar, captured in Awake before any resizing.
	/// </summary>
	private int expWidth;

	/// <summary>
	/// Starts at 0, so the first UpdateInfo builds the rank sprites for any rank of 1 or more.
	/// </summary>
	private int oldPlayerRank;

	protected UserInfoPopupId showPopupId;

	public void Awake()
	{
		showPopupId = UserInfoPopupId.none;
		userInfoPopup_0.SetActive(false);
		userInfoPopup_1.SetActive(false);
		expWidth = exp.width;
	}

	public void SetJewelColor(bool _enabled)
	{
		// True grays the jewel and turns its collider off, and false restores white and re-enables
		// it.
		jewellSprite.color = ((!_enabled) ? Color.white : Color.gray);
		jewellCollider.enabled = !_enabled;
	}

	private void DestroyRankObject()
	{
		if ((bool)lvHundredPlace)
		{
			// Unity destroys the object only at the end of the frame. Detaching it right away
			// takes it out of the grid's children before Reposition lays them out again.
			UnityEngine.Object.DestroyObject(lvHundredPlace.gameObject);
			lvHundredPlace.gameObject.transform.parent = null;
			lvHundredPlace = null;
		}
		if ((bool)lvTenPlace)
		{
			UnityEngine.Object.DestroyObject(lvTenPlace.gameObject);
			lvTenPlace.gameObject.transform.parent = null;
			lvTenPlace = null;
		}
		if ((bool)lvOnePlace)
		{
			UnityEngine.Object.DestroyObject(lvOnePlace.gameObject);
			lvOnePlace.gameObject.transform.parent = null;
			lvOnePlace = null;
		}
		if ((bool)rankLabelGrid)
		{
			rankLabelGrid.Reposition();
		}
	}

	/// <summary>
	/// Right-aligns the rank into a zero-filled digit array as wide as the max rank. With a
	/// three-digit max, rank 7 becomes "007" and rank 42 becomes "042". Sprites for leading zeros
	/// are created and then destroyed, so rank 42 leaves only the tens sprite for 4 and the ones
	/// sprite for 2.
	/// </summary>
	private void SetRankLabel(int _playerRank, int _maxRank)
	{
		DestroyRankObject();
		string format = "header_myrank_number_{0}";
		char[] rankDigits = _playerRank.ToString().ToCharArray();
		char[] placeDigits = _maxRank.ToString().ToCharArray();
		for (int i = 0; i < placeDigits.Length; i++)
		{
			placeDigits[i] = '0';
		}
		// Three or more digits are used as they are, so the hundreds, tens and ones slots are
		// simply the first three characters.
		if (_playerRank >= 100)
		{
			placeDigits = rankDigits;
		}
		else if (_playerRank >= 10)
		{
			for (int i = 0; i < rankDigits.Length; i++)
			{
				placeDigits[i + 1] = rankDigits[i];
			}
		}
		else
		{
			for (int i = 0; i < rankDigits.Length; i++)
			{
				placeDigits[i + 2] = rankDigits[i];
			}
		}
		char hundredDigit = placeDigits[0];
		char tenDigit = placeDigits[1];
		char oneDigit = placeDigits[2];
		if (!lvHundredPlace)
		{
			lvHundredPlace = GameObjectExtension.Instantiate<UISprite>(rankLabelPrefab, rankLabelGrid.transform);
		}
		if ((bool)lvHundredPlace && _playerRank >= 100)
		{
			lvHundredPlace.spriteName = string.Format(format, hundredDigit);
		}
		else
		{
			UnityEngine.Object.DestroyObject(lvHundredPlace.gameObject);
			lvHundredPlace.gameObject.transform.parent = null;
			lvHundredPlace = null;
		}
		if (!lvTenPlace)
		{
			lvTenPlace = GameObjectExtension.Instantiate<UISprite>(rankLabelPrefab, rankLabelGrid.transform);
		}
		if ((bool)lvTenPlace && _playerRank >= 10)
		{
			lvTenPlace.spriteName = string.Format(format, tenDigit);
		}
		else
		{
			UnityEngine.Object.DestroyObject(lvTenPlace.gameObject);
			lvTenPlace.gameObject.transform.parent = null;
			lvTenPlace = null;
		}
		if (!lvOnePlace)
		{
			lvOnePlace = GameObjectExtension.Instantiate<UISprite>(rankLabelPrefab, rankLabelGrid.transform);
		}
		if ((bool)lvOnePlace && _playerRank >= 1)
		{
			lvOnePlace.spriteName = string.Format(format, oneDigit);
		}
		else
		{
			UnityEngine.Object.DestroyObject(lvOnePlace.gameObject);
			lvOnePlace.gameObject.transform.parent = null;
			lvOnePlace = null;
		}
		rankLabelGrid.Reposition();
	}

	public void UpdateInfo()
	{
		RankTableData lastRank = ed.GetLastRank();
		name.text = ed.getPlayerName;
		coin.text = $"{ed.getPlayerCoin:#,0}";
		jewel.text = $"{ed.getPlayerJewel:#,0}";
		int playerRank = (int)ed.getPlayerRank;
		if (oldPlayerRank != playerRank)
		{
			SetRankLabel(playerRank, lastRank.rank);
			oldPlayerRank = playerRank;
		}
		// Experience is measured from the table entry at playerRank - 1. The target entry is the
		// one at playerRank, except at the last rank, where both are the same entry.
		RankTableData rankTable = ed.GetRankTable(playerRank - 1);
		RankTableData rankTableData = rankTable;
		if (playerRank < lastRank.rank)
		{
			rankTableData = ed.GetRankTable(playerRank);
		}
		int currentExp = (int)(ed.getPlayerExp - rankTable.totalExp);
		int rankExp = (int)(rankTableData.totalExp - rankTable.totalExp);
		if (exp != null)
		{
            // At zero progress the bar is hidden, except at the last rank, where it is shown full.
            if (currentExp == 0)
            {
                if (lastRank.rank == playerRank)
                {
                    exp.enabled = true;
                    exp.width = expWidth;
                }
                else
                {
                    exp.enabled = false;
                }
            }
            else
            {
                exp.enabled = true;
                // With a width of 200, a previous total of 100, a next total of 300 and 150 exp,
                // progress is 50 / 200 and the bar becomes 50 wide.
                exp.width = (int) ((float) expWidth * ((float) currentExp / (float) rankExp));
            }
		}
		if (expInfo != null)
		{
			expInfo.UpdateExpInfo();
		}
		if (staminaInfo != null)
		{
			staminaInfo.UpdateStaminaBar((int)rankTableData.stamina);
		}
	}

	public void SetActiveUserInfoPopup(UserInfoPopupId _id, bool _flg)
	{
		RankTableData rankTable = ed.GetRankTable((int)ed.getPlayerRank);
		uint getPlayerRank = ed.getPlayerRank;
		uint getPlayerExp = ed.getPlayerExp;
		int remainExp = 0;
		// Remaining experience is computed only below the rank of the table's final entry.
		// Otherwise it stays 0.
		if ((int)getPlayerRank < ed.GetRankTable(ed.rankTable.Count).rank)
		{
			remainExp = (int)(rankTable.totalExp - getPlayerExp);
		}
		string rankTitle = ed.GetLanguageData("common_name_69");
		// The {0} placeholders are removed so these strings work as plain labels, and each line
		// lines up with one line of the values.
		string expTitle = ed.GetLanguageData("system_299").Replace("{0}", string.Empty);
		string nextExpTitle = ed.GetLanguageData("system_300").Replace("{0}", string.Empty);
		string title = string.Format("{0}:\n{1}\n{2}", rankTitle, expTitle, nextExpTitle);
		switch (_id)
		{
		case UserInfoPopupId.left:
			userInfoTitle0.text = title;
			userInfoValue0.text = string.Format("{0}\n{1}\n{2}", getPlayerRank, getPlayerExp, remainExp);
			userInfoPopup_0.SetActive(_flg);
			break;
		case UserInfoPopupId.right:
			userInfoTitle1.text = title;
			userInfoValue1.text = string.Format("{0}\n{1}\n{2}", getPlayerRank, getPlayerExp, remainExp);
			userInfoPopup_1.SetActive(_flg);
			break;
		}
	}

	protected override void OnLongPress()
	{
		// Without an InputManager the x value is 1, which opens the left popup.
		Vector2 touchPos = ((!InputManager.getInstance) ? Vector2.right : InputManager.getInstance.TouchPos_Center);
		// The popup opens on the side opposite the touch, so a touch left of centre shows the
		// right popup.
		if (touchPos.x < 0f)
		{
			showPopupId = UserInfoPopupId.right;
		}
		else
		{
			showPopupId = UserInfoPopupId.left;
		}
		SetActiveUserInfoPopup(showPopupId, true);
	}

	public override void OnRelease()
	{
		base.OnRelease();
		// Hides whichever popup the last long press opened.
		SetActiveUserInfoPopup(showPopupId, false);
	}

	public void OnClickMoveToShopFromHeader()
	{
		// Nothing happens when there is no current scene.
		if (!(sm.nowScene == null))
		{
			TransitMode to = (TransitMode)sm.nowScene.to;
			switch (to)
			{
			case TransitMode.Location_Top_mission_Host_standby:
			case TransitMode.Location_Top_mission_Guest_standby:
			case TransitMode.Location_Top_mission_Guest_mode_standby:
			case TransitMode.UnitDetail_Status:
			case TransitMode.Friend_Top_FriendInviteMailList:
			case TransitMode.MailBox_MailEdit:
				// In these modes the player may be in a multiplayer room. If so, a confirmation
				// dialog is shown first, and only Yes disconnects and loads the shop.
				if (SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.isCurrentRoom)
				{
					cm.CloseDialog();
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
					cm.OpenCommonDialog(CommonManager.CommonDialogType.LeaveMultiPlayRoomConfirmation, delegate(Action closeDialogYes)
					{
						closeDialogYes();
						sm.DisconnectMultiPlay();
						sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_CheckJewellPurchase);
					}, delegate(Action closeDialogNo)
					{
						closeDialogNo();
					});
				}
				else
				{
					cm.CloseDialog();
					SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
					sm.DisconnectMultiPlay();
					sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_CheckJewellPurchase);
				}
				break;
			default:
				// Every other mode disconnects from multiplayer and loads the shop's jewel
				// purchase screen at once.
				cm.CloseDialog();
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
				sm.DisconnectMultiPlay();
				sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_CheckJewellPurchase);
				break;
			}
		}
	}
}

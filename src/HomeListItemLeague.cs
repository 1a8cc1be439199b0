/*
 * Drives the league tile on the home roll list. Initialization, and every LateUpdate after it,
 * re-read the league open data and the maintenance list, and then SetLeague redraws the tile. When
 * the league is open it lifts the particle effects above the panel, scrolls a lock-reason ticker,
 * keeps a campaign badge outside exhibition seasons and writes a time label for the season. When
 * it is closed it grays the tile and removes the badge. A coroutine started on the first
 * LateUpdate picks the lock message and measures how far the ticker scrolls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeListItemLeague : HomeListItem
{
	// ------------------------------------------------------
	public UILabel limitTimeLabel;
	public GameObject limitTimeRoot;

	public UILabel lockStateLabel;
	public UIPanel lockStatePanel;
	public GameObject lockStateRoot;

	public PrefabLinkPlayer ux;

	private Vector3 lockStatePosition;
	/// <summary>
	/// Half the label width plus half the clip panel width, so the ticker starts just off one edge
	/// and wraps once it is fully past the other edge.
	/// </summary>
	private int lockLabelScrollWidth;
	private const float LockStateScrollValue = 1.0f;

	private bool isOpen;

	private Net.RtPvP2OpenData openData;
	private RTPvPChampSeasonData.SeasonType seasonType;

	// ------------------------------------------------------
	// ================================================================
	public GameObject campainParent;
	private CampaignItemController campaignController;
	// ------------------------------------------------------
	ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
	SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	// ================================================================

	public override HomeListItem.ItemType GetItemType()
	{
		return ItemType.League;
	}

	List<BattleParticle> effects = new List<BattleParticle>();

	public override void Initialize (HomeRollListAdviser _rollListAdviser, HomeManager _hm)
	{
		base.Initialize (_rollListAdviser, _hm);
		openData = ed.getLeagueOpenData;
		// The league counts as open only when open data exists and the real-time PvP service is
		// not in the maintenance list.
		isOpen = openData != null && !ed.mainteFunctionStatusCodeList.Contains (StatusCode.ServiceUnavailableRtpvp2);
		SetLeague ();
		seasonType = ed.GetCurrentLeagueSeasonType (ed.getLeagueOpenData);
		CreateCampaign ();
		lockStateRoot.SetActive (false);
		effects = ux.GetPlayerComponents<BattleParticle> ();
	}

	bool isLockStateInitialize;
	void Start ()
	{
		isLockStateInitialize = false;
	}

	void LateUpdate ()
	{
		if (!isLockStateInitialize)
		{
			// This runs only once, on the first LateUpdate, even while isInitialize is still
			// false.
			StartCoroutine (SetLockState ());
			isLockStateInitialize = true;
		}

		if (isInitialize == false)
		{
			return;
		}

		openData = ed.getLeagueOpenData;
		isOpen = openData != null && !ed.mainteFunctionStatusCodeList.Contains (StatusCode.ServiceUnavailableRtpvp2);
		SetLeague ();
	}

	private void SetLeague ()
	{
		ux.SetActiveTarget (isOpen);

		if (isOpen)
		{
			foreach (var effect in effects)
			{
				// Puts the particles one queue above the panel's starting render queue so they
				// draw over its widgets.
				effect.renderQueue = panel.startingRenderQueue + 1;
			}
		}

		if (isOpen)
		{
			if (!string.IsNullOrEmpty (lockStateLabel.text))
			{
				// Moves the ticker left one unit per frame. For example, a label width of 200 and
				// a panel width of 300 give a scroll width of 250, so x runs from 250 down past
				// -250 and then jumps back to 250, about 500 frames per pass.
				lockStatePosition.x -= LockStateScrollValue;

				if (lockStatePosition.x < -lockLabelScrollWidth)
				{
					lockStatePosition.x = lockLabelScrollWidth;
				}

				lockStateLabel.transform.localPosition = lockStatePosition;
			}

			seasonType = ed.GetCurrentLeagueSeasonType (ed.getLeagueOpenData);
			CreateCampaign ();
			SetOpenLabel ();
		}
		else
		{
			bg.color = Color.gray;
			textureString.color = Color.gray;
			limitTimeLabel.color = Color.white;
			limitTimeLabel.text = ed.GetLanguageData ("system_1074");
			limitTimeRoot.SetActive (true);

			if (campaignController != null)
			{
				// Unity's null comparison treats a destroyed controller as null, so CreateCampaign
				// can build a new badge once the league reopens.
				Destroy (campaignController.gameObject);
			}

			lockStateRoot.SetActive (false);
		}
	}

	// 開催期間のキャンペーンを作成
	private void CreateCampaign ()
	{
        // The free (exhibition) season shows no badge, and an existing controller is reused, so
        // calling this every frame creates at most one.
        if (campaignController == null && seasonType != RTPvPChampSeasonData.SeasonType.Exhibition)
		{
            hm.cm.campaignUIManager.CreateCampainItem (ref campaignController, CampaignUIManager.CampaignType.RTPvP2, campainParent.transform);
		}
	}

	private void SetOpenLabel ()
	{
		switch (seasonType)
		{
		case RTPvPChampSeasonData.SeasonType.Prelim:
			limitTimeRoot.SetActive (true);

			// In the preliminary season the checks run in this order: having already joined the
			// final, then having final entries left (with time until the preliminary end date),
			// then whether the preliminary title is complete.
			if (ed.isCompleteJoinFinal)
			{
				limitTimeLabel.text = ed.GetLanguageData ("system_1081");
			}
			else
			{
				if (ed.isRemainFinalJoinCount)
				{
					limitTimeLabel.text = ed.GetLanguageData ("system_1078") + ed.GetLeagueRemainTimeString (openData.ed_date_p);
				}
				else
				{
					if (ed.isCompletePrelimTitle)
					{
						limitTimeLabel.text = ed.GetLanguageData ("system_1082");
					}
					else
					{
						limitTimeLabel.text = ed.GetLanguageData ("system_1083");
					}

				}
			}
			break;

		case RTPvPChampSeasonData.SeasonType.Final:
			limitTimeRoot.SetActive (true);

			if (ed.isCompleteJoinFinal)
			{
				var now = TimeUtility.GetNow ();
				var result = false;
				// The out flag chooses between the two message keys, and the time shown is built
				// from what GetGuerrillaOpenState returns for the open hours, the current time and
				// the final end date.
				var remainTime = ed.GetLeagueRemainTimeString (ed.GetGuerrillaOpenState (openData.hours, now, openData.ed_date_f, out result));
				limitTimeLabel.text = ed.GetLanguageData (result == false ? "system_1079" : "system_1080") + remainTime;
			}
			else
			{
				limitTimeLabel.text = ed.GetLanguageData ("system_1084");
			}
			break;

		default:
			limitTimeLabel.text = string.Empty;
			limitTimeRoot.SetActive (false);
			break;
		}
	}

	IEnumerator SetLockState ()
	{
		if (!isOpen)
		{
			yield break;
		}

		// The beginner achievement is checked before the league tutorial battle, so only the first
		// requirement not yet met is shown.
		if (!ed.isCompleteBeginnerAchievement)
		{
			lockStateLabel.text = ed.GetLanguageData ("system_941");
			lockStateRoot.SetActive (true);
		}
		else if (!ed.isCompleteLeagueTutorialBattle)
		{
			lockStateLabel.text = ed.GetLanguageData ("system_942");
			lockStateRoot.SetActive (true);
		}
		else
		{
			lockStateLabel.text = string.Empty;
			lockStateRoot.SetActive (false);
		}

		// Waits one frame before measuring, so the width is read after the label has had a frame
		// to update to the new text.
		yield return null;

		if (!string.IsNullOrEmpty (lockStateLabel.text))
		{
			lockLabelScrollWidth = lockStateLabel.width / 2 + (int)lockStatePanel.width / 2;
			lockStatePosition = new Vector3 (lockLabelScrollWidth, lockStateLabel.transform.localPosition.y, lockStateLabel.transform.localPosition.z);
		}
	}

	public void OnClickLeague ()
	{
		if (SingleObject<ExternalData> .instance.isNowTutorialPlay && !isOn)
		{
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		SingleObject<UIManager>.instance.OnClickLeague ();
	}
}

/*
 * Runs the league result scene. It waits for common scene setup, registers seven page objects and
 * fades in, then routes to the reward page or, after a friend battle, to the friend-battle page,
 * and passes button clicks on to those pages. Each nested page pairs with a serialized Data class
 * of inspector widgets reached through lrpm. Their Start methods launch coroutines on the manager
 * that animate counters, experience bars and league promotions, and a skip flag lets a tap jump to
 * the final values. The friend-battle page runs a per-frame rematch handshake over
 * MultiplayManager sync keys under a countdown, and static helpers format per-mille campaign rates
 * for the labels and the detail breakdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.MultiplayCode;
using Net;
using UnityEngine;

public class LeagueResultPageManager : ManagerPageBase
{
	/// <summary>
	/// Language IDs for the detail page heading, keyed by DetailMode.
	/// PageLeagueResultRewardDetail.Start indexes this map with lrpm.detailMode, so a mode without
	/// an entry would throw KeyNotFoundException; each of the three modes has one.
	/// </summary>
	private static readonly Dictionary<DetailMode, string> titleLngId = new Dictionary<DetailMode, string>
	{
		{
			DetailMode.Rank,
			"common_name_715"
		},
		{
			DetailMode.Coin,
			"common_name_768"
		},
		{
			DetailMode.Title,
			"common_name_718"
		}
	};

	/// <summary>
	/// Language IDs for the caption beside the detail page's total value, indexed the same way as
	/// titleLngId in PageLeagueResultRewardDetail.Start.
	/// </summary>
	private static readonly Dictionary<DetailMode, string> totalLngId = new Dictionary<DetailMode, string>
	{
		{
			DetailMode.Rank,
			"common_name_713"
		},
		{
			DetailMode.Coin,
			"common_name_769"
		},
		{
			DetailMode.Title,
			"common_name_721"
		}
	};

	/// <summary>
	/// Language IDs for the first breakdown row, keyed by match outcome. getIssueText indexes this
	/// map directly, so only Win, Lose and Draw can be looked up without an exception.
	/// </summary>
	private static readonly Dictionary<GameConfig.LeagueResultType, string> issueHeadTexts = new Dictionary<GameConfig.LeagueResultType, string>
	{
		{
			GameConfig.LeagueResultType.Win,
			"common_name_131"
		},
		{
			GameConfig.LeagueResultType.Lose,
			"common_name_132"
		},
		{
			GameConfig.LeagueResultType.Draw,
			"common_name_638"
		}
	};

	/// <summary>
	/// Scene roots handed to the page constructors in Start; the confirm and result-advice pages
	/// are built with a null root instead.
	/// </summary>
	public Transform rootPageLeagueResultReward;

	public Transform rootPageLeagueResultRewardDetail;

	public Transform rootPageLeagueResultFriendBattle;

	public Transform rootPageLeagueResultTutorialBattle;

	public Transform rootPageLeagueResultFriendBattleFriendRequest;

	public Transform rootPageLeagueResultPlayerRankExp;

	private PageLeagueResultReward pageLeagueResultReward;

	private PageLeagueResultFriendRequestConfirm pageLeagueResultFriendRequestConfirm;

	private PageLeagueFriendBattleResult pageLeagueFriendBattleResult;

	private PageLeagueFriendBattleResultFriendRequest pageLeagueFrienBattleFriendRequest;

	private PageLeagueResultPlayerRankExp pageLeagueResultPlayerRankExp;

	/// <summary>
	/// Set on the first tap of the rank-exp next button so that repeated taps or back-key presses
	/// do nothing; the fade-out callbacks in Start and OnEnable reset it to false.
	/// </summary>
	private bool isPlayerRankExpNext;

	/// <summary>
	/// Inspector-only widget bundles; the nested pages read them through lrpm and keep all of their
	/// runtime state in their own fields.
	/// </summary>
	public DataLeagueFriendBattleResult dataFriendBattleLeagueResult;

	public DataLeagueFriendBattleResultFriendRequest dataFriendBattleLeagueResultFriendRequest;

	public DataPageLeagueResultPlayerRankExp dataPageLeagueResultPlayerRankExp;

	public DataPageLeagueResultReward dataPageLeagueResultReward;

	public DataPageLeagueResultRewardDetail dataPageLeagueResultRewardDetail;

	/// <summary>
	/// Chooses the breakdown shown by the detail page. OnClickDetailButton writes it before the
	/// transit and PageLeagueResultRewardDetail.Start reads it once; until a button sets it, it
	/// holds Rank, the enum's first value.
	/// </summary>
	public DetailMode detailMode { get; private set; }

	/// <summary>
	/// Unity runs a Start that returns IEnumerator as a coroutine. Polling
	/// SceneManager.isInitializeCommon each frame holds page construction until common setup has
	/// finished, and isStartDone then tells OnEnable that the pages exist.
	/// </summary>
	public IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		// Five pages are also stored in fields so the click handlers and other pages can reach
		// them; the detail and advice pages are only registered and are entered through their
		// transit modes.
		pages.AddPage(pageLeagueResultReward = new PageLeagueResultReward(this, rootPageLeagueResultReward));
		pages.AddPage(new PageLeagueResultRewardDetail(this, rootPageLeagueResultRewardDetail));
		// Built with no root: this page has no layout of its own and only opens common dialogs
		// from its Update.
		pages.AddPage(pageLeagueResultFriendRequestConfirm = new PageLeagueResultFriendRequestConfirm(this, null));
		pages.AddPage(pageLeagueFriendBattleResult = new PageLeagueFriendBattleResult(this, rootPageLeagueResultFriendBattle));
		pages.AddPage(pageLeagueFrienBattleFriendRequest = new PageLeagueFriendBattleResultFriendRequest(this, rootPageLeagueResultFriendBattleFriendRequest));
		pages.AddPage(new PageLeagueResultResultAdvice(this, null));
		pages.AddPage(pageLeagueResultPlayerRankExp = new PageLeagueResultPlayerRankExp(this, rootPageLeagueResultPlayerRankExp));
		isStartDone = true;
		// The first transit waits for the fade-out callback. The default mode, Reward or
		// FriendBattle by ed.isFriendBattle, goes through CheckStartTransitMode together with
		// ed.transitParam, and isReady is raised only after that transit has been requested.
		cm.SceneFadeOut(delegate
		{
			if (!ed.isFriendBattle)
			{
				TransitPage(CheckStartTransitMode(TransitMode.LeagueResult_Reward, ed.transitParam));
			}
			else
			{
				TransitPage(CheckStartTransitMode(TransitMode.LeagueResult_FriendBattle, ed.transitParam));
			}
			isReady = true;
			isPlayerRankExpNext = false;
		});
	}

	/// <summary>
	/// Unity calls OnEnable before Start, so on the first activation isStartDone is still false and
	/// only Start does the fade and routing; on each later re-enable this block repeats the same
	/// routing.
	/// </summary>
	private void OnEnable()
	{
		if (SceneManager.isInitializeCommon && isStartDone)
		{
			cm.SceneFadeOut(delegate
			{
				if (!ed.isFriendBattle)
				{
					TransitPage(CheckStartTransitMode(TransitMode.LeagueResult_Reward, ed.transitParam));
				}
				else
				{
					TransitPage(CheckStartTransitMode(TransitMode.LeagueResult_FriendBattle, ed.transitParam));
				}
				isReady = true;
				isPlayerRankExpNext = false;
			});
		}
		// The friend list is requested on every enable, and the friend-battle pages' coroutines
		// poll friendListData.friend_list until it is filled. A non-OK status opens the
		// network-conflict dialog, whose button reloads the boot scene at Boot_Top.
		nm.FriendList(delegate(CommonData res)
		{
			if ((StatusCode)res.status_code != StatusCode.OK)
			{
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, delegate(Action dialogYes)
				{
					dialogYes();
					SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
				});
			}
		});
	}

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneLeagueResult);
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Reached from the next button and, once PageLeagueResultPlayerRankExp finishes, from the back
	/// key. Both target modes are claimed by PageLeagueResultReward.isOnTransitMode, so either one
	/// shows the reward page.
	/// </summary>
	public void OnClickPlayerRankExpNextButton()
	{
		if (!isPlayerRankExpNext)
		{
			isPlayerRankExpNext = true;
			AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
			// Until the league tutorial battle is complete, the tutorial-battle mode is used
			// instead of the plain reward mode.
			if (!ed.isCompleteLeagueTutorialBattle)
			{
				sm.TransitTo(TransitMode.LeagueResult_TutorialBattle);
			}
			else
			{
				sm.TransitTo(TransitMode.LeagueResult_Reward);
			}
		}
	}

	/// <summary>
	/// Bound to the reward page's next button and, once its animation or the detail page ends, to
	/// the back key. It returns at once while the common confirm dialog is on or still tweening, so
	/// a tap cannot act behind a dialog.
	/// </summary>
	public void OnClickRewardNextButton()
	{
		if (cm.pageManager.pageConfirmDialogWindow.isOn || cm.pageManager.pageConfirmDialogWindow.isTweensOn())
		{
			return;
		}
		// A disconnected match skips the league flow and loads the home scene.
		if (!ed.leagueResultData.isDisconect)
		{
			// On a loss, when the tutorial manager exists, has a tpm and reports the result-advice
			// description as open, the advice window is shown first instead of leaving the scene.
			if (ed.leagueResultData.result == GameConfig.LeagueResultType.Lose && SingleObject<TutorialManager>.isInstance && (bool)SingleObject<TutorialManager>.instance.tpm && SingleObject<TutorialManager>.instance.tpm.IsOpenDescription(TransitMode.LeagueResult_ResultAdvice))
			{
				// The description must be safely closed before another one opens; until then the
				// tap is ignored, and nothing below this point runs.
				if (!SingleObject<TutorialManager>.instance.tpm.pageDescriptionDisplay.isSafeClosed)
				{
					return;
				}
				SingleObject<TutorialManager>.instance.tpm.ClearPreviousDescriptionNo();
				SingleObject<TutorialManager>.instance.tpm.OpenDescriptionWindow(new TransitParam(SceneList.SceneLeague, TransitMode.LeagueResult_ResultAdvice));
				// The back key is chained: the first press advances the description through
				// OnClickDescriptionEvent and rebinds the key to this method, so the next press
				// runs all the checks above again.
				sm.SetBackKeyCallback(delegate()
				{
					SingleObject<TutorialManager>.instance.tpm.OnClickDescriptionEvent();
					sm.SetBackKeyCallback(delegate()
					{
						OnClickRewardNextButton();
					});
				});
			}
			else
			{
				// Every remaining case, a win, a draw or a loss without the advice description,
				// continues through OnClickLeague.
				um.OnClickLeague();
			}
		}
		else
		{
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
		}
		// These two calls run on every path that gets past the dialog guard and the isSafeClosed
		// check, the advice branch included, so league external data is cleared even when the
		// scene stays up for the advice.
		AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
		ed.ClearLeagueExternalDataEveryTime();
	}

	/// <summary>
	/// buttonObject is compared by reference with the three detail buttons in
	/// DataPageLeagueResultReward. An object that matches none of them leaves detailMode unchanged,
	/// and the transit still happens, so the detail page shows the previous mode.
	/// </summary>
	public void OnClickDetailButton(GameObject buttonObject)
	{
		AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
		if (buttonObject == dataPageLeagueResultReward.rankDetailButton)
		{
			detailMode = DetailMode.Rank;
		}
		else if (buttonObject == dataPageLeagueResultReward.coinDetailButton)
		{
			detailMode = DetailMode.Coin;
		}
		else if (buttonObject == dataPageLeagueResultReward.titleDetailButton)
		{
			detailMode = DetailMode.Title;
		}
		sm.TransitTo(TransitMode.LeagueResult_RewardDetail);
	}

	/// <summary>
	/// Returns from the detail page to the reward page; PageLeagueResultRewardDetail.End then
	/// rebinds the back key to OnClickRewardNextButton.
	/// </summary>
	public void OnClickDetailClose()
	{
		AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
		sm.TransitTo(TransitMode.LeagueResult_Reward);
	}

	/// <summary>
	/// The back key callback is cleared before leaving.
	/// </summary>
	public void OnClickFriendBattleNextButton()
	{
		SceneManager.instance.ClearBackKeyCallback();
		AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
		uint sc = ed.getOpenLeagueCycleId;
		// Continuing into the league needs a nonzero open cycle ID and a match that did not
		// disconnect; any other case goes to the home scene.
		if (sc != 0 && !ed.leagueResultData.isDisconect)
		{
			um.OnClickLeague();
		}
		else
		{
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
		}
	}

	/// <summary>
	/// If the rematch window is still open, the multiplay connection is stopped and EndRematch gets
	/// ConfirmDialogType.None, so no dialog opens and the transit below is the only one made.
	/// </summary>
	public void OnClickFriendBattleFinishButton()
	{
		AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
		if (pageLeagueFriendBattleResult.isSelectingRematch)
		{
			SingleObject<MultiplayManager>.instance.ConnectStop();
			pageLeagueFriendBattleResult.EndRematch(CommonManager.ConfirmDialogType.None);
		}
		sm.TransitTo(TransitMode.LeagueResult_FriendBattleFriendRequest);
	}

	/// <summary>
	/// Only records the local acceptance and updates the widgets; the sync keys that carry it are
	/// sent from UpdateRematch on later frames.
	/// </summary>
	public void OnClickRematchButton()
	{
		AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume);
		pageLeagueFriendBattleResult.AcceptRematch();
	}

	/// <summary>
	/// Stores the item and the request-or-cancel choice on the confirm page and transits to it; the
	/// dialog itself opens from that page's next Update.
	/// </summary>
	public void OpenFriendRequestConfirmWindow(FriendListItem _friendListItem, bool _isOK)
	{
		pageLeagueResultFriendRequestConfirm.Open(_friendListItem, _isOK);
	}

	public void OnClickPlayerRankUpSkip()
	{
		pageLeagueResultPlayerRankExp.PlayerRankUpSkip();
	}

	public void OnSkipReward()
	{
		pageLeagueResultReward.skipEffects();
	}

	/// <summary>
	/// campaign is a per-mille rate where 1000 is the base, and the result is only the extra amount
	/// above sourceValue. Example: campaign 1500 and sourceValue 200 give (500 / 1000) × 200 = 100.
	/// A campaign of 0 means none and returns 0.
	/// </summary>
	public static int GetCampaignAffectedValue(uint sourceValue, uint campaign)
	{
		if (campaign == 0)
		{
			return 0;
		}
		// The float product is cast to int, which truncates toward zero.
		float f = (float)(campaign - 1000) / 1000f * (float)sourceValue;
		return (int)f;
	}

	/// <summary>
	/// bonusCorrection is per-mille as well: resultValue is the corrected total and
	/// resultSubDispValue the truncated extra. Example: correction 1200 and source 50 give 60 and
	/// 10. A correction of 0 leaves the source as is, with no extra.
	/// </summary>
	public static void GetBonusValue(float sourceValue, uint bonusCorrection, out float resultValue, out int resultSubDispValue)
	{
		if (bonusCorrection == 0)
		{
			resultValue = sourceValue;
			resultSubDispValue = 0;
		}
		else
		{
			resultValue = (float)bonusCorrection / 1000f * sourceValue;
			resultSubDispValue = (int)((float)(bonusCorrection - 1000) / 1000f * sourceValue);
		}
	}

	/// <summary>
	/// Formats a per-mille rate as a multiplier without trailing zeros. Example: 1500 gives "1" +
	/// "." + "500" trimmed to "1.5", 1005 gives "1.005", 2000 gives "2" with no point, and 0 gives
	/// "-".
	/// </summary>
	public static string GetCampaignValueString(ushort value)
	{
		if (value == 0)
		{
			return "-";
		}
		string text = (value / 1000).ToString();
		if (value % 1000 > 0)
		{
			// Padding to three digits before trimming keeps leading zeros, so 1050 becomes "1.05"
			// and not "1.5".
			text = text + "." + (value % 1000).ToString("000").TrimEnd('0');
		}
		return text;
	}

	/// <summary>
	/// Toggles the label's parent so the whole campaign badge hides for a zero rate; a nonzero rate
	/// fills language entry "campaign_30" with the multiplier from GetCampaignValueString.
	/// </summary>
	public static void SetCampaignLable(UILabel labelObject, ushort value)
	{
		if (value > 0)
		{
			labelObject.transform.parent.gameObject.SetActive(true);
			labelObject.text = string.Format(ExternalData.instance.GetLanguageData("campaign_30"), GetCampaignValueString(value));
		}
		else
		{
			labelObject.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Clears the back key callback so that none set by these pages stays registered after the
	/// manager is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		sm.ClearBackKeyCallback();
	}

	/// <summary>
	/// Widgets of the rematch button. SetDisableCollider is the greyed state set by Initialize
	/// before the countdown starts, SetReady(false) opens the button for a tap once StartTimeCount
	/// runs, and SetReady(true) locks it after AcceptRematch.
	/// </summary>
	[Serializable]
	public class RematchButton
	{
		public UISprite sprite;

		public BoxCollider cllider;

		public UITexture NotReadyRematch;

		public GameObject ReadyRematch;

		/// <summary>
		/// Greys both the sprite and the not-ready texture and turns off the collider, so the
		/// button ignores taps while showing the not-ready marker.
		/// </summary>
		public void SetDisableCollider()
		{
			NotReadyRematch.color = Color.gray;
			sprite.color = Color.gray;
			cllider.enabled = false;
			NotReadyRematch.gameObject.SetActive(true);
			ReadyRematch.SetActive(false);
		}

		/// <summary>
		/// Ready means the local player has already accepted: the sprite greys and the collider
		/// turns off so it cannot be pressed twice, and the ready marker replaces the not-ready
		/// one. Not ready resets the texture tint to white and re-enables input.
		/// </summary>
		public void SetReady(bool _ready)
		{
			sprite.color = (_ready ? Color.gray : Color.white);
			cllider.enabled = !_ready;
			if (!_ready)
			{
				NotReadyRematch.color = Color.white;
			}
			NotReadyRematch.gameObject.SetActive(!_ready);
			ReadyRematch.SetActive(_ready);
		}

		public void SetEnable(bool _enable)
		{
			sprite.gameObject.SetActive(_enable);
		}
	}

	/// <summary>
	/// Inspector widgets for the friend-battle result page: anchors and prefab for both team items,
	/// each player's ready markers, the countdown label, and the rematch and finish buttons.
	/// </summary>
	[Serializable]
	public class DataLeagueFriendBattleResult
	{
		public LeagueResultIssue resultIssue;

		public Transform friendListItemAnchor;

		public Transform myselfListItemAnchor;

		public GameObject ListItemPrefab;

		public GameObject opponentRematchParent;

		public GameObject opponentNotReadyRematch;

		public GameObject opponentReadyRematch;

		public GameObject remainCountParent;

		public UILabel remainCount;

		public UILabel waitingStart;

		public RematchButton rematchButton;

		public GameObject myselfRematchParent;

		public GameObject myselfNotReadyRematch;

		public GameObject myselfReadyRematch;

		public CommonButtonSetting finishButton;

		/// <summary>
		/// Enabled by StartMyMatching while the matching effect runs and disabled again by
		/// EndRematch if the effect was active.
		/// </summary>
		public UISprite maskBG;
	}

	/// <summary>
	/// Page shown after a friend battle. It displays both teams, then opens a timed rematch window
	/// in which UpdateRematch reads MultiplayManager states and sync keys each frame; both sides
	/// accepting leads to a practice-start request and a battle scene load, while a timeout,
	/// disconnect or departed opponent ends in a dialog and a transit to the friend-request page.
	/// </summary>
	[Serializable]
	public class PageLeagueFriendBattleResult : PageBase
	{
		private FriendListItem opponentLeagueRecordItem;

		private FriendListItem playerLeagueRecordItem;

		/// <summary>
		/// Countdown deadline in Environment.TickCount milliseconds. It stays null until
		/// StartTimeCount first runs and is cleared by EndRematch; UpdateRematch only handles the
		/// "Frr" key while it has a value.
		/// </summary>
		private int? endTick = null;

		private bool isInitialized;

		/// <summary>
		/// Set once the opponent's room entry is seen with the local sync key at "Rph"; after that,
		/// a room of one player counts as the opponent having left.
		/// </summary>
		private bool isDetectedOpponent;

		/// <summary>
		/// Set by AcceptRematch; each sync-key reply in UpdateRematch is sent only when it is true.
		/// </summary>
		private bool isAcceptedRematch;

		/// <summary>
		/// Set when the host or guest practice-start request returns a league-OK status; it ends
		/// the handshake branch and allows StartOtherMatching.
		/// </summary>
		private bool isConnectFinish;

		/// <summary>
		/// Set by StartOtherMatching so that the coroutine is started only once from UpdateRematch.
		/// </summary>
		private bool isOnOpponentEffect;

		/// <summary>
		/// Raised while handling "Frr"; from then on the countdown no longer ends the rematch and
		/// the per-frame opponent-left check is skipped.
		/// </summary>
		private bool isActiveMatchingEffect;

		/// <summary>
		/// Copied from ed at initialization; when set, the page shows the interrupt message, hides
		/// all ready markers and never opens the rematch connection.
		/// </summary>
		private bool isExistInterruptData;

		/// <summary>
		/// Raised by the matching-effect callback when the room still holds more than one player;
		/// StartOtherMatching waits on it.
		/// </summary>
		private bool isFinishMatchingEffect;

		private DataLeagueFriendBattleResult dataFriendBattleLeagueResult => lrpm.dataFriendBattleLeagueResult;

		private MultiplayManager mm => SingleObject<MultiplayManager>.instance;

		/// <summary>
		/// True while the rematch window is open, and UpdateRematch does nothing while it is false.
		/// updateCoroutine sets it after connecting, and EndRematch and StartOtherMatching clear
		/// it.
		/// </summary>
		public bool isSelectingRematch { get; private set; }

		public PageLeagueFriendBattleResult(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// Initialization runs only once, so re-entering this page keeps the team items and the
		/// flags from the first visit.
		/// </summary>
		public override void Start()
		{
			base.Start();
			if (!isInitialized)
			{
				Initialize();
			}
		}

		public override void Update()
		{
			base.Update();
			UpdateRematch();
		}

		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// Claims only the friend-battle mode; the friend-request page takes over once the player
		/// leaves it.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.LeagueResult_FriendBattle == transitMode;
		}

		/// <summary>
		/// Resets the match flags and lays out the initial widget state, creates each team item at
		/// most once (the opponent's only when another team exists), and starts updateCoroutine on
		/// the manager, which fills the items and opens the rematch window.
		/// </summary>
		private void Initialize()
		{
			isExistInterruptData = mpb.ed.isExistFriendBattleInterruptData;
			mm.isFailed = false;
			mpb.ed.isMatched = false;
			isSelectingRematch = false;
			isActiveMatchingEffect = false;
			dataFriendBattleLeagueResult.resultIssue.Initialize();
			// With interrupt data, the countdown label shows language entry "system_937" and the
			// finish button is active at once; otherwise it stays greyed until StartTimeCount
			// runs.
			if (isExistInterruptData)
			{
				dataFriendBattleLeagueResult.remainCount.text = mpb.ed.GetLanguageData("system_937");
				dataFriendBattleLeagueResult.finishButton.ChangeGrayOutMode(false);
			}
			else
			{
				dataFriendBattleLeagueResult.remainCount.text = string.Empty;
				dataFriendBattleLeagueResult.finishButton.ChangeGrayOutMode(true);
			}
			dataFriendBattleLeagueResult.rematchButton.SetDisableCollider();
			dataFriendBattleLeagueResult.finishButton.gameObject.SetActive(true);
			dataFriendBattleLeagueResult.opponentRematchParent.SetActive(true);
			dataFriendBattleLeagueResult.remainCountParent.SetActive(true);
			dataFriendBattleLeagueResult.waitingStart.enabled = false;
			dataFriendBattleLeagueResult.myselfReadyRematch.SetActive(false);
			dataFriendBattleLeagueResult.myselfNotReadyRematch.SetActive(false);
			dataFriendBattleLeagueResult.opponentReadyRematch.SetActive(false);
			dataFriendBattleLeagueResult.opponentNotReadyRematch.SetActive(false);
			mpb.ed.friendListType = ExternalData.FriendListType.LeagueFriendBattleResult;
			// The opponent item is created only when another league team exists, which
			// updateCoroutine checks with the same condition before waiting on it.
			if (opponentLeagueRecordItem == null && mpb.ed.isExistOtherLeagueTeam)
			{
				opponentLeagueRecordItem = ResourceManager.CreateObject<FriendListItem>(dataFriendBattleLeagueResult.ListItemPrefab, dataFriendBattleLeagueResult.friendListItemAnchor);
			}
			if (playerLeagueRecordItem == null)
			{
				playerLeagueRecordItem = ResourceManager.CreateObject<FriendListItem>(dataFriendBattleLeagueResult.ListItemPrefab, dataFriendBattleLeagueResult.myselfListItemAnchor);
			}
			// The coroutine runs on the manager through mpb.StartCoroutine, and the items it waits
			// for were created just above.
			mpb.StartCoroutine(updateCoroutine());
			isInitialized = true;
		}

		/// <summary>
		/// Per-frame rematch state machine, active only after initialization while
		/// isSelectingRematch holds. The countdown is checked first, then the local player's action
		/// state selects the step; every exit from the window goes through EndRematch or
		/// StartOtherMatching.
		/// </summary>
		private void UpdateRematch()
		{
			if (!isInitialized || !isSelectingRematch)
			{
				return;
			}
			// An expired deadline ends the rematch with the over-reception-time dialog, but only
			// before the matching effect has started.
			if (endTick.HasValue)
			{
				if (endTick.Value < Environment.TickCount && !isActiveMatchingEffect)
				{
					EndRematch(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOverReceptionTime);
					return;
				}
				// Shows whole seconds left, truncated: with 12,345 ms to go the label gets 12.
				dataFriendBattleLeagueResult.remainCount.text = string.Format(mpb.ed.GetLanguageData("system_913"), (endTick - Environment.TickCount) / 1000);
			}
			// Disconnect ends with the cannot-rematch dialog; InLobby starts the countdown and,
			// once the opponent had been seen, reports that they left; Entering waits; Entered and
			// Prepare run the handshake below.
			switch (mm.CurrentPlayerState)
			{
			case MultiplayPlayer.ActionStateCode.Disconnect:
				EndRematch(CommonManager.ConfirmDialogType.LeagueFriendBattleCannotRematch);
				break;
			// StartTimeCount is called on every frame in these states, but it sets the deadline
			// only on its first call.
			case MultiplayPlayer.ActionStateCode.InLobby:
				StartTimeCount();
				if (isDetectedOpponent)
				{
					EndRematch(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom);
				}
				break;
			// Still joining the room: nothing to do and no countdown yet.
			case MultiplayPlayer.ActionStateCode.Entering:
				break;
			// Entered and Prepare share one branch: the countdown is started and three checks are
			// tried in order, first launching the battle, then detecting a departed opponent, then
			// exchanging sync keys.
			case MultiplayPlayer.ActionStateCode.Entered:
			case MultiplayPlayer.ActionStateCode.Prepare:
				StartTimeCount();
				// Once IsMatchingMyTeamFinished reports true and the practice start has succeeded,
				// StartOtherMatching starts; isOnOpponentEffect blocks a second start, and the
				// coroutine clears isSelectingRematch so this method stops running.
				if (!isOnOpponentEffect && cm.IsMatchingMyTeamFinished() && isConnectFinish)
				{
					mpb.StartCoroutine(StartOtherMatching());
				}
				else if (mm.CurrentRoom.Players.Count <= 1 && isDetectedOpponent && !isActiveMatchingEffect)
				{
					EndRematch(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom);
				}
				else if (!isConnectFinish && !mpb.ed.isMatched)
				{
					// Only the room entry whose UserId equals the opponent's playerID as a string
					// is acted on; inside it, the switch reads the local player's sync key.
					foreach (MultiplayPlayer player in mm.CurrentRoom.Players.Values)
					{
						if (player.UserId != mpb.ed.otherLeagueTeam.playerID.ToString())
						{
							continue;
						}
						switch (mm.LocalPlayer.SyncKey)
						{
						// "Rph": each side notes the opponent. If the local player accepted, the
						// host sends "Rpr" and the guest sends "Rpg", and each then waits for the
						// other side's step below.
						case "Rph":
							isDetectedOpponent = true;
							if (mm.IsHost)
							{
								if (isAcceptedRematch)
								{
									SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpr");
								}
							}
							else if (isAcceptedRematch)
							{
								SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpg");
							}
							break;
						// Only the host reacts to "Rpg". It marks the opponent ready and, if its
						// own player accepted, moves on to "Frr" with the Prepare state.
						case "Rpg":
							if (mm.IsHost)
							{
								SetOpponentRematchReadyState(true);
								if (isAcceptedRematch)
								{
									SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Frr", MultiplayPlayer.ActionStateCode.Prepare);
								}
							}
							break;
						// Mirror of the "Rpg" case for the guest: "Rpr" marks the host ready, and
						// an accepted guest moves on to "Frr" with the Prepare state.
						case "Rpr":
							if (!mm.IsHost)
							{
								SetOpponentRematchReadyState(true);
								if (isAcceptedRematch)
								{
									SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Frr", MultiplayPlayer.ActionStateCode.Prepare);
								}
							}
							break;
						// "Frr" starts the match only while the countdown runs: the finish button
						// greys, the local matching UI opens, and the host or the guest
						// practice-start request is sent. Both callbacks set isConnectFinish and
						// cache opponent data on a league-OK status.
						case "Frr":
							if (endTick.HasValue)
							{
								dataFriendBattleLeagueResult.finishButton.ChangeGrayOutMode(true);
								StartMyMatching();
								// The host's request carries the selected cycle, the opponent's
								// playerID and the stored userInfo.hash; the guest's carries only
								// the cycle.
								if (mm.IsHost)
								{
									mpb.nm.RtPvP2PracticeStartHost(mpb.ed.selectedCycleId, mpb.ed.otherLeagueTeam.playerID, mpb.ed.userInfo.hash, delegate(CommonData res)
									{
										if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
										{
											isConnectFinish = true;
											mpb.ed.opponentPlayerData = mpb.ed.GetOpponentPlayerData();
										}
									}, delegate
									{
										mpb.ed.userInfo.hash = string.Empty;
										mpb.ed.userInfo.Save();
									});
								}
								else
								{
									mpb.nm.RtPvP2PracticeStartGuest(mpb.ed.selectedCycleId, delegate(CommonData res)
									{
										if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
										{
											isConnectFinish = true;
											mpb.ed.opponentPlayerData = mpb.ed.GetOpponentPlayerData();
										}
									});
								}
								// Raised as soon as the requests are sent, before any reply, so
								// the countdown can no longer end the rematch.
								isActiveMatchingEffect = true;
							}
							break;
						}
					}
				}
				break;
			}
		}

		/// <summary>
		/// Closes the rematch window: it hides the mask if the matching effect was active, stops
		/// the connection and clears the countdown. Callers pass the reason dialog from timeout,
		/// disconnect, opponent departure or a failed matching effect, or None from the finish
		/// button.
		/// </summary>
		public void EndRematch(CommonManager.ConfirmDialogType _dialogType)
		{
			// The mask was enabled by StartMyMatching in the same stage that raised
			// isActiveMatchingEffect.
			if (isActiveMatchingEffect)
			{
				dataFriendBattleLeagueResult.maskBG.enabled = false;
			}
			// Only the host saves userInfo here; the host's practice-start path is also the one
			// that uses and clears the hash.
			if (mm.IsHost)
			{
				mpb.ed.userInfo.Save();
			}
			mm.ConnectStop();
			isSelectingRematch = false;
			endTick = null;
			// With a reason, the transit to the friend-request page waits for the dialog's OK;
			// with None the caller transits itself.
			if (_dialogType != CommonManager.ConfirmDialogType.None)
			{
				cm.OpenConfirmDialog(_dialogType, delegate(Action closeDialogOK)
				{
					closeDialogOK.Invoke();
					mpb.sm.TransitTo(TransitMode.LeagueResult_FriendBattleFriendRequest);
				});
			}
		}

		/// <summary>
		/// Shows the mask and the league matching UI, and sets ed.isMatched, which ends the key
		/// exchange in UpdateRematch.
		/// </summary>
		private void StartMyMatching()
		{
			dataFriendBattleLeagueResult.maskBG.enabled = true;
			cm.OpenLeagueMatching();
			mpb.ed.isMatched = true;
		}

		/// <summary>
		/// Moves a matched rematch into battle. The window closes first so UpdateRematch stops,
		/// then the matching effect plays; after it, the host sends the start time and the guest
		/// waits for it before the multiplay update callback is cleared and the battle scene loads.
		/// </summary>
		private IEnumerator StartOtherMatching()
		{
			isSelectingRematch = false;
			isOnOpponentEffect = true;
			mm.StandbyToBattle();
			// The effect callback checks the room: if one player or fewer remain after the
			// opponent was seen, the rematch ends with the opponent-left dialog; otherwise
			// isFinishMatchingEffect lets the coroutine go on.
			cm.StartLeagueMatchingEffect(delegate
			{
				if (mm.CurrentRoom.Players.Count <= 1)
				{
					if (isDetectedOpponent && isActiveMatchingEffect)
					{
						EndRematch(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom);
					}
				}
				else
				{
					isFinishMatchingEffect = true;
				}
			});
			// The coroutine stays here, one frame at a time, until the effect callback raises
			// isFinishMatchingEffect.
			while (!isFinishMatchingEffect)
			{
				yield return null;
			}
			// The host sends the start time through SendTokkouStartTime, and the guest loads the
			// battle only after isReceiveTokkouStartTime reports it arrived.
			if (mm.IsHost)
			{
				mpb.um.SendTokkouStartTime();
			}
			else
			{
				while (!mpb.um.isReceiveTokkouStartTime)
				{
					yield return null;
				}
			}
			// The multiplay update callback is cleared just before the battle scene load.
			mm.SetUpdateCallback(null);
			mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
		}

		/// <summary>
		/// Shows the waiting label, marks the local player ready and locks the rematch button; the
		/// handshake acts on isAcceptedRematch on later frames.
		/// </summary>
		public void AcceptRematch()
		{
			dataFriendBattleLeagueResult.waitingStart.enabled = true;
			isAcceptedRematch = true;
			SetMyselfRematchReadyState(true);
			dataFriendBattleLeagueResult.rematchButton.SetReady(true);
		}

		/// <summary>
		/// Fills the team items once the friend list has arrived and then opens or skips the
		/// rematch window. The interrupt flag on ed is consumed at the end, so it affects only this
		/// visit.
		/// </summary>
		private IEnumerator updateCoroutine()
		{
			// friendListData is filled by the FriendList request sent from OnEnable.
			while (mpb.nm.friendListData == null || mpb.nm.friendListData.friend_list == null)
			{
				yield return null;
			}
			// The opponent's item is filled only when another league team exists; with interrupt
			// data its ready markers stay hidden.
			if (mpb.ed.isExistOtherLeagueTeam)
			{
				while (opponentLeagueRecordItem == null)
				{
					yield return null;
				}
				opponentLeagueRecordItem.gameObject.SetActive(true);
				SetTeamItem(opponentLeagueRecordItem, mpb.ed.otherLeagueTeam);
				// With interrupt data both players' ready markers are hidden; otherwise each
				// starts as not ready.
				if (isExistInterruptData)
				{
					dataFriendBattleLeagueResult.opponentReadyRematch.SetActive(false);
					dataFriendBattleLeagueResult.opponentNotReadyRematch.SetActive(false);
				}
				else
				{
					SetOpponentRematchReadyState(false);
				}
			}
			while (playerLeagueRecordItem == null)
			{
				yield return null;
			}
			playerLeagueRecordItem.gameObject.SetActive(true);
			SetTeamItem(playerLeagueRecordItem, mpb.ed.myLeagueTeam.ConvertLeagueTeamData(mpb.ed));
			if (isExistInterruptData)
			{
				dataFriendBattleLeagueResult.myselfReadyRematch.SetActive(false);
				dataFriendBattleLeagueResult.myselfNotReadyRematch.SetActive(false);
			}
			else
			{
				SetMyselfRematchReadyState(false);
			}
			// Interrupt data keeps the window closed. Otherwise ConnectMultiLeague gets "_FR0000"
			// and isSelectingRematch turns on UpdateRematch.
			if (isExistInterruptData)
			{
				isSelectingRematch = false;
			}
			else
			{
				mpb.um.ConnectMultiLeague("_FR0000");
				isSelectingRematch = true;
				yield return null;
			}
			// The flag is cleared on both paths.
			mpb.ed.isExistFriendBattleInterruptData = false;
		}

		private void SetMyselfRematchReadyState(bool _ready)
		{
			dataFriendBattleLeagueResult.myselfReadyRematch.SetActive(_ready);
			dataFriendBattleLeagueResult.myselfNotReadyRematch.SetActive(!_ready);
		}

		private void SetOpponentRematchReadyState(bool _ready)
		{
			dataFriendBattleLeagueResult.opponentReadyRematch.SetActive(_ready);
			dataFriendBattleLeagueResult.opponentNotReadyRematch.SetActive(!_ready);
		}

		/// <summary>
		/// Builds FriendData for a list item from a league team. teamCharacters needs at least one
		/// element, because element 0 is passed to the constructor.
		/// </summary>
		private void SetTeamItem(FriendListItem teamItem, ExternalData.LeagueTeam teamData)
		{
			FriendData friendData = new FriendData(teamData.playerName, teamData.teamCharacters[0]);
			friendData.player_rank = teamData.playerRank;
			friendData.rtpvp2_title_id = teamData.titleId;
			friendData.rtpvp2_frame_id = teamData.frameId;
			// Always six slots: missing or null characters leave their slot null. Example: a team
			// of four fills slots 0 to 3 and leaves 4 and 5 null.
			friendData.charas = new CharaData[6];
			for (int i = 0; i < 6; i++)
			{
				if (i < teamData.teamCharacters.Length && teamData.teamCharacters[i] != null)
				{
					friendData.charas[i] = teamData.teamCharacters[i];
				}
			}
			teamItem.SetFriendState(friendData);
		}

		/// <summary>
		/// Only the first call sets the deadline and opens the buttons, so the countdown is never
		/// extended by later frames in the lobby or the room.
		/// </summary>
		private void StartTimeCount()
		{
			if (!endTick.HasValue)
			{
				// Deadline = now + friendBattleRematchSelectSecond × 1000 ms. Example: 30 seconds
				// at TickCount 100,000 gives 130,000.
				endTick = Environment.TickCount + mpb.ed.playerParamInfo.friendBattleRematchSelectSecond * 1000;
				dataFriendBattleLeagueResult.remainCount.enabled = true;
				dataFriendBattleLeagueResult.rematchButton.SetReady(false);
				dataFriendBattleLeagueResult.finishButton.ChangeGrayOutMode(false);
			}
		}
	}

	/// <summary>
	/// Inspector widgets for the friend-request page shown after a friend battle.
	/// </summary>
	[Serializable]
	public class DataLeagueFriendBattleResultFriendRequest
	{
		public Transform friendListItemAnchor;

		public GameObject leagueRecordItemPrefab;

		public CommonButtonSetting nextButton;
	}

	/// <summary>
	/// Page reached after the friend-battle page: shows the opponent's record item so a friend
	/// request can be sent from it.
	/// </summary>
	[Serializable]
	public class PageLeagueFriendBattleResultFriendRequest : PageBase
	{
		private LeagueMatchingRecordItem opponentLeagueRecordItem;

		private InfiniteScrollLeagueMatchingRecordListItem listItem;

		private FriendListItem playerLeagueRecordItem;

		private bool isInitialized;

		private DataLeagueFriendBattleResultFriendRequest dataFriendBattleLeagueResultFriendRequest => lrpm.dataFriendBattleLeagueResultFriendRequest;

		private MultiplayManager mm => SingleObject<MultiplayManager>.instance;

		public PageLeagueFriendBattleResultFriendRequest(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			if (!isInitialized)
			{
				Initialize();
			}
		}

		public override void Update()
		{
			base.Update();
		}

		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// Also stays on during friend battles while the confirm page is open, so the record item
		/// remains behind the dialogs; PageLeagueResultReward takes that mode outside friend
		/// battles.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.LeagueResult_FriendBattleFriendRequest || (transitMode == TransitMode.LeagueResult_FriendRequestConfirm && mpb.ed.isFriendBattle);
		}

		/// <summary>
		/// Called once, from the first Start; the coroutine sets isInitialized when it is done.
		/// </summary>
		private void Initialize()
		{
			mpb.StartCoroutine(updateCoroutine());
		}

		/// <summary>
		/// Waits for the friend list, then builds the opponent's record item; the item's collider
		/// stays off until its data has been set.
		/// </summary>
		private IEnumerator updateCoroutine()
		{
			while (mpb.nm.friendListData == null || mpb.nm.friendListData.friend_list == null)
			{
				yield return null;
			}
			FriendData opponentData = new FriendData();
			// opponentData is filled only when this coroutine creates the item, including the
			// favorite flag looked up through GetFriendData with the opponent's playerID.
			if (opponentLeagueRecordItem == null && mpb.ed.isExistOtherLeagueTeam)
			{
				opponentData.SetParam(mpb.ed.otherLeagueTeam.playerID, mpb.ed.otherLeagueTeam.playerRank, mpb.ed.otherLeagueTeam.playerName, mpb.ed.otherLeagueTeam.frameId, mpb.ed.otherLeagueTeam.teamCharacters, mpb.ed.GetFriendData(mpb.ed.otherLeagueTeam.playerID).favorite_flag, mpb.ed.otherLeagueTeam.titleId);
				mpb.ed.friendListType = ExternalData.FriendListType.LeagueFriendBattleResultFriendRequest;
				listItem = ResourceManager.CreateObject<InfiniteScrollLeagueMatchingRecordListItem>(dataFriendBattleLeagueResultFriendRequest.leagueRecordItemPrefab, dataFriendBattleLeagueResultFriendRequest.friendListItemAnchor);
				listItem.record = new InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord(opponentData, (int)mpb.ed.leagueResultData.result);
				listItem.SetBoxCollider(false);
			}
			// With another team, the coroutine waits for the list item, then passes the opponent
			// and their title points to the inner record item.
			if (mpb.ed.isExistOtherLeagueTeam)
			{
				while (listItem == null)
				{
					yield return null;
				}
				opponentLeagueRecordItem = listItem.getLeagueMatchingRecordItem;
				opponentLeagueRecordItem.SetMatchingRecordItem(opponentData, mpb.ed.otherLeagueTeam.titlePoint);
				// Input on the item is enabled only after SetMatchingRecordItem.
				listItem.SetBoxCollider(true);
			}
			isInitialized = true;
		}
	}

	/// <summary>
	/// Confirm page without layout: Open stores an item and a choice, and the next Update opens a
	/// friend-request or cancel dialog and sends the matching network call.
	/// </summary>
	[Serializable]
	public class PageLeagueResultFriendRequestConfirm : PageBase
	{
		private bool isOK;

		private FriendListItem friendListItem;

		public PageLeagueResultFriendRequestConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// Acts only on the frame the page turns on, so each Open produces exactly one dialog.
		/// </summary>
		public override void Update()
		{
			base.Update();
			// isOnChanged and isOn together mark the first frame after the transit from Open.
			if (!isOnChanged || !isOn)
			{
				return;
			}
			// The item's friend data and request widget are read here and captured by the dialog
			// callbacks below.
			FriendData friendData = friendListItem.friendData;
			string closeMessage = string.Format(mpb.ed.GetLanguageData("system_458"), friendData.player_name);
			FriendListItem.ResultFriendRequest resultFriendRequest = friendListItem.resultFriendRequest;
			// isOK selects the request flow; false selects the cancel flow further down.
			if (isOK)
			{
				// The yes callback closes the dialog and sends a request for player_id; the no
				// callback only closes it and returns to the reward or friend-request page.
				cm.OpenCommonFriendDialog(friendData, mpb.ed.GetLanguageData("system_134"), closeMessage, mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), delegate(Action friendDialogClose)
				{
					friendDialogClose?.Invoke();
					mpb.ed.nm.Request(friendData.player_id, delegate(CommonData res)
					{
						// Each handled status closes through CloseConfirmDialog; an unhandled
						// status shows the network-conflict dialog and reloads the boot scene.
						switch ((StatusCode)res.status_code)
						{
						// Success greys the request button and sets
						// isFinishLeagueResultFriendRequest; the dialog receives the player's
						// name.
						case StatusCode.OK:
							resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
							mpb.um.isFinishLeagueResultFriendRequest = true;
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestApply, delegate(Action closeDialog)
							{
								CloseConfirmDialog(closeDialog);
							}, friendData.player_name);
							break;
						// Already-requested and already-friend also grey the button, since another
						// request cannot be sent.
						case StatusCode.AlreadyFriendRequest:
							resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlreadyRequest, delegate(Action closeDialog)
							{
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						case StatusCode.AlreadyFriend:
							resultFriendRequest.CbsResultFriendRequestButton.ChangeGrayOutMode(true);
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendAlready, delegate(Action closeDialog)
							{
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						// The full-list statuses leave the request button active and only report
						// the condition.
						case StatusCode.FullMyFriendList:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendList, delegate(Action closeDialog)
							{
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						case StatusCode.FullMyFriendRequestList:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullMyFriendRequestList, delegate(Action closeDialog)
							{
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						case StatusCode.FullPartnerFriendList:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendList, delegate(Action closeDialog)
							{
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						case StatusCode.FullPartnerFriendAcceptList:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FullPartnerFriendRequestList, delegate(Action closeDialog)
							{
								CloseConfirmDialog(closeDialog);
							}, string.Empty);
							break;
						// Any other status is treated as a network conflict and restarts from the
						// boot scene.
						default:
							cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, delegate(Action dialogYes)
							{
								dialogYes();
								SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
							});
							break;
						}
					});
				}, delegate(Action friendDialogClose)
				{
					friendDialogClose?.Invoke();
					if (!mpb.ed.isFriendBattle)
					{
						mpb.sm.TransitTo(TransitMode.LeagueResult_Reward);
					}
					else
					{
						mpb.sm.TransitTo(TransitMode.LeagueResult_FriendBattleFriendRequest);
					}
				});
				return;
			}
			// Cancel flow: the yes callback sends Cancel with a one-element player ID array, and
			// the no callback only closes the dialog.
			cm.OpenCommonFriendDialog(friendData, mpb.ed.GetLanguageData("ui_friend_0014"), mpb.ed.GetLanguageData("system_56"), mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), delegate(Action friendDialogClose)
			{
				List<ulong> list = new List<ulong>();
				list.Add(friendData.player_id);
				friendDialogClose?.Invoke();
				// The first argument of Cancel is 1, as the call stands.
				mpb.ed.nm.Cancel(1, list.ToArray(), delegate(CommonData res)
				{
					switch ((StatusCode)res.status_code)
					{
					// OK and AlreadyFriend each show their dialog and set friendListType to
					// Request, but no transit happens; other statuses reload the boot scene.
					case StatusCode.OK:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.FriendRequestCancel, delegate(Action closeDialog)
						{
							closeDialog();
							mpb.ed.friendListType = ExternalData.FriendListType.Request;
						});
						break;
					case StatusCode.AlreadyFriend:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Friend_Irreversible, delegate(Action closeDialog)
						{
							closeDialog();
							mpb.ed.friendListType = ExternalData.FriendListType.Request;
						});
						break;
					default:
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, delegate(Action dialogYes)
						{
							dialogYes();
							SceneManager.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						});
						break;
					}
				});
			}, delegate(Action friendDialogClose)
			{
				friendDialogClose?.Invoke();
			});
		}

		/// <summary>
		/// Shared close for the request outcomes: it closes the dialog, sets friendListType to
		/// Request and returns to the reward page or, after a friend battle, to the friend-request
		/// page.
		/// </summary>
		private void CloseConfirmDialog(Action closeDialog)
		{
			closeDialog();
			mpb.ed.friendListType = ExternalData.FriendListType.Request;
			if (!mpb.ed.isFriendBattle)
			{
				mpb.sm.TransitTo(TransitMode.LeagueResult_Reward);
			}
			else
			{
				mpb.sm.TransitTo(TransitMode.LeagueResult_FriendBattleFriendRequest);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.LeagueResult_FriendRequestConfirm == transitMode;
		}

		/// <summary>
		/// isOK and friendListItem must be set before the transit, because Update reads them on the
		/// frame the page turns on.
		/// </summary>
		public void Open(FriendListItem _friendListItem, bool _isOK)
		{
			isOK = _isOK;
			friendListItem = _friendListItem;
			mpb.sm.TransitTo(TransitMode.LeagueResult_FriendRequestConfirm);
		}
	}

	/// <summary>
	/// Inspector widgets for the player-rank experience page, including Before, After and Add label
	/// triples for rank, stamina and deck cost; skipColiider catches the skip tap during the
	/// animation.
	/// </summary>
	[Serializable]
	public class DataPageLeagueResultPlayerRankExp
	{
		public LeagueResultIssue resultIssue;

		public GameObject nextButton;

		public BoxCollider skipColiider;

		public UILabel BonusExpLabel;

		public UILabel GetExpLabel;

		public UILabel NowLevelRedLabel;

		public UILabel NowLevelNeedExperience;

		public UISlider ExpSlider;

		public GameObject ResultRankUp;

		public UILabel BeforeRankLabel;

		public UILabel BeforeStaminaLabel;

		public UILabel BeforeDeckCost;

		public UILabel AfterRankLabel;

		public UILabel AfterStaminaLabel;

		public UILabel AfterDeckCost;

		public UILabel AddRankLabel;

		public UILabel AddStaminaLabel;

		public UILabel AddDeckCost;

		public UILabel StaminaMaxLabel;

		public GameObject ResultRankUpParent;

		public GameObject ResultReward;
	}

	/// <summary>
	/// Animates the experience gained in the match over one or more rank-ups, then enables the next
	/// button. A skip tap collapses the fills and jumps straight to the final rank.
	/// </summary>
	[Serializable]
	public class PageLeagueResultPlayerRankExp : PageBase
	{
		private RtPvP2Data receiveResultData;

		private bool isInitialized;

		/// <summary>
		/// Set by PlayerRankUpSkip; the coroutine reads it on each frame of the bar fill.
		/// </summary>
		private bool skip;

		private DataPageLeagueResultPlayerRankExp dataLeagueResultPlayerRankExp => lrpm.dataPageLeagueResultPlayerRankExp;

		public PageLeagueResultPlayerRankExp(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// Initializes once: the result data, the hidden next button and rank-up panel, the enabled
		/// skip collider, then the coroutine.
		/// </summary>
		public override void Start()
		{
			base.Start();
			if (isInitialized)
			{
				return;
			}
			isInitialized = true;
			// After this loop, receiveResultData holds the last value enumerated from u_rtpvp.
			foreach (RtPvP2Data value in mpb.ed.u_rtpvp.Values)
			{
				receiveResultData = value;
			}
			FriendData opponentData = new FriendData();
			dataLeagueResultPlayerRankExp.nextButton.SetActive(false);
			dataLeagueResultPlayerRankExp.skipColiider.enabled = true;
			dataLeagueResultPlayerRankExp.ResultRankUpParent.SetActive(false);
			dataLeagueResultPlayerRankExp.ResultReward.SetActive(false);
			dataLeagueResultPlayerRankExp.resultIssue.Initialize();
			mpb.StartCoroutine(updateCoroutine(opponentData));
		}

		public override void End()
		{
			base.End();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.LeagueResult_PlayerRankExp == transitMode;
		}

		/// <summary>
		/// Drives the experience animation for the rank-up page from the start and end values in
		/// ed.leagueResultData.
		/// </summary>
		private IEnumerator updateCoroutine(FriendData opponentData)
		{
			// Polls every 0.2 s until the page has fully come in and its tweens have stopped.
			while (!isPageIn || isTweenActive())
			{
				yield return new WaitForSeconds(0.2f);
			}
			// Reuses the MixUXcontroller on the rank-up object or adds one, then starts it up
			// before use.
			MixUXcontroller mixUXcontroller = dataLeagueResultPlayerRankExp.ResultRankUp.GetComponent<MixUXcontroller>();
			if (mixUXcontroller == null) mixUXcontroller = dataLeagueResultPlayerRankExp.ResultRankUp.AddComponent<MixUXcontroller>();
			mixUXcontroller.StartUp();
			dataLeagueResultPlayerRankExp.ResultRankUp.SetActive(true);
			dataLeagueResultPlayerRankExp.ResultReward.SetActive(true);
			ExternalData.LeagueResultData leagueResultData = mpb.ed.leagueResultData;
			int rankNum = (int)leagueResultData.preRank;
			int nowRank = (int)leagueResultData.nowRank;
			int addExp = (int)leagueResultData.getExp;
			float oldExp = (float)leagueResultData.preTotalExp;
			float nowExp = oldExp + (float)addExp;
			// rankTableData is the table entry of the starting rank.
			RankTableData rankTableData = mpb.ed.GetRankTable(rankNum);
			// The entry looked up by the table's Count serves as the cap: at or above its rank,
			// the need label shows 0 and the bar stays full.
			RankTableData rankTable = mpb.ed.GetRankTable(mpb.ed.rankTable.Count);
			// Reciprocal of the current rank's span, guarded so a span of 0 gives 0 instead of a
			// division by zero.
			float expInv = ((0 >= rankTableData.exp) ? 0f : (1f / (float)rankTableData.exp));
			// Experience already earned inside the current rank, where totalExp - exp is the
			// cumulative total at the rank's start. Example: exp 100, totalExp 300 and oldExp 250
			// give 50 earned, 50 still needed and a bar at 0.5.
			int expStartLen = (int)oldExp - (int)(rankTableData.totalExp - rankTableData.exp);
			dataLeagueResultPlayerRankExp.AddRankLabel.text = (dataLeagueResultPlayerRankExp.AddDeckCost.text = (dataLeagueResultPlayerRankExp.AddStaminaLabel.text = string.Empty));
			dataLeagueResultPlayerRankExp.GetExpLabel.text = "0";
			dataLeagueResultPlayerRankExp.NowLevelRedLabel.text = rankTableData.rank.ToString();
			// At the cap, the need label is "0" and the bar is full.
			dataLeagueResultPlayerRankExp.NowLevelNeedExperience.text = ((rankTableData.rank >= rankTable.rank) ? "0" : (rankTableData.exp - expStartLen).ToString());
			dataLeagueResultPlayerRankExp.ExpSlider.value = ((rankTableData.rank >= rankTable.rank) ? 1f : ((float)expStartLen * expInv));
			// Before and After start equal; a rank-up later writes new After and Add values.
			dataLeagueResultPlayerRankExp.BeforeRankLabel.text = (dataLeagueResultPlayerRankExp.AfterRankLabel.text = rankTableData.rank.ToString());
			dataLeagueResultPlayerRankExp.BeforeStaminaLabel.text = (dataLeagueResultPlayerRankExp.AfterStaminaLabel.text = rankTableData.stamina.ToString());
			dataLeagueResultPlayerRankExp.BeforeStaminaLabel.text = (dataLeagueResultPlayerRankExp.AfterStaminaLabel.text = rankTableData.stamina.ToString());
			dataLeagueResultPlayerRankExp.BeforeDeckCost.text = (dataLeagueResultPlayerRankExp.AfterDeckCost.text = rankTableData.cost.ToString());
			dataLeagueResultPlayerRankExp.StaminaMaxLabel.enabled = false;
			bool isExpCampaign = false;
			GameConfig.RtPvP2CampaignType key = default(GameConfig.RtPvP2CampaignType);
			float value = 0f;
			// The first GetPlayerExpCampaign entry found shows the bonus label, with its value put
			// into that campaign type's UI text; without one the label's parent is hidden.
			foreach (KeyValuePair<GameConfig.RtPvP2CampaignType, float> rtPvP2Campaign in mpb.ed.GetRtPvP2Campaigns())
			{
				if (rtPvP2Campaign.Key == GameConfig.RtPvP2CampaignType.GetPlayerExpCampaign)
				{
					isExpCampaign = true;
					key = rtPvP2Campaign.Key;
					value = rtPvP2Campaign.Value;
					break;
				}
			}
			if (isExpCampaign)
			{
				dataLeagueResultPlayerRankExp.BonusExpLabel.transform.parent.gameObject.SetActive(true);
				dataLeagueResultPlayerRankExp.BonusExpLabel.text = string.Format(mpb.ed.GetLanguageData(GameConfig.rtpvpCampaignUIList[key].text), value);
			}
			else
			{
				dataLeagueResultPlayerRankExp.BonusExpLabel.transform.parent.gameObject.SetActive(false);
			}
			int resultExp = 0;
			// One pass per rank gained, stopping at the cap. Each pass fills the bar from s to s +
			// len, which is (expStartLen + exp - expStartLen) / exp = 1, so it ends full.
			while (rankNum < nowRank && rankTableData.rank < rankTable.rank)
			{
				// upExp is what the player still needed in this rank, the part of the gain spent
				// on this rank-up.
				int upExp = (int)rankTableData.exp - expStartLen;
				float s = (float)expStartLen * expInv;
				float len = (float)upExp * expInv;
				float time = 1f;
				// The fill takes about one second of frame time, with the gauge sound played on
				// every frame.
				while (0f < time)
				{
					AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, ExternalData.instance.getSEVolume);
					// A skip sets time to 0, so the loop writes the final frame once and exits.
					time = (skip ? 0f : Mathf.Max(0f, time - Time.deltaTime));
					float t = 1f - time;
					// tExp is the part of upExp shown so far; the labels show what is still needed
					// and the running total resultExp + tExp.
					int tExp = Mathf.FloorToInt(t * (float)upExp);
					dataLeagueResultPlayerRankExp.NowLevelNeedExperience.text = ((int)rankTableData.exp - tExp - expStartLen).ToString();
					dataLeagueResultPlayerRankExp.ExpSlider.value = s + t * len;
					dataLeagueResultPlayerRankExp.GetExpLabel.text = (resultExp + tExp).ToString();
					yield return null;
				}
				RankTableData preRank = rankTableData;
				// A skip jumps rankNum to nowRank - 1, so ++rankNum below lands on nowRank and the
				// loop ends after this pass, however many ranks were gained.
				if (skip)
				{
					rankNum = nowRank - 1;
					rankTableData = mpb.ed.GetRankTable(rankNum);
					// Example: addExp 500, nowExp 1200 and a totalExp of 1000 for rank nowRank - 1
					// give resultExp 500 - 200 = 300, the gain shown up to that threshold.
					resultExp = addExp - (int)(nowExp - (float)rankTableData.totalExp);
				}
				// The panel compares the rank being left, preRank, with nextRankData and shows the
				// rank, stamina and cost increases.
				RankTableData nextRankData = mpb.ed.GetRankTable(++rankNum);
				dataLeagueResultPlayerRankExp.ResultRankUpParent.SetActive(true);
				dataLeagueResultPlayerRankExp.NowLevelRedLabel.text = (dataLeagueResultPlayerRankExp.AfterRankLabel.text = nextRankData.rank.ToString());
				dataLeagueResultPlayerRankExp.AfterStaminaLabel.text = nextRankData.stamina.ToString();
				dataLeagueResultPlayerRankExp.AfterDeckCost.text = nextRankData.cost.ToString();
				dataLeagueResultPlayerRankExp.AddRankLabel.text = "+" + (nextRankData.rank - preRank.rank);
				dataLeagueResultPlayerRankExp.AddStaminaLabel.text = "+" + (nextRankData.stamina - preRank.stamina);
				dataLeagueResultPlayerRankExp.AddDeckCost.text = "+" + (nextRankData.cost - preRank.cost);
				dataLeagueResultPlayerRankExp.BeforeRankLabel.text = preRank.rank.ToString();
				dataLeagueResultPlayerRankExp.BeforeStaminaLabel.text = preRank.stamina.ToString();
				dataLeagueResultPlayerRankExp.BeforeDeckCost.text = preRank.cost.ToString();
				dataLeagueResultPlayerRankExp.StaminaMaxLabel.enabled = true;
				// The rank-up effect plays and the coroutine waits for its callback before the
				// next pass.
				bool efWait = true;
				AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_RANK_UP_AUDIO, ExternalData.instance.getSEVolume);
				mixUXcontroller.cachedGameObject.SetActive(true);
				mixUXcontroller.PlayRankUpUX(delegate
				{
					efWait = false;
				});
				while (efWait)
				{
					yield return null;
				}
				mixUXcontroller.cachedGameObject.SetActive(false);
				if (skip)
				{
					dataLeagueResultPlayerRankExp.NowLevelRedLabel.text = (dataLeagueResultPlayerRankExp.AfterRankLabel.text = nextRankData.rank.ToString());
					dataLeagueResultPlayerRankExp.AfterStaminaLabel.text = nextRankData.stamina.ToString();
					dataLeagueResultPlayerRankExp.AfterDeckCost.text = nextRankData.cost.ToString();
					dataLeagueResultPlayerRankExp.AddRankLabel.text = "+" + (nextRankData.rank - preRank.rank);
					dataLeagueResultPlayerRankExp.AddStaminaLabel.text = "+" + (nextRankData.stamina - preRank.stamina);
					dataLeagueResultPlayerRankExp.AddDeckCost.text = "+" + (nextRankData.cost - preRank.cost);
				}
				// Only unskipped passes add upExp, because a skip has already set resultExp from
				// the thresholds.
				if (!skip)
				{
					resultExp += upExp;
				}
				// The next pass starts at the bottom of the new rank: oldExp becomes the threshold
				// just passed, expStartLen is 0, and expInv uses the new rank's span.
				oldExp = rankTableData.totalExp;
				expInv = ((0 >= nextRankData.exp) ? 0f : (1f / (float)nextRankData.exp));
				expStartLen = 0;
				rankTableData = nextRankData;
			}
			yield return null;
			// Fills the remainder inside the final rank. Example: nowExp 1200 and oldExp 1000
			// animate 200 more; at the cap the bar stays full and the need label reads 0.
			if (nowExp != oldExp)
			{
				int upExp = (int)(nowExp - oldExp);
				float s = (float)expStartLen * expInv;
				float len = (float)upExp * expInv;
				float time = 1f;
				while (0f < time)
				{
					AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, ExternalData.instance.getSEVolume);
					time = (skip ? 0f : Mathf.Max(0f, time - Time.deltaTime));
					float t = 1f - time;
					int tExp = Mathf.FloorToInt(t * (float)upExp);
					dataLeagueResultPlayerRankExp.NowLevelNeedExperience.text = ((rankTableData.rank < rankTable.rank) ? ((int)rankTableData.exp - tExp - expStartLen).ToString() : "0");
					dataLeagueResultPlayerRankExp.ExpSlider.value = ((rankTableData.rank >= rankTable.rank) ? 1f : (s + t * len));
					dataLeagueResultPlayerRankExp.GetExpLabel.text = (resultExp + tExp).ToString();
					yield return null;
				}
			}
			yield return null;
			// Ends on exact values whatever happened above: the experience label shows the whole
			// addExp.
			rankNum = nowRank - 1;
			rankTableData = mpb.ed.GetRankTable(rankNum);
			resultExp = addExp - (int)(nowExp - (float)rankTableData.totalExp);
			dataLeagueResultPlayerRankExp.GetExpLabel.text = addExp.ToString();
			// A rank-up opens a stamina dialog and waits for its OK.
			if (leagueResultData.preRank < leagueResultData.nowRank)
			{
				bool wait = true;
				CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.BattleResultRankUpStaminaPvP;
				if (mpb.ed.getOpenPvPId > 0)
				{
					dialogType = CommonManager.ConfirmDialogType.BattleResultRankUpStaminaPvP;
				}
				else
				{
					dialogType = CommonManager.ConfirmDialogType.BattleResultRankUpStamina;
				}
				cm.OpenConfirmDialog(dialogType, delegate(Action closeDialogOK)
				{
					closeDialogOK();
					wait = false;
				});
				while (wait)
				{
					yield return null;
				}
			}
			// The next button appears only after any common confirm dialog has closed.
			while (cm.pageManager.pageConfirmDialogWindow.isOn)
			{
				yield return null;
			}
			// Ends the skip stage and binds the back key to the same handler as the next button.
			dataLeagueResultPlayerRankExp.nextButton.SetActive(true);
			dataLeagueResultPlayerRankExp.skipColiider.enabled = false;
			SceneManager.instance.SetBackKeyCallback(lrpm.OnClickPlayerRankExpNextButton);
		}

		/// <summary>
		/// Only sets a flag; the running coroutine reacts on its next frame.
		/// </summary>
		public void PlayerRankUpSkip()
		{
			skip = true;
		}
	}

	/// <summary>
	/// Page with no behavior beyond PageBase; it claims the result-advice mode so that mode has a
	/// page.
	/// </summary>
	[Serializable]
	public class PageLeagueResultResultAdvice : PageBase
	{
		public PageLeagueResultResultAdvice(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.LeagueResult_ResultAdvice == transitMode;
		}
	}

	/// <summary>
	/// Inspector widgets for the reward page: the rank, coin and title rows with their labels,
	/// slider and detail buttons, league plate anchors for normal and final seasons, the effect
	/// host and particle prefab, the tokkou icons, and the final-join panel.
	/// </summary>
	[Serializable]
	public class DataPageLeagueResultReward
	{
		public LeagueResultIssue resultIssue;

		public GameObject rankObject;

		public GameObject coinObject;

		public GameObject titleObject;

		public GameObject nextButton;

		public UILabel getRankPointLabel;

		public UILabel rankPointCampaignLabel;

		public UILabel rankOrderLabel;

		public UILabel rankPointLabel;

		public UILabel getCoinLabel;

		public UILabel coinCampaignLabel;

		public UILabel coinLabel;

		public UILabel getTitlePointLabel;

		public UILabel titlePointCampaignLabel;

		public UILabel titlePointLabel;

		public GameObject rankUpArrow;

		public UISlider titlePointSlider;

		public GameObject rankDetailButton;

		public GameObject coinDetailButton;

		public GameObject titleDetailButton;

		public UIWidget maskBg;

		public Transform leaguePlateAnchor;

		public Transform friendListItemAnchor;

		public GameObject uxEffextObject;

		public BoxCollider skipColiider;

		public GameObject leaguePlatePrefab;

		public GameObject leagueRecordItemPrefab;

		public ParticleSystem particlePrefab;

		public ResultTokkouIcon tokkouRankPoint;

		public ResultTokkouIcon tokkouLeagueCoin;

		public ResultTokkouIcon tokkouTitlePoint;

		public Transform finalLeaguePlateAnchor;

		public GameObject finalJoinInfo;

		public UISlider finalJoinTitleBar;

		public UILabel finalJoinTitlePoint;

		public UILabel finalJoinRemain;

		public UILabel boostBonus;
	}

	/// <summary>
	/// Reward page: Start computes the gains for the match outcome and lays out rows by season
	/// type. updateCoroutine then counts up ranking points, the ranking order, coins and title
	/// points in that order, playing league-promotion effects as title thresholds are crossed, and
	/// binds the next button at the end.
	/// </summary>
	[Serializable]
	public class PageLeagueResultReward : PageBase
	{
		private RtPvP2Data receiveResultData;

		private UIWidget[] plateWidget;

		private LeagueMatchingRecordItem leagueRecordItem;

		private ParticleSystem particle;

		private InfiniteScrollLeagueMatchingRecordListItem listItem;

		private bool isInitialized;

		/// <summary>
		/// Set by skipEffects, or forced by isReload. Each counting phase consumes it, so a tap
		/// skips only the phase running at that moment.
		/// </summary>
		private bool isSkip;

		/// <summary>
		/// Set when ed.resultOpponentFriendData already exists at Start; every phase then jumps to
		/// its final values with no particles or promotion effects.
		/// </summary>
		private bool isReload;

		/// <summary>
		/// Signed: negative on a loss.
		/// </summary>
		private int getRankPoint;

		private uint getCoinNumber;

		private uint getTitlePoint;

		/// <summary>
		/// Per-mille campaign rates shown through SetCampaignLable; 0 hides the badge.
		/// </summary>
		private ushort rankCampaignRate;

		private ushort coinCampaignRate;

		private ushort titleCampaignRate;

		/// <summary>
		/// Title-progress bookkeeping: the points needed for the current and next title, what is
		/// still missing, and the slider's fraction. The title phase rewrites them as each title is
		/// passed.
		/// </summary>
		private uint nextTitlePoint;

		private uint baseTitlePoint;

		private uint needTitlePoint;

		/// <summary>
		/// The slider fraction is numerator / denominator for the current title's span.
		/// </summary>
		private uint denominator;

		private uint numerator;

		/// <summary>
		/// Tokkou rates from GetTokkouValue, shown by SetResultTokkouIcon; titleTokkouRate is set
		/// to 1 for each of the three outcomes.
		/// </summary>
		private float cointokkouRate;

		private float titleTokkouRate;

		private float rankTokkouRate;

		private LeagueLeaguePlate currentLeaguePlate;

		private LeagueLeaguePlate preLeaguePlate;

		private LeagueLeaguePlate nextLeaguePlate;

		private int currentLeaguePlateIdx;

		private string pointFormat;

		/// <summary>
		/// 1 / the prelim title-point target; set only in Prelim seasons.
		/// </summary>
		private float finalTitleBarDivValue;

		private uint finalJoinTitlePoint;

		private RTPvPChampSeasonData.SeasonType seasonType;

		private uint cycleId;

		private uint seasonId;

		private DataPageLeagueResultReward dataLeagueResultReward => lrpm.dataPageLeagueResultReward;

		public PageLeagueResultReward(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// Runs once: derives gains, campaign rates and starting labels from ed, builds the season
		/// layout and opponent item, then starts the counting coroutine.
		/// </summary>
		public override void Start()
		{
			base.Start();
			if (isInitialized)
			{
				return;
			}
			isInitialized = true;
			// Existing opponent friend data marks a return to this page, so the animations are
			// skipped.
			if (mpb.ed.resultOpponentFriendData != null)
			{
				isReload = true;
			}
			// The first u_rtpvp entry supplies the final ranking, title ID and title points.
			KeyValuePair<string, RtPvP2Data> keyValuePair = mpb.ed.u_rtpvp.FirstOrDefault();
			receiveResultData = keyValuePair.Value;
			pointFormat = mpb.ed.GetLanguageData("system_664");
			seasonType = (RTPvPChampSeasonData.SeasonType)mpb.ed.userInfo.leagueSeasonType;
			cycleId = mpb.ed.opponentPlayerData.cycleId;
			seasonId = mpb.ed.opponentPlayerData.seasonId;
			dataLeagueResultReward.resultIssue.Initialize();
			uint rankPoint = 0u;
			// Per outcome: ranking points and coins go through GetTokkouValue with their
			// corrections, and title points are the final title_pt minus preTitlePoint.
			switch (mpb.ed.leagueResultData.result)
			{
			case GameConfig.LeagueResultType.Win:
				// The displayed rank gain uses the corrected total from the ranking point
				// correction.
				mpb.ed.GetTokkouValue(mpb.ed.leagueResultData.rankingPointCorrection, mpb.ed.win_result_info.ranking_pt.total_pt, out rankPoint, out rankTokkouRate);
				getRankPoint = (int)rankPoint;
				mpb.ed.GetTokkouValue(mpb.ed.leagueResultData.leagueCoinCorrection, mpb.ed.win_result_info.jewel_special.total_pt, out getCoinNumber, out cointokkouRate);
				titleTokkouRate = 1f;
				// Unsigned difference between the server's final title points and the starting
				// ones.
				getTitlePoint = receiveResultData.title_pt - mpb.ed.leagueResultData.preTitlePoint;
				rankCampaignRate = mpb.ed.win_result_info.ranking_pt.camp_b;
				coinCampaignRate = mpb.ed.win_result_info.jewel_special.camp_b;
				titleCampaignRate = mpb.ed.win_result_info.title_pt.camp_b;
				break;
			// A loss shows the raw ranking total negated, with no correction, and zero title
			// points; only the coin campaign rate can stay nonzero.
			case GameConfig.LeagueResultType.Lose:
				getRankPoint = (int)mpb.ed.lose_result_info.ranking_pt.total_pt * -1;
				mpb.ed.GetTokkouValue(mpb.ed.leagueResultData.leagueCoinCorrection, mpb.ed.lose_result_info.jewel_special.total_pt, out getCoinNumber, out cointokkouRate);
				getTitlePoint = 0u;
				titleTokkouRate = 1f;
				rankCampaignRate = 0;
				coinCampaignRate = mpb.ed.lose_result_info.jewel_special.camp_b;
				titleCampaignRate = 0;
				break;
			case GameConfig.LeagueResultType.Draw:
				mpb.ed.GetTokkouValue(mpb.ed.leagueResultData.rankingPointCorrection, mpb.ed.draw_result_info.ranking_pt.total_pt, out rankPoint, out rankTokkouRate);
				getRankPoint = (int)rankPoint;
				mpb.ed.GetTokkouValue(mpb.ed.leagueResultData.leagueCoinCorrection, mpb.ed.draw_result_info.jewel_special.total_pt, out getCoinNumber, out cointokkouRate);
				titleTokkouRate = 1f;
				getTitlePoint = receiveResultData.title_pt - mpb.ed.leagueResultData.preTitlePoint;
				rankCampaignRate = mpb.ed.draw_result_info.ranking_pt.camp_b;
				coinCampaignRate = mpb.ed.draw_result_info.jewel_special.camp_b;
				titleCampaignRate = mpb.ed.draw_result_info.title_pt.camp_b;
				break;
			}
			// Layout by season: Academy and Prelim hide the rank row and move the other rows up,
			// Exhibition keeps only coins, and Final hides the title row and uses the final plate
			// anchor.
			switch (seasonType)
			{
			case RTPvPChampSeasonData.SeasonType.Academy:
			case RTPvPChampSeasonData.SeasonType.Prelim:
				dataLeagueResultReward.rankObject.SetActive(false);
				ShiftObjectPosForSeasonType(dataLeagueResultReward.coinObject.transform);
				ShiftObjectPosForSeasonType(dataLeagueResultReward.titleObject.transform);
				currentLeaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(dataLeagueResultReward.leaguePlatePrefab, dataLeagueResultReward.leaguePlateAnchor);
				currentLeaguePlate.SetLeaguePlate(0u, mpb.ed.leagueResultData.preTitleId);
				SetLeagueUpInfo();
				// Prelim also shows the progress toward the final: the remaining text, the
				// title-point target and the bar scale.
				if (seasonType == RTPvPChampSeasonData.SeasonType.Prelim)
				{
					dataLeagueResultReward.finalJoinInfo.SetActive(true);
					dataLeagueResultReward.finalJoinRemain.text = mpb.ed.GetFinalJoinRemainString(cycleId);
					finalJoinTitlePoint = mpb.ed.GetPrelimTitlePt(cycleId);
					// Example: a target of 2000 gives 0.0005, so 500 points put the bar at 0.25.
					finalTitleBarDivValue = 1f / (float)finalJoinTitlePoint;
					UpdateFinalJoin(mpb.ed.leagueResultData.preTitlePoint);
				}
				// The boost label shows for a win or a draw when a character boost applies.
				if (mpb.ed.isCharaBoost && mpb.ed.leagueResultData.result != GameConfig.LeagueResultType.Lose)
				{
					dataLeagueResultReward.boostBonus.gameObject.SetActive(true);
					dataLeagueResultReward.boostBonus.text = mpb.ed.GetLanguageData("system_1146");
				}
				break;
			// Exhibition shows only the coin row, moved up by one row shift.
			case RTPvPChampSeasonData.SeasonType.Exhibition:
				dataLeagueResultReward.rankObject.SetActive(false);
				ShiftObjectPosForSeasonType(dataLeagueResultReward.coinObject.transform);
				dataLeagueResultReward.titleObject.SetActive(false);
				break;
			// Final keeps the rank row and hides the title row; its plate goes under
			// finalLeaguePlateAnchor.
			case RTPvPChampSeasonData.SeasonType.Final:
				dataLeagueResultReward.titleObject.SetActive(false);
				currentLeaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(dataLeagueResultReward.leaguePlatePrefab, dataLeagueResultReward.finalLeaguePlateAnchor);
				currentLeaguePlate.SetLeaguePlate(0u, mpb.ed.leagueResultData.preTitleId);
				break;
			}
			// The gained labels start at 0 because the counters run up from 0.
			dataLeagueResultReward.getRankPointLabel.text = string.Format(mpb.ed.GetLanguageData("system_664"), 0);
			dataLeagueResultReward.getCoinLabel.text = "0";
			dataLeagueResultReward.getTitlePointLabel.text = string.Format(mpb.ed.GetLanguageData("system_664"), 0);
			// Each campaign badge hides itself when its rate is 0.
			SetCampaignLable(dataLeagueResultReward.rankPointCampaignLabel, rankCampaignRate);
			SetCampaignLable(dataLeagueResultReward.coinCampaignLabel, coinCampaignRate);
			SetCampaignLable(dataLeagueResultReward.titlePointCampaignLabel, titleCampaignRate);
			ulong preRanking = mpb.ed.leagueResultData.preRanking;
			// A preRanking of 0 means unranked and shows "-".
			dataLeagueResultReward.rankOrderLabel.text = string.Format(mpb.ed.GetLanguageData("common_name_423"), (preRanking != 0) ? preRanking.ToString() : "-");
			dataLeagueResultReward.rankUpArrow.SetActive(false);
			// The starting totals are capped for display: ranking points at 99,999,999 and title
			// points at 9,999,999.
			dataLeagueResultReward.rankPointLabel.text = string.Format(mpb.ed.GetLanguageData("system_664"), Math.Min(mpb.ed.leagueResultData.preRankPoint, 99999999u).ToString());
			dataLeagueResultReward.coinLabel.text = mpb.ed.getPlayerConsumePointMaxCap(GameConfig.PresentItemType.Gem_Special).ToString();
			dataLeagueResultReward.titlePointLabel.text = string.Format(mpb.ed.GetLanguageData("system_664"), Math.Min(mpb.ed.leagueResultData.preTitlePoint, 9999999u).ToString());
			// Example: base 1000, next 1500 and preTitlePoint 1200 give need 300, denominator 500,
			// numerator 200 and a slider at 0.4. With need 0 the numerator equals the denominator,
			// so the bar is full.
			baseTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(mpb.ed.leagueResultData.preTitleId);
			nextTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(mpb.ed.leagueResultData.preTitleId + 1);
			needTitlePoint = ((nextTitlePoint <= 0) ? 0 : (nextTitlePoint - mpb.ed.leagueResultData.preTitlePoint));
			denominator = nextTitlePoint - baseTitlePoint;
			numerator = ((needTitlePoint != 0) ? (denominator - needTitlePoint) : denominator);
			float titleRate = ((denominator == 0) ? 0f : ((float)numerator / (float)denominator));
			dataLeagueResultReward.titlePointSlider.value = Mathf.Clamp01(titleRate);
			// A loss has no title gain, so its detail button is hidden.
			if (mpb.ed.leagueResultData.result == GameConfig.LeagueResultType.Lose)
			{
				dataLeagueResultReward.titleDetailButton.SetActive(false);
			}
			FriendData opponentData = new FriendData();
			// The opponent's record is built only while no record item exists and another team is
			// present; updateCoroutine fills the item from the same opponentData.
			if (leagueRecordItem == null && mpb.ed.isExistOtherLeagueTeam)
			{
				opponentData.SetParam(mpb.ed.otherLeagueTeam.playerID, mpb.ed.otherLeagueTeam.playerRank, mpb.ed.otherLeagueTeam.playerName, mpb.ed.otherLeagueTeam.frameId, mpb.ed.otherLeagueTeam.teamCharacters, mpb.ed.GetFriendData(mpb.ed.otherLeagueTeam.playerID).favorite_flag, mpb.ed.otherLeagueTeam.titleId);
				mpb.ed.friendListType = ExternalData.FriendListType.LeagueResultRequest;
				listItem = ResourceManager.CreateObject<InfiniteScrollLeagueMatchingRecordListItem>(dataLeagueResultReward.leagueRecordItemPrefab, dataLeagueResultReward.friendListItemAnchor);
				listItem.record = new InfiniteScrollLeagueMatchingRecordListItem.LeagueMatchingRecord(opponentData, (int)mpb.ed.leagueResultData.result);
			}
			// Shows or hides each tokkou icon from the rates computed above.
			SetResultTokkouIcon();
			dataLeagueResultReward.nextButton.SetActive(false);
			dataLeagueResultReward.skipColiider.enabled = true;
			// One particle instance, created stopped and moved to each label it bursts on; End
			// destroys it.
			particle = UnityEngine.Object.Instantiate(dataLeagueResultReward.particlePrefab.gameObject).GetComponent<ParticleSystem>();
			particle.Stop();
			mpb.StartCoroutine(updateCoroutine(opponentData));
		}

		/// <summary>
		/// Builds the two plates used by the promotion effect on the normal anchor. UIWidgets are
		/// added to them for alpha control, and their parts are layered just above maskBg. Example:
		/// a mask depth of 10 puts the sprite at 11, the league label at 12 and the title label at
		/// 13.
		/// </summary>
		private void SetLeagueUpInfo()
		{
			// Depths start one above the mask so the plates draw over it while the effect runs.
			int depth = dataLeagueResultReward.maskBg.depth + 1;
			plateWidget = new UIWidget[2];
			if (plateWidget[0] == null)
			{
				preLeaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(dataLeagueResultReward.leaguePlatePrefab, dataLeagueResultReward.leaguePlateAnchor);
				// The added UIWidget gives the whole plate an alpha; both plates start at 0 and
				// are made visible by the title phase only during a promotion.
				plateWidget[0] = (UIWidget)preLeaguePlate.gameObject.AddComponent(typeof(UIWidget));
				preLeaguePlate.SetLeaguePlate(1u);
			}
			if (plateWidget[1] == null)
			{
				nextLeaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(dataLeagueResultReward.leaguePlatePrefab, dataLeagueResultReward.leaguePlateAnchor);
				plateWidget[1] = (UIWidget)nextLeaguePlate.gameObject.AddComponent(typeof(UIWidget));
				nextLeaguePlate.SetLeaguePlate(1u);
			}
			preLeaguePlate.leaguePlateSprite.depth = depth;
			preLeaguePlate.leagueLabel.depth = depth + 1;
			preLeaguePlate.titleLabel.depth = depth + 2;
			plateWidget[0].alpha = 0f;
			nextLeaguePlate.leaguePlateSprite.depth = depth;
			nextLeaguePlate.leagueLabel.depth = depth + 1;
			nextLeaguePlate.titleLabel.depth = depth + 2;
			plateWidget[1].alpha = 0f;
		}

		/// <summary>
		/// Destroys the particle instance made in Start before base cleanup.
		/// </summary>
		public override void End()
		{
			if ((bool)particle)
			{
				UnityEngine.Object.Destroy(particle.gameObject);
				particle = null;
			}
			base.End();
		}

		/// <summary>
		/// Stays on under the detail, advice and tutorial-battle modes, and under the confirm mode
		/// outside friend battles, so the reward layout remains behind those pages.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.LeagueResult_Reward || transitMode == TransitMode.LeagueResult_RewardDetail || transitMode == TransitMode.LeagueResult_ResultAdvice || (transitMode == TransitMode.LeagueResult_FriendRequestConfirm && !mpb.ed.isFriendBattle) || TransitMode.LeagueResult_TutorialBattle == transitMode;
		}

		/// <summary>
		/// Counting sequence for the reward page; each phase runs one step per frame unless
		/// skipped.
		/// </summary>
		private IEnumerator updateCoroutine(FriendData opponentData)
		{
			// Waits for the opponent list item from Start and fills its record item with the
			// opponent and their title points.
			if (mpb.ed.isExistOtherLeagueTeam)
			{
				while (listItem == null)
				{
					yield return null;
				}
				leagueRecordItem = listItem.getLeagueMatchingRecordItem;
				leagueRecordItem.SetMatchingRecordItem(opponentData, mpb.ed.otherLeagueTeam.titlePoint);
			}
			bool isWaiting = false;
			MixUXcontroller uxEffect = null;
			// Only Academy and Prelim get the effect controller; of the four handled seasons,
			// Final and Exhibition hide the title row, so the title phase that plays the effect
			// runs only with a controller.
			if (seasonType == RTPvPChampSeasonData.SeasonType.Academy || seasonType == RTPvPChampSeasonData.SeasonType.Prelim)
			{
				uxEffect = dataLeagueResultReward.uxEffextObject.GetComponent<MixUXcontroller>();
				if (uxEffect == null) uxEffect = dataLeagueResultReward.uxEffextObject.AddComponent<MixUXcontroller>();
				uxEffect.cachedGameObject.SetActive(false);
				uxEffect.StartUp();
			}
			// Polls every 0.2 s until the page has come in and its tweens have stopped.
			while (!isPageIn || isTweenActive())
			{
				yield return new WaitForSeconds(0.2f);
			}
			// Runs only when the rank row is visible, which of the four handled seasons is only
			// Final.
			if (dataLeagueResultReward.rankObject.activeSelf)
			{
				// On reload each phase starts skipped.
				if (isReload)
				{
					isSkip = true;
				}
				bool isRankEffectRun = true;
				int nowValue = 0;
				int totalValue = (int)mpb.ed.leagueResultData.preRankPoint;
				// countUpLabel advances the gained label from 0 toward getRankPoint and the total
				// label from preRankPoint, one step per frame, until it reports done.
				while (isRankEffectRun)
				{
					if (!isSkip)
					{
						isRankEffectRun = !countUpLabel(0, ref nowValue, getRankPoint, ref totalValue, pointFormat, dataLeagueResultReward.getRankPointLabel, dataLeagueResultReward.rankPointLabel, !isReload);
						yield return null;
						continue;
					}
					// A skip writes the final gained and total values and clears isSkip, so the
					// next phase animates again.
					dataLeagueResultReward.getRankPointLabel.text = string.Format(pointFormat, getRankPoint);
					dataLeagueResultReward.rankPointLabel.text = string.Format(pointFormat, mpb.ed.leagueResultData.preRankPoint + getRankPoint);
					isRankEffectRun = false;
					isSkip = false;
					break;
				}
				// Shows the new ranking order after a 0.1 s pause.
				yield return new WaitForSeconds(0.1f);
				if (isReload)
				{
					isSkip = true;
				}
				isRankEffectRun = true;
				ulong preRank = mpb.ed.leagueResultData.preRanking;
				ulong nowRank = receiveResultData.ranking;
				bool isRankUp = false;
				// A rank-up needs a new nonzero ranking that is smaller than the previous one or
				// follows an unranked 0. Example: 120 to 85 counts, 0 to 300 counts, and a new 0
				// shows "-" with no arrow.
				if (nowRank != 0 && (nowRank < preRank || preRank == 0))
				{
					isRankUp = true;
				}
				dataLeagueResultReward.rankOrderLabel.text = string.Format(mpb.ed.GetLanguageData("common_name_423"), (nowRank != 0) ? nowRank.ToString() : "-");
				dataLeagueResultReward.rankUpArrow.SetActive(isRankUp);
				// The particle bursts on the rank label only for a real rank-up on a first visit.
				if (isRankUp && !isReload)
				{
					particle.transform.localPosition = dataLeagueResultReward.rankOrderLabel.transform.position;
					particle.Simulate(0f);
					particle.Play();
					yield return new WaitForSeconds(0.2f);
				}
				else
				{
					yield return null;
				}
			}
			if (isReload)
			{
				isSkip = true;
			}
			// Coin phase, counted from 0 toward getCoinNumber with the total starting at
			// preLeagueCoin; a skip writes the final values.
			bool isEffectRun = true;
			int coinNowValue = 0;
			int coinTotalValue = (int)mpb.ed.leagueResultData.preLeagueCoin;
			while (isEffectRun)
			{
				if (!isSkip)
				{
					isEffectRun = !countUpLabel(0, ref coinNowValue, (int)getCoinNumber, ref coinTotalValue, string.Empty, dataLeagueResultReward.getCoinLabel, dataLeagueResultReward.coinLabel, !isReload);
					yield return null;
					continue;
				}
				dataLeagueResultReward.getCoinLabel.text = getCoinNumber.ToString();
				dataLeagueResultReward.coinLabel.text = (mpb.ed.leagueResultData.preLeagueCoin + getCoinNumber).ToString();
				isEffectRun = false;
				isSkip = false;
				break;
			}
			while (isWaiting)
			{
				yield return null;
			}
			dataLeagueResultReward.uxEffextObject.transform.localPosition = Vector3.zero;
			// Title phase, only when the title row is visible. Title points are counted up in
			// steps that end at each title threshold; at each crossing the next title is looked
			// up, a promotion effect plays, and the step targets are extended into the new title
			// until the final title_pt is reached.
			if (dataLeagueResultReward.titleObject.activeSelf)
			{
				uint currentTitleId = mpb.ed.leagueResultData.preTitleId;
				int currentGetTitlePt = 0;
				int currentGetTitlePointFrom = 0;
				int currentTitlePt = (int)Math.Min(mpb.ed.leagueResultData.preTitlePoint, 99999999u);
				isEffectRun = true;
				float sliderValue = 0f;
				UILabel currentTitlePtLabel = dataLeagueResultReward.titlePointLabel;
				// The first step transfers either the whole gain or only the points up to the next
				// threshold. Example: pre 1200, threshold 1500 and final 1700 give 300; a final of
				// 1400 gives all 200.
				uint titlePointToTrans = ((receiveResultData.title_pt < nextTitlePoint) ? getTitlePoint : (nextTitlePoint - mpb.ed.leagueResultData.preTitlePoint));
				int nextTitlePointFrom = (int)needTitlePoint;
				// These count the missing points down toward the threshold, in step with the
				// gained counter.
				int nextTitlePointNow = nextTitlePointFrom;
				int nextTitlePointTo = nextTitlePointFrom - (int)titlePointToTrans;
				int totalNextTitlePt = 0;
				bool isTitleMax = false;
				// The league of the starting title; a change of league at a crossing selects the
				// two-plate promotion.
				RTPvPChampLeagueListData preLeagueData = mpb.ed.GetLeagueLeagueDataFromTitleId(mpb.ed.leagueResultData.preTitleId);
				while (isEffectRun)
				{
					// Reload forces the skip on every pass, including after a promotion.
					if (isReload)
					{
						isSkip = true;
					}
					// Holds the counting while a promotion effect is playing; its callback clears
					// isWaiting.
					while (isWaiting)
					{
						yield return null;
					}
					// Done once the total label has reached the server's final title_pt.
					if (currentTitlePt >= receiveResultData.title_pt)
					{
						isEffectRun = false;
						break;
					}
					// countUpLabel advances the gained counter from the current step's start
					// toward titlePointToTrans and the running total toward the final points.
					if (!isSkip)
					{
						isEffectRun = !countUpLabel(currentGetTitlePointFrom, ref currentGetTitlePt, (int)titlePointToTrans, ref currentTitlePt, pointFormat, dataLeagueResultReward.getTitlePointLabel, currentTitlePtLabel, !isReload);
					}
					else
					{
						// A skip leaves the loop with both promotion plates hidden; the block
						// after the loop writes the final values.
						isEffectRun = false;
						isSkip = false;
						plateWidget[0].alpha = 0f;
						plateWidget[1].alpha = 0f;
						break;
					}
					// The missing-points counter uses null labels and no particles, so it only
					// tracks progress for the slider and the threshold check.
					if (nextTitlePointNow > 0)
					{
						countUpLabel(nextTitlePointFrom, ref nextTitlePointNow, nextTitlePointTo, ref totalNextTitlePt, pointFormat, null, null, false);
					}
					// Reaching 0 missing means a title threshold was crossed.
					if (nextTitlePointNow <= 0)
					{
						RTPvPChampLeagueListData leagueLeagueDataFromTitleId = mpb.ed.GetLeagueLeagueDataFromTitleId(currentTitleId + 1);
						if (leagueLeagueDataFromTitleId != null)
						{
							currentTitleId++;
							// A new league plays the two-plate promotion, from the old title's
							// plate to the new one, and updates currentLeaguePlate in the
							// callback; on reload both plates stay hidden.
							if (preLeagueData.leagueId != leagueLeagueDataFromTitleId.leagueId)
							{
								// Plates and effect are skipped on reload, but preLeagueData still
								// advances.
								if (!isReload)
								{
									preLeaguePlate.SetLeaguePlate(0u, currentTitleId - 1);
									nextLeaguePlate.SetLeaguePlate(0u, currentTitleId);
									plateWidget[0].alpha = 1f;
									plateWidget[1].alpha = 0f;
									isWaiting = true;
									uxEffect.cachedGameObject.SetActive(true);
									uxEffect.PlayLeaguePromotionSuccessUX(plateWidget[0], plateWidget[1], dataLeagueResultReward.maskBg, delegate
									{
										isWaiting = false;
										plateWidget[0].alpha = 0f;
										plateWidget[1].alpha = 0f;
										currentLeaguePlate.SetLeaguePlate(currentTitleId);
									});
								}
								else
								{
									plateWidget[0].alpha = 0f;
									plateWidget[1].alpha = 0f;
								}
								preLeagueData = mpb.ed.GetLeagueLeagueDataFromTitleId(currentTitleId);
							}
							else
							{
								isWaiting = true;
								uxEffect.cachedGameObject.SetActive(true);
								uxEffect.PlayLeaguePromotionSuccessUX(plateWidget[0], null, dataLeagueResultReward.maskBg, delegate
								{
									isWaiting = false;
								});
								currentLeaguePlate.SetLeaguePlate(currentTitleId);
							}
							// Recomputes the span for the new title; denominator becomes that
							// span.
							baseTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(currentTitleId);
							nextTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(currentTitleId + 1);
							needTitlePoint = ((nextTitlePoint <= 0) ? 0 : (nextTitlePoint - baseTitlePoint));
							denominator = needTitlePoint;
							isEffectRun = true;
							// Extends the gained target into the new title, capped at its span.
							// Example: after transferring 300 to a 1500 threshold, with the next
							// threshold 2100 and final 1700, the target becomes 300 + 200 = 500
							// and missing counts from 600 to 400.
							currentGetTitlePointFrom = (int)titlePointToTrans;
							titlePointToTrans = (uint)(currentGetTitlePointFrom + ((receiveResultData.title_pt < nextTitlePoint) ? (receiveResultData.title_pt - baseTitlePoint) : needTitlePoint));
							nextTitlePointFrom = (int)needTitlePoint;
							nextTitlePointNow = nextTitlePointFrom;
							uint toNextTitlePoint = ((receiveResultData.title_pt < nextTitlePoint) ? (receiveResultData.title_pt - baseTitlePoint) : needTitlePoint);
							nextTitlePointTo = nextTitlePointFrom - (int)toNextTitlePoint;
						}
						else
						{
							isTitleMax = true;
							isEffectRun = true;
							nextTitlePointFrom = 0;
							nextTitlePointNow = 0;
							denominator = 1u;
							nextTitlePointTo = 0;
							isEffectRun = false;
							isSkip = false;
							break;
						}
						// On a crossing frame the bar is shown full.
						dataLeagueResultReward.titlePointSlider.value = 1f;
					}
					else
					{
						// Example: denominator 500 with 300 missing gives 0.4; a zero span shows a
						// full bar.
						sliderValue = ((denominator == 0) ? 1f : ((float)((long)denominator - nextTitlePointNow) / (float)denominator));
						// With no points before and none after, the bar is forced empty.
						if (currentTitlePt == 0 && receiveResultData.title_pt == 0)
						{
							sliderValue = 0f;
						}
						dataLeagueResultReward.titlePointSlider.value = Mathf.Clamp01(sliderValue);
					}
					UpdateFinalJoin((uint)currentTitlePt);
					if (isEffectRun)
					{
						yield return null;
					}
				}
				// Ends on exact values: at title max only the labels are set; otherwise plate,
				// labels and bar are rebuilt from the server's final title_id and title_pt.
				if (!isEffectRun)
				{
					if (isTitleMax)
					{
						dataLeagueResultReward.getTitlePointLabel.text = string.Format(pointFormat, (int)getTitlePoint);
						dataLeagueResultReward.titlePointLabel.text = string.Format(pointFormat, receiveResultData.title_pt);
					}
					else
					{
						// Same span arithmetic as Start, but for the final title, so the bar
						// matches where the player ends.
						baseTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(receiveResultData.title_id);
						nextTitlePoint = mpb.ed.GetLeagueNecessaryTitlePoint(receiveResultData.title_id + 1);
						nextTitlePointNow = ((nextTitlePoint <= 0) ? 0 : ((int)(nextTitlePoint - receiveResultData.title_pt)));
						dataLeagueResultReward.getTitlePointLabel.text = string.Format(pointFormat, (int)getTitlePoint);
						dataLeagueResultReward.titlePointLabel.text = string.Format(pointFormat, receiveResultData.title_pt);
						currentLeaguePlate.SetLeaguePlate(receiveResultData.title_id);
						denominator = nextTitlePoint - baseTitlePoint;
						sliderValue = ((denominator == 0) ? 0f : ((float)((long)denominator - nextTitlePointNow) / (float)denominator));
						if (currentTitlePt == 0 && receiveResultData.title_pt == 0)
						{
							sliderValue = 0f;
						}
						dataLeagueResultReward.titlePointSlider.value = Mathf.Clamp01(sliderValue);
					}
					// The final-join labels are also written in seasons that never activate
					// finalJoinInfo; only Prelim shows them.
					UpdateFinalJoin(receiveResultData.title_pt);
				}
				yield return null;
			}
			// After all phases, the back key and the next button lead to OnClickRewardNextButton,
			// and the skip collider turns off.
			SceneManager.instance.SetBackKeyCallback(lrpm.OnClickRewardNextButton);
			dataLeagueResultReward.nextButton.SetActive(true);
			dataLeagueResultReward.skipColiider.enabled = false;
		}

		/// <summary>
		/// One frame of counting: BattleResultPageManager.countUpRewardLabel advances now toward to
		/// and total along with it, and returns true once finished.
		/// </summary>
		private bool countUpLabel(int from, ref int now, int to, ref int total, string format, UILabel nowLabel, UILabel totalLabel, bool isParticle = true)
		{
			// The callback puts the shared particle on nowLabel and plays it when isParticle is
			// true; callers pass false for the unlabeled counter and on reload.
			bool isFinished = BattleResultPageManager.countUpRewardLabel(isFixedDuration: false, from, ref now, to, ref total, format, nowLabel, totalLabel, autoToString: true, delegate
			{
				if (isParticle)
				{
					particle.transform.localPosition = nowLabel.transform.position;
					particle.Simulate(0f);
					particle.Play();
				}
			});
			// The gauge sound plays on every unfinished frame.
			if (!isFinished)
			{
				AudioManager.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, ExternalData.instance.getSEVolume);
			}
			return isFinished;
		}

		/// <summary>
		/// Only sets the flag; the running phase writes its final values on its next frame.
		/// </summary>
		public void skipEffects()
		{
			isSkip = true;
		}

		/// <summary>
		/// Moves a row up by 265 local units; Start calls it for the rows below a hidden rank row.
		/// </summary>
		private static void ShiftObjectPosForSeasonType(Transform trans)
		{
			Vector3 localPosition = trans.localPosition;
			localPosition.y += 265f;
			trans.localPosition = localPosition;
		}

		/// <summary>
		/// Each of the three icons is shown with its rate when IsValidTokkouValue accepts that
		/// rate, and hidden otherwise.
		/// </summary>
		private void SetResultTokkouIcon()
		{
			if (mpb.ed.IsValidTokkouValue(rankTokkouRate))
			{
				dataLeagueResultReward.tokkouRankPoint.gameObject.SetActive(true);
				dataLeagueResultReward.tokkouRankPoint.SetTokkouValue(rankTokkouRate);
			}
			else
			{
				dataLeagueResultReward.tokkouRankPoint.gameObject.SetActive(false);
			}
			if (mpb.ed.IsValidTokkouValue(cointokkouRate))
			{
				dataLeagueResultReward.tokkouLeagueCoin.gameObject.SetActive(true);
				dataLeagueResultReward.tokkouLeagueCoin.SetTokkouValue(cointokkouRate);
			}
			else
			{
				dataLeagueResultReward.tokkouLeagueCoin.gameObject.SetActive(false);
			}
			if (mpb.ed.IsValidTokkouValue(titleTokkouRate))
			{
				dataLeagueResultReward.tokkouTitlePoint.gameObject.SetActive(true);
				dataLeagueResultReward.tokkouTitlePoint.SetTokkouValue(titleTokkouRate);
			}
			else
			{
				dataLeagueResultReward.tokkouTitlePoint.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Shows the points still missing toward the prelim target, floored at 0, and scales the
		/// bar. Example: target 2000 at 500 points shows 1500 and a bar at 0.25.
		/// </summary>
		public void UpdateFinalJoin(uint currentTitlePt)
		{
			dataLeagueResultReward.finalJoinTitlePoint.text = string.Format(pointFormat, (finalJoinTitlePoint > currentTitlePt) ? (finalJoinTitlePoint - currentTitlePt) : 0u);
			dataLeagueResultReward.finalJoinTitleBar.value = finalTitleBarDivValue * (float)currentTitlePt;
		}
	}

	/// <summary>
	/// Inspector widgets for the breakdown page: heading and total labels, one anchor per mode,
	/// large and small row prefabs, the tokkou icon and the boost label.
	/// </summary>
	[Serializable]
	public class DataPageLeagueResultRewardDetail
	{
		public UILabel pageTitle;

		public UILabel totalTitle;

		public UILabel totalValue;

		public UILabel campaignLabel;

		public UILabel noticeLabel;

		public Transform rankAnchor;

		public Transform coinAnchor;

		public Transform titleAnchor;

		public GameObject itemPrefab;

		public GameObject itemSmallPrefab;

		public ResultTokkouIcon tokkouIcon;

		public UILabel boostBonus;
	}

	/// <summary>
	/// One breakdown row. A null entry in the row list is a spacer that setDetailItem turns into a
	/// gap.
	/// </summary>
	private class DetailData
	{
		public string title;

		public int value;

		public string valueFormat;

		/// <summary>
		/// isNegate flips the sign, which the loss rows use to show ranking points as negative;
		/// valueFormat may be null for plain numbers.
		/// </summary>
		public DetailData(string _title, int _value, string _format = null, bool isNegate = false)
		{
			title = _title;
			value = ((!isNegate) ? _value : (-_value));
			valueFormat = _format;
		}

		public DetailData(string _title, uint _value, string _format = null, bool isNegate = false)
		{
			title = _title;
			value = (int)((!isNegate) ? ((int)_value) : (-_value));
			valueFormat = _format;
		}
	}

	/// <summary>
	/// Breakdown page for one reward type chosen by lrpm.detailMode. Each setter shows its anchor,
	/// writes the total and campaign badge, builds the rows once per anchor, and sets the tokkou
	/// icon.
	/// </summary>
	[Serializable]
	public class PageLeagueResultRewardDetail : PageBase
	{
		private DataPageLeagueResultRewardDetail dataLeagueResultRewardDetail => lrpm.dataPageLeagueResultRewardDetail;

		public PageLeagueResultRewardDetail(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// The system collider is on while this page is shown and off again in End.
		/// </summary>
		public override void Start()
		{
			base.Start();
			// Turns on the shared system collider before the page fills itself in.
			cm.pageManager.dataPageCommon.SystemColliderEnable(true);
			dataLeagueResultRewardDetail.pageTitle.text = mpb.ed.GetLanguageData(titleLngId[lrpm.detailMode]);
			dataLeagueResultRewardDetail.totalTitle.text = mpb.ed.GetLanguageData(totalLngId[lrpm.detailMode]);
			switch (lrpm.detailMode)
			{
			case DetailMode.Rank:
				SetRankPointInfo();
				break;
			case DetailMode.Coin:
				SetCoinInfo();
				break;
			case DetailMode.Title:
				SetTitlePointInfo();
				break;
			}
			// The back key is cleared here and rebound by End.
			mpb.sm.ClearBackKeyCallback();
		}

		/// <summary>
		/// Rebinds the back key to OnClickRewardNextButton, matching the reward page under it.
		/// </summary>
		public override void End()
		{
			base.End();
			cm.pageManager.dataPageCommon.SystemColliderEnable(false);
			SceneManager.instance.SetBackKeyCallback(lrpm.OnClickRewardNextButton);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.LeagueResult_RewardDetail == transitMode;
		}

		/// <summary>
		/// Ranking-point breakdown: picks the outcome's data, then shows a negated raw total in
		/// blue for a loss, or the tokkou-corrected total for a win or a draw.
		/// </summary>
		private void SetRankPointInfo()
		{
			dataLeagueResultRewardDetail.rankAnchor.gameObject.SetActive(true);
			dataLeagueResultRewardDetail.coinAnchor.gameObject.SetActive(false);
			dataLeagueResultRewardDetail.titleAnchor.gameObject.SetActive(false);
			string issueText = getIssueText(mpb.ed.leagueResultData.result);
			// Lose and Draw build a fresh RankPtWinData with the copied fields; fields left unset
			// keep their defaults, so their rows show as blank.
			RankPtWinData rankPtWinData = null;
			switch (mpb.ed.leagueResultData.result)
			{
			case GameConfig.LeagueResultType.Win:
				rankPtWinData = mpb.ed.win_result_info.ranking_pt;
				break;
			case GameConfig.LeagueResultType.Lose:
				rankPtWinData = new RankPtWinData();
				rankPtWinData.base_pt = mpb.ed.lose_result_info.ranking_pt.base_pt;
				rankPtWinData.camp_b = 0;
				rankPtWinData.total_pt = mpb.ed.lose_result_info.ranking_pt.total_pt;
				break;
			case GameConfig.LeagueResultType.Draw:
				rankPtWinData = new RankPtWinData();
				rankPtWinData.base_pt = mpb.ed.draw_result_info.ranking_pt.base_pt;
				rankPtWinData.camp_b = mpb.ed.draw_result_info.ranking_pt.camp_b;
				rankPtWinData.luck_b = mpb.ed.draw_result_info.ranking_pt.luck_b;
				rankPtWinData.cattack_b = mpb.ed.draw_result_info.ranking_pt.cattack_b;
				rankPtWinData.total_pt = mpb.ed.draw_result_info.ranking_pt.total_pt;
				break;
			}
			dataLeagueResultRewardDetail.totalValue.applyGradient = true;
			dataLeagueResultRewardDetail.totalValue.color = Color.white;
			string languageData = mpb.ed.GetLanguageData("system_664");
			uint result = 0u;
			float rate = 0f;
			bool isNegate = false;
			// A loss uses the raw total with rate 1 and no correction.
			if (mpb.ed.leagueResultData.result == GameConfig.LeagueResultType.Lose)
			{
				isNegate = true;
				dataLeagueResultRewardDetail.totalValue.applyGradient = false;
				dataLeagueResultRewardDetail.totalValue.color = new Color(0.2509804f, 0.69803923f, 0.9647059f);
				result = rankPtWinData.total_pt;
				rate = 1f;
			}
			else
			{
				dataLeagueResultRewardDetail.totalValue.applyGradient = true;
				dataLeagueResultRewardDetail.totalValue.color = Color.white;
				mpb.ed.GetTokkouValue(mpb.ed.leagueResultData.rankingPointCorrection, rankPtWinData.total_pt, out result, out rate);
			}
			dataLeagueResultRewardDetail.totalValue.text = string.Format(languageData, result);
			SetCampaignLable(dataLeagueResultRewardDetail.campaignLabel, rankPtWinData.camp_b);
			// Rows are built only while the anchor has no children, so later visits reuse the
			// first rows.
			if (dataLeagueResultRewardDetail.rankAnchor.childCount == 0)
			{
				List<DetailData> list = new List<DetailData>();
				string text = null;
				// Slots 1 and 2 use Mul with the turn and cattack rates while the others use Set;
				// after Distribute, the rows read single slots and the sums read several.
				DistributeFraction<int> distributeFraction = new DistributeFraction<int>();
				distributeFraction.Set(0, rankPtWinData.base_pt);
				distributeFraction.Mul(1, rankPtWinData.turn_b);
				distributeFraction.Mul(2, rankPtWinData.cattack_b);
				distributeFraction.Set(3, rankPtWinData.wins_b);
				distributeFraction.Set(4, (float)rankPtWinData.luck_b);
				distributeFraction.Distribute();
				// The yellow subtotal is slots 0 to 2; the final row is the sum of every slot.
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_704"), distributeFraction.Sum(0, 1, 2), "[ffff00]" + languageData, isNegate));
				list.Add(new DetailData(issueText, distributeFraction[0], languageData, isNegate));
				text = string.Format(mpb.ed.GetLanguageData("common_name_705"), GetCampaignValueString((ushort)rankPtWinData.turn_b));
				list.Add(new DetailData(text, distributeFraction[1], languageData));
				text = string.Format(mpb.ed.GetLanguageData("common_name_706"), GetCampaignValueString((ushort)rankPtWinData.cattack_b));
				list.Add(new DetailData(text, distributeFraction[2], languageData));
				// Null entries add a gap and make the next row large.
				list.Add(null);
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_709"), distributeFraction[3], languageData));
				list.Add(null);
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_710"), distributeFraction[4], languageData));
				list.Add(null);
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_698"), distributeFraction.Sum(), "[ffff00]" + languageData, isNegate));
				setDetailItem(list, dataLeagueResultRewardDetail.rankAnchor);
			}
			if (mpb.ed.IsValidTokkouValue(rate))
			{
				dataLeagueResultRewardDetail.tokkouIcon.gameObject.SetActive(true);
				dataLeagueResultRewardDetail.tokkouIcon.SetTokkouIcon(ResultTokkouIcon.TokkouType.Point, rate);
			}
			else
			{
				dataLeagueResultRewardDetail.tokkouIcon.gameObject.SetActive(false);
			}
			dataLeagueResultRewardDetail.boostBonus.gameObject.SetActive(false);
		}

		/// <summary>
		/// Coin breakdown: the header total is corrected through GetTokkouValue, while the rows add
		/// base, wins, opponent and league bonuses directly.
		/// </summary>
		private void SetCoinInfo()
		{
			dataLeagueResultRewardDetail.rankAnchor.gameObject.SetActive(false);
			dataLeagueResultRewardDetail.coinAnchor.gameObject.SetActive(true);
			dataLeagueResultRewardDetail.titleAnchor.gameObject.SetActive(false);
			string issueText = getIssueText(mpb.ed.leagueResultData.result);
			JewelSpecialWinData jewelSpecialWinData = null;
			switch (mpb.ed.leagueResultData.result)
			{
			case GameConfig.LeagueResultType.Win:
				jewelSpecialWinData = mpb.ed.win_result_info.jewel_special;
				break;
			case GameConfig.LeagueResultType.Lose:
				jewelSpecialWinData = new JewelSpecialWinData();
				jewelSpecialWinData.base_pt = mpb.ed.lose_result_info.jewel_special.base_pt;
				jewelSpecialWinData.camp_b = mpb.ed.lose_result_info.jewel_special.camp_b;
				jewelSpecialWinData.total_pt = mpb.ed.lose_result_info.jewel_special.total_pt;
				break;
			case GameConfig.LeagueResultType.Draw:
				jewelSpecialWinData = new JewelSpecialWinData();
				jewelSpecialWinData.base_pt = mpb.ed.draw_result_info.jewel_special.base_pt;
				jewelSpecialWinData.camp_b = mpb.ed.draw_result_info.jewel_special.camp_b;
				jewelSpecialWinData.total_pt = mpb.ed.draw_result_info.jewel_special.total_pt;
				break;
			}
			uint result = 0u;
			float rate = 0f;
			// The rate from the correction decides the tokkou icon below.
			mpb.ed.GetTokkouValue(mpb.ed.leagueResultData.leagueCoinCorrection, jewelSpecialWinData.total_pt, out result, out rate);
			dataLeagueResultRewardDetail.totalValue.applyGradient = true;
			dataLeagueResultRewardDetail.totalValue.color = Color.white;
			dataLeagueResultRewardDetail.totalValue.text = result.ToString();
			SetCampaignLable(dataLeagueResultRewardDetail.campaignLabel, jewelSpecialWinData.camp_b);
			// Built once per anchor; on a loss or draw only base_pt is copied, so the bonus rows
			// are 0 and show blank.
			if (dataLeagueResultRewardDetail.coinAnchor.childCount == 0)
			{
				List<DetailData> list = new List<DetailData>();
				uint total = 0u;
				total += jewelSpecialWinData.base_pt;
				list.Add(new DetailData(issueText, jewelSpecialWinData.base_pt));
				list.Add(null);
				total += jewelSpecialWinData.wins_b;
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_709"), jewelSpecialWinData.wins_b));
				list.Add(null);
				total += jewelSpecialWinData.opponent_b;
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_716"), jewelSpecialWinData.opponent_b));
				list.Add(null);
				total += jewelSpecialWinData.league_b;
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_707"), jewelSpecialWinData.league_b));
				list.Add(null);
				// The sum row uses a plain yellow "{0}" format with no points unit.
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_766"), total, "[ffff00]{0}"));
				setDetailItem(list, dataLeagueResultRewardDetail.coinAnchor);
			}
			if (mpb.ed.IsValidTokkouValue(rate))
			{
				dataLeagueResultRewardDetail.tokkouIcon.gameObject.SetActive(true);
				dataLeagueResultRewardDetail.tokkouIcon.SetTokkouIcon(ResultTokkouIcon.TokkouType.Reward, rate);
			}
			else
			{
				dataLeagueResultRewardDetail.tokkouIcon.gameObject.SetActive(false);
			}
			dataLeagueResultRewardDetail.boostBonus.gameObject.SetActive(false);
		}

		/// <summary>
		/// Title-point breakdown: the header total comes from the server's final title points minus
		/// the starting ones, not from the breakdown.
		/// </summary>
		private void SetTitlePointInfo()
		{
			dataLeagueResultRewardDetail.rankAnchor.gameObject.SetActive(false);
			dataLeagueResultRewardDetail.coinAnchor.gameObject.SetActive(false);
			dataLeagueResultRewardDetail.titleAnchor.gameObject.SetActive(true);
			string issueText = getIssueText(mpb.ed.leagueResultData.result);
			// A loss uses an all-zero title record.
			TitlePtWinData titlePtWinData = null;
			switch (mpb.ed.leagueResultData.result)
			{
			case GameConfig.LeagueResultType.Win:
				titlePtWinData = mpb.ed.win_result_info.title_pt;
				break;
			case GameConfig.LeagueResultType.Lose:
				titlePtWinData = new TitlePtWinData();
				titlePtWinData.base_pt = 0u;
				titlePtWinData.league_b = 0u;
				titlePtWinData.total_pt = 0u;
				break;
			case GameConfig.LeagueResultType.Draw:
				titlePtWinData = new TitlePtWinData();
				titlePtWinData.base_pt = mpb.ed.draw_result_info.title_pt.base_pt;
				titlePtWinData.league_b = mpb.ed.draw_result_info.title_pt.league_b;
				titlePtWinData.cattack_b = mpb.ed.draw_result_info.title_pt.cattack_b;
				titlePtWinData.opponent_b = mpb.ed.draw_result_info.title_pt.opponent_b;
				titlePtWinData.camp_b = mpb.ed.draw_result_info.title_pt.camp_b;
				titlePtWinData.luck_b = mpb.ed.draw_result_info.title_pt.luck_b;
				titlePtWinData.total_pt = mpb.ed.draw_result_info.title_pt.total_pt;
				break;
			}
			uint result = 0u;
			float rate = 0f;
			// The first u_rtpvp entry gives the final title points, as in the reward page's Start.
			KeyValuePair<string, RtPvP2Data> keyValuePair = mpb.ed.u_rtpvp.FirstOrDefault();
			RtPvP2Data value = keyValuePair.Value;
			rate = 1f;
			// Example: 1700 final after 1200 gives a header of 500, with rate 1.
			result = value.title_pt - mpb.ed.leagueResultData.preTitlePoint;
			if (mpb.ed.isCharaBoost)
			{
				dataLeagueResultRewardDetail.boostBonus.gameObject.SetActive(true);
				dataLeagueResultRewardDetail.boostBonus.text = mpb.ed.GetLanguageData("system_1146");
			}
			string languageData = mpb.ed.GetLanguageData("system_664");
			dataLeagueResultRewardDetail.totalValue.text = string.Format(languageData, result);
			SetCampaignLable(dataLeagueResultRewardDetail.campaignLabel, titlePtWinData.camp_b);
			// Built once per anchor.
			if (dataLeagueResultRewardDetail.titleAnchor.childCount == 0)
			{
				List<DetailData> list = new List<DetailData>();
				string format = null;
				// Base and league bonus share slot 0; cattack and turn rates use Mul in slots 1
				// and 2, and the rest use Set.
				DistributeFraction<int> distributeFraction = new DistributeFraction<int>();
				distributeFraction.Set(0, titlePtWinData.base_pt + titlePtWinData.league_b);
				distributeFraction.Mul(1, titlePtWinData.cattack_b);
				distributeFraction.Mul(2, titlePtWinData.turn_b);
				distributeFraction.Set(3, titlePtWinData.wins_b);
				distributeFraction.Set(4, titlePtWinData.opponent_b);
				distributeFraction.Set(5, titlePtWinData.luck_b);
				distributeFraction.Distribute();
				// The yellow subtotal is slots 0 and 1; base and league rows then show the raw
				// values.
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_704"), distributeFraction.Sum(0, 1), "[ffff00]" + languageData));
				list.Add(new DetailData(issueText, titlePtWinData.base_pt, languageData));
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_707"), titlePtWinData.league_b, languageData));
				format = string.Format(mpb.ed.GetLanguageData("common_name_706"), GetCampaignValueString((ushort)titlePtWinData.cattack_b));
				list.Add(new DetailData(format, distributeFraction[1], languageData));
				list.Add(null);
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_705", GetCampaignValueString((ushort)titlePtWinData.turn_b)), distributeFraction[2], languageData));
				list.Add(null);
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_709"), distributeFraction[3], languageData));
				list.Add(null);
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_716"), distributeFraction[4], languageData));
				list.Add(null);
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_710"), distributeFraction[5], languageData));
				list.Add(null);
				list.Add(new DetailData(mpb.ed.GetLanguageData("common_name_701"), (uint)distributeFraction.Sum(), "[ffff00]" + languageData));
				setDetailItem(list, dataLeagueResultRewardDetail.titleAnchor);
			}
			if (mpb.ed.IsValidTokkouValue(rate))
			{
				dataLeagueResultRewardDetail.tokkouIcon.gameObject.SetActive(true);
				dataLeagueResultRewardDetail.tokkouIcon.SetTokkouIcon(ResultTokkouIcon.TokkouType.Point, rate);
			}
			else
			{
				dataLeagueResultRewardDetail.tokkouIcon.gameObject.SetActive(false);
			}
		}

		private string getIssueText(GameConfig.LeagueResultType issueType)
		{
			return mpb.ed.GetLanguageData(issueHeadTexts[issueType]);
		}

		/// <summary>
		/// Lays out rows top-down from the anchor. The first row after the start or after a spacer
		/// uses the large prefab and a 40-unit step, later rows the small prefab and a 30-unit
		/// step, and a null adds 20 units.
		/// </summary>
		private void setDetailItem(List<DetailData> detailData, Transform parent)
		{
			// Example: rows A, B, C, null, D land at 0, -40 and -70, then D after the gap at -120.
			bool isLarge = true;
			Vector3 position = Vector3.zero;
			foreach (DetailData detail in detailData)
			{
				if (detail != null)
				{
					GameObject prefab = ((!isLarge) ? dataLeagueResultRewardDetail.itemSmallPrefab : dataLeagueResultRewardDetail.itemPrefab);
					LeagueResultDetailItem leagueResultDetailItem = ResourceManager.CreateObject<LeagueResultDetailItem>(prefab, parent);
					// A value of 0 shows an empty string instead of a number.
					string value = ((detail.value != 0) ? ((!string.IsNullOrEmpty(detail.valueFormat)) ? string.Format(detail.valueFormat, detail.value) : detail.value.ToString()) : string.Empty);
					leagueResultDetailItem.SetState(detail.title, value);
					leagueResultDetailItem.transform.localPosition = position;
					// Step size follows the prefab just used: 40 after a large row, 30 after a
					// small one.
					position.y -= ((!isLarge) ? 30 : 40);
					isLarge = false;
					continue;
				}
				// Spacer: extra gap, and the next row is large.
				position.y -= 20f;
				isLarge = true;
			}
		}
	}

	/// <summary>
	/// Breakdown choice shared by OnClickDetailButton and the detail page; also the key of
	/// titleLngId and totalLngId.
	/// </summary>
	public enum DetailMode
	{
		Rank,
		Coin,
		Title
	}
}

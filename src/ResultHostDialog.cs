/*
 * Plays the host's quest result sequence as an enumerator stepped by hand: Open creates it and
 * runs its setup at once, and Update advances it one step per frame. When it ends, Update moves to
 * the next scene unless a tutorial is playing. The steps run in order: sub-mission stamps, bonus
 * payment dialogs, the coin count, the experience gauge across rank ups, the rank-up stamina
 * dialog, and then, outside Tower mode, the drops. The shared skip flag, set by OnClickDialog,
 * cuts short the waits of the current step and is cleared before later steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クエスト結果画面　ホストダイアログ
/// </summary>
public class ResultHostDialog : LanguageUtil
{
	public CommonMissionSpacialRewardItems missionSpacialRewardItems;

	public UnityEngine.GameObject ResultSubMission;				// サブミッション達成項目
	public UnityEngine.GameObject ResultReward;					// 報酬項目（フレンド・報酬・獲得経験値）
	public UnityEngine.GameObject ResultRankUpParent;			// ランクアップ時の表示親
	public UnityEngine.GameObject ResultDropsParent;			// ドロップアイテム項目

	/// <summary>
	/// Set by OnClickDialog; each step that reads it takes true as a request to finish at once.
	/// </summary>
	bool skip;
	/// <summary>
	/// True while the sequence waits before the drops; only OnClickStartDropAction clears it.
	/// </summary>
	bool prevDrop;
	IEnumerator updateEnumerator;


	public UILabel BonusMoneyRatioLabel;	// 獲得したぜにの増減
	public UILabel MoneyLabel;				// 獲得したぜにの表示
	public UILabel BonusExpRatioLabel;		// 獲得した経験値の増減
	public UILabel GetExpLabel;				// 獲得した経験値の表示
	public UILabel NowLevelRedLabel;		// ランク（現在）
	public UILabel NowLevelNeedExperience;	// 次のランクまで
	public UISlider ExpSlider;				// スライダー

	public UnityEngine.GameObject ResultRankUp;			// ランクアップしたときの項目

	public UILabel BeforeRankLabel;			// 現在ランク
	public UILabel BeforeStaminaLabel;		// 現在スタミナ
	public UILabel BeforeDeckCost;			// 現在デッキコスト

	public UILabel AfterRankLabel;			// 次回ランク
	public UILabel AfterStaminaLabel;		// 次回スタミナ
	public UILabel AfterDeckCost;			// 次回デッキコスト

	public UILabel AddRankLabel;			// ランク増加量
	public UILabel AddStaminaLabel;			// スタミナ増加量
	public UILabel AddDeckCost;				// デッキコスト増加量

	public UILabel StaminaMaxLabel;         // スタミナMAX値

	public DropViewController dropViewCtrl;
	public DropCompleteController dropCompleteCtrl;

	/// <summary>
	/// 初期化
	/// </summary>
	public void PageStart()
	{
		// 戻るボタンを非表示にする
		sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultMainReward.okButton.SetActive(false);
		sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultGuestReward.okButton.SetActive(false);

		// Back from a first-time unit's detail: the drop view and the drop complete go on where they were.
		if (dropViewCtrl.IsUpdateStart())
		{
			// The drop complete is set up before the drop view, in the same order as when the
			// drops first start.
			dropCompleteCtrl.InitializeBeforeDropViewController();
			dropViewCtrl.Initialize();
		}
	}

	public void PageEnd()
	{
	}

	/// <summary>
	/// 開いたとき
	/// </summary>
	public void Open()
	{
		// A second Open while the sequence runs is ignored; the field is cleared only in Update,
		// once the enumerator has ended.
		if (updateEnumerator != null)
			return;

		updateEnumerator = UpdateSync();
		// This first step runs the setup up to the first yield, so the starting labels are in
		// place before the next frame.
		updateEnumerator.MoveNext();
	}

	/// <summary>
	/// 開いているとき
	/// </summary>
	/// <returns></returns>
	IEnumerator UpdateSync()
	{
		ExternalData.MissionResultData resultData = ed.battleMode == GameConfig.BattleMode.Tower
			? ed.sroadResultData as ExternalData.MissionResultData
			: ed.missionResultData;
		// サブミッション
		var missionInfo = ed.GetMissionInfo((uint)ed.userInfo.selectMissionData.mission_id);
		missionSpacialRewardItems.Initialize((uint)ed.userInfo.selectMissionData.mission_id, missionInfo);

		// ランクUP
		var ux = ResultRankUp.GetComponent<MixUXcontroller>();
		if (ux == null) ux = ResultRankUp.AddComponent<MixUXcontroller>();
		{
			var transform = ResultRankUp.transform;
			// Zeroing the world position and then local x and z leaves the panel's local y at the
			// point that maps to the world origin.
			transform.position = UnityEngine.Vector3.zero;
			var localPosition = transform.localPosition;
			localPosition.x = 0;
			localPosition.z = 0;
			transform.localPosition = localPosition;
		}
		ux.StartUp();

		ResultSubMission.SetActive(true);
		ResultReward.SetActive(true);
		ResultRankUpParent.SetActive(false);
		ResultRankUp.SetActive(true);
		ResultDropsParent.SetActive(false);

		// フラグ取得
		var oldSub = resultData.subMissionFlagBefore;
		var nowSub = resultData.subMissionFlagAfter;
		var oldRank = resultData.rankBefore;
		var nowRank = resultData.rankAfter;
		var coin = resultData.getCoin;
		var exp = (int)resultData.getExp;
		var oldExp = resultData.nowExpSum;
		var nowExp = oldExp + exp;
		// その時のランク
		var rank = ed.GetRankTable(oldRank);
		var maxRank = ed.GetRankTable(ed.rankTable.Count);
		// 現在ランクに対しての要経験値
		var expInv = 0 >= rank.exp ? 0f : 1f / (float)rank.exp;
		// Experience already gained inside the current rank, taking totalExp minus exp as the
		// point where the rank starts. With totalExp 1000, exp 200 and oldExp 900, the rank starts
		// at 800, so this is 100; the label then shows 100 to go and the slider shows 0.5.
		var expStartLen = (int)oldExp - (int)(rank.totalExp - rank.exp);

		// 初期化
		AddRankLabel.text = AddDeckCost.text = AddStaminaLabel.text = string.Empty;
		MoneyLabel.text = "0";
		GetExpLabel.text = "0";

		// 初期表示
		BeforeRankLabel.text = AfterRankLabel.text =
			rank.rank.ToString();
		BeforeStaminaLabel.text = AfterStaminaLabel.text =
			rank.stamina.ToString();
		BeforeDeckCost.text = AfterDeckCost.text =
			rank.cost.ToString();
		NowLevelRedLabel.text =
			rank.rank.ToString();
		// At the top rank the need shows 0 and the slider stays full.
		NowLevelNeedExperience.text =
			rank.rank >= maxRank.rank
			? "0"
			: (rank.exp - expStartLen).ToString();
		ExpSlider.value =
			rank.rank >= maxRank.rank
			? 1 : expStartLen * expInv;

		StaminaMaxLabel.enabled = false;	// スタミナMAX表示

		// 獲得ぜにキャンペーン表示
		bool IsCoinCampaign = false;
		// A campaign line shows only for a ratio above 1.0; otherwise its parent object is hidden.
		if (1.0f < resultData.coinBonusRatio)
		{
			BonusMoneyRatioLabel.text = string.Format(ed.GetLanguageData("campaign_30"), resultData.coinBonusRatio);
			IsCoinCampaign = true;
		}
		BonusMoneyRatioLabel.transform.parent.gameObject.SetActive(IsCoinCampaign);

		// 獲得経験値キャンペーン表示
		bool IsExpCampaign = false;
		if (1.0f < resultData.expBonusRatio)
		{
			BonusExpRatioLabel.text = string.Format(ed.GetLanguageData("campaign_30"), resultData.expBonusRatio);
			IsExpCampaign = true;
		}
		BonusExpRatioLabel.transform.parent.gameObject.SetActive(IsExpCampaign);

		// サブミッション
		var subMissionLen = missionInfo.subMission.Count;
		MixUXcontroller[] subUX = new MixUXcontroller[subMissionLen];

		for (int i = 0; i < subMissionLen; i++)
		{
			// スプライト参照
			UISprite sp = missionSpacialRewardItems.GetSubMissionSprite(i);
			// サブミッションUI取得
			subUX[i] = sp.GetComponent<MixUXcontroller>();
			if (subUX[i] == null) subUX[i] = sp.cachedGameObject.AddComponent<MixUXcontroller>();
			var mux = subUX[i];
			mux.StartUp();

			// サブミッションの達成状況を表記する
			if (oldSub[i])
			{
				missionSpacialRewardItems.SetSubMissionEnable(i, true);
				missionSpacialRewardItems.SetSubMissionIconEnable(i, true);
				missionSpacialRewardItems.SetSubMissionSpriteName(i, true);
				mux.PlayMissionUX(i, true, null);
			}
			else
			{
				missionSpacialRewardItems.SetSubMissionEnable(i, false);
				missionSpacialRewardItems.SetSubMissionIconEnable(i, false);
				missionSpacialRewardItems.SetSubMissionSpriteName(i, false);
			}
		}

		// どろっぷらす初期化
		dropViewCtrl.SetDropPivot(DropViewController.DropPivot.Top);
		dropViewCtrl.SetListLock(true);

		yield return null;

		for (int i = 0; i < subMissionLen; i++)
		{
			// タグ
			bool oldM = oldSub[i], nowM = nowSub[i];
			// Only a sub-mission that flips from not cleared to cleared is animated.
			if (oldM || !nowM)
				continue;

			bool wait = true;
			// サブミッションの達成状況を表記する
			missionSpacialRewardItems.SetSubMissionEnable(i, true);
			missionSpacialRewardItems.SetSubMissionIconEnable(i, true);
			missionSpacialRewardItems.SetSubMissionSpriteName(i, true);
			// マスク解除
			System.Action callBackAction = () =>
			{
				wait = false;
			};
			subUX[i].PlayMissionUX(i, false, callBackAction);

			// サブミッション達成音
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SUB_MISSION_ClEAR, SingleObject<ExternalData>.instance.getSEVolume);

			// Waits for the effect's callback. Once skip is set, this and every later sub-mission
			// in the loop stop waiting, until skip is cleared below.
			while (wait && !skip)
			{
				yield return null;
			}
			
		}
		skip = false;

		yield return null;

		//サブミッション課金要素
		if (resultData.mission_sub_event_info != null && resultData.mission_sub_event_info.Count != 0)
		{
			bool wait = true;
			cm.OpenPaymentDialog(ExternalData.PaymentItemType.SubMissionClear, string.Empty, resultData.mission_sub_event_info, () =>
			{
				cm.CloseDialog();
				wait = false;
			});

			while (wait == true)
			{
				yield return null;
			}
		}

		// Waits for the payment dialog page to finish leaving, whether or not a dialog was opened.
		while(cm.isPageOutPaymentDialog == false)
		{
			yield return null;
		}

		// 初回クリア報酬
		if (ed.battleMode != GameConfig.BattleMode.Tower && 0 < resultData.getJewel)
		{
			var boxData = new Net.BoxData();
			boxData.type = (uint)GameConfig.PresentItemType.Jewel;
			boxData.num = (uint)resultData.getJewel;
			List<Net.BoxData> presentList = new List<Net.BoxData>();
			presentList.Add(boxData);

			bool wait = true;
			cm.OpenPaymentDialog(ExternalData.PaymentItemType.MissionFirstClear, string.Empty, presentList, () =>
			{
				cm.CloseDialog();
				wait = false;
			});

			while (wait == true)
			{
				yield return null;
			}
		}
		skip = false;

		while(cm.isPageOutPaymentDialog == false)
		{
			yield return null;
		}

		// ぜにスロット
		if (0f < coin)
		{
			// Counts the coin label up over half a second: 2 × time × coin reaches coin when time
			// hits 0.5, so 300 coins show 150 at 0.25 seconds. This count does not read skip.
			float time = 0, max = 0.5f;
			while (time < max)
			{
				time =  UnityEngine.Mathf.Min(max, time + UnityEngine.Time.deltaTime);
				MoneyLabel.text = ((int)(2f * time * coin)).ToString();
				yield return null;
			}
		}
		skip = false;

		yield return null;
		// ゲージスロット
		int resultExp = 0;
		// One pass per rank gained, stopping at the top rank. Each pass fills the rest of the
		// current rank, shows the new rank's values and waits for the rank-up effect.
		while (oldRank < nowRank && rank.rank < maxRank.rank)
		{
			// upExp is what remains of this rank, s is the slider's start fraction and len is the
			// part still to fill.
			int upExp = (int)rank.exp - expStartLen;
			float s = expStartLen * expInv;
			float len = upExp * expInv;
      
			float time = 1;
			while (0 < time)
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

				// time runs down from 1 over one second, or drops to 0 at once on skip. With t at
				// 0.5 and upExp 100, 50 experience shows as gained and the slider is halfway along
				// len.
				time = skip ? 0f : UnityEngine.Mathf.Max(0f, time - UnityEngine.Time.deltaTime);
				float t = 1f - time;
				int tExp = (int)UnityEngine.Mathf.FloorToInt(t * (float)upExp);
				NowLevelNeedExperience.text =
					((int)rank.exp - tExp - expStartLen).ToString();
				ExpSlider.value =
					s + t * len;
				GetExpLabel.text =
					(resultExp + tExp).ToString();

				yield return null;
			}

			var pre_rank = rank;

			// On skip the gauge jumps to the rank just below the final one, so the single step
			// below lands on nowRank and ends the loop. resultExp becomes exp minus the part of
			// nowExp beyond that rank's totalExp.
			if (skip)
			{
				oldRank = nowRank - 1;
				rank = ed.GetRankTable(oldRank);
				resultExp = exp - (int)(nowExp - rank.totalExp);
			}

			var next = ed.GetRankTable(++oldRank);

			ResultRankUpParent.SetActive(true);
			NowLevelRedLabel.text = AfterRankLabel.text =
				next.rank.ToString();
			AfterStaminaLabel.text =
				next.stamina.ToString();
			AfterDeckCost.text =
				next.cost.ToString();
			AddRankLabel.text = "+" + (next.rank - pre_rank.rank);
			AddStaminaLabel.text = "+" + (next.stamina - pre_rank.stamina);
			AddDeckCost.text = "+" + (next.cost - pre_rank.cost);

			BeforeRankLabel.text = pre_rank.rank.ToString();
			BeforeStaminaLabel.text = pre_rank.stamina.ToString();
			BeforeDeckCost.text = pre_rank.cost.ToString();

			StaminaMaxLabel.enabled = true; // スタミナMAX表示

			// ランクアップ
			bool efWait = true;
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_RANK_UP_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
			ux.cachedGameObject.SetActive(true);
			ux.PlayRankUpUX(() =>
			{
				efWait = false;
			});

			while (efWait)
			{
				yield return null;
			}
			ux.cachedGameObject.SetActive(false);

			if (skip)
			{
				NowLevelRedLabel.text = AfterRankLabel.text =
					next.rank.ToString();
				AfterStaminaLabel.text =
					next.stamina.ToString();
				AfterDeckCost.text =
					next.cost.ToString();
				AddRankLabel.text = "+" + (next.rank - pre_rank.rank);
				AddStaminaLabel.text = "+" + (next.stamina - pre_rank.stamina);
				AddDeckCost.text = "+" + (next.cost - pre_rank.cost);
			}

			// Without skip the filled amount is added; with skip, resultExp was already set above.
			if (!skip)
				resultExp += upExp;
			// The next rank starts empty, so the following pass, or the leftover step, begins at
			// its start, with expInv taken from the next rank's need.
			oldExp = rank.totalExp;
			expInv = 0 >= next.exp ? 0f : 1f / (float)next.exp;
			expStartLen = 0;
			rank = next;
		}

		yield return null;

		// 経験値
		if (nowExp != oldExp)
		{
			int upExp = (int)(nowExp - oldExp);
			float s = expStartLen * expInv;
			float len = upExp * expInv;

			float time = 1;
			while (0 < time)
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

				time = skip ? 0f : UnityEngine.Mathf.Max(0f, time - UnityEngine.Time.deltaTime);
				float t = 1f - time;
				int tExp = (int)UnityEngine.Mathf.FloorToInt(t * (float)upExp);
				NowLevelNeedExperience.text =
					rank.rank < maxRank.rank
					? ((int)rank.exp - tExp - expStartLen).ToString()
					: "0";
				ExpSlider.value =
					rank.rank >= maxRank.rank ? 1f
					: s + t * len;
				GetExpLabel.text =
					(resultExp + tExp).ToString();

				yield return null;
			}
		}

		yield return null;

		// 位置補正
		oldRank = nowRank - 1;
		rank = ed.GetRankTable(oldRank);
		resultExp = exp - (int)(nowExp - rank.totalExp);
		// The gained label ends at the full exp, whatever the gauge steps showed.
		GetExpLabel.text = exp.ToString();

		// ランクアップ時（スタミナ回復の場合）
		if(resultData.rankBefore < resultData.rankAfter)
		{
			bool wait = true;
			CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.BattleResultRankUpStaminaPvP;

			if (ed.getOpenPvPId > 0)
			{
				dialogType = CommonManager.ConfirmDialogType.BattleResultRankUpStaminaPvP;
			}
			else
			{
				dialogType = CommonManager.ConfirmDialogType.BattleResultRankUpStamina;
			}

			cm.OpenConfirmDialog(dialogType, (System.Action closeDialogOK) => {
				closeDialogOK();
				wait = false;
			});

			while (wait)
				yield return null;
		}

		while(cm.pageManager.pageConfirmDialogWindow.isOn == true )
		{
			yield return null;
		}

		//　再生終了後、戻るボタンを表示する
		sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultMainReward.okButton.SetActive(true);

		// ミッション以外は、ここまで
		if (ed.battleMode == GameConfig.BattleMode.Tower)
			yield break;

		// チュートリアル時は、ドロップ処理を抜けて次へ
		if (ed.isNowTutorialPlay)
		{
		}
		else
		{
			// スキップ待ち
			skip = false;
			// Outside tutorials the drops wait for a tap through OnClickDialog; skip then stays
			// set, which OnClickStartDropAction needs.
			while (!skip)
			{
				yield return null;
			}
		}

		// どろっぷ
		{
			yield return null;
			// チュートリアルはドロップ演出なしでスキップ
			if (!ed.isTutorialOpen)
			{
				prevDrop = true;
				while (prevDrop)
					yield return null;
			}

			// 戻るボタンを非表示にする
			sm.GetNowSceneCache().battleResultPageManager.dataPageBattleResultMainReward.okButton.SetActive(false);

			// The drop screens show only when there are drops; otherwise the sequence goes
			// straight on to the tutorial check.
			if (0 < ed.dropResultDataList.Count)
			{
				bool wait = true;
				ResultSubMission.SetActive(false);
				ResultReward.SetActive(false);
				ResultRankUpParent.SetActive(false);
				ResultDropsParent.SetActive(true);
				// ドロップコンプリート: the mission's drop list beside the drop view, set up once the drop view has laid out
				// its drops (the luck box at its next place).
				dropCompleteCtrl.SetGetRareDropIndexCallback(dropViewCtrl.GetRareDropIndex);
				dropCompleteCtrl.SetGetUXObjectCallback(dropViewCtrl.GetDropUxObject);
				dropCompleteCtrl.SetSetSafePlaySECallback(dropViewCtrl.SetSafePlaySE);
				dropCompleteCtrl.SetBoxIconParent(dropViewCtrl.cachedChildTransform);
				dropViewCtrl.SetRaresCallback(dropCompleteCtrl.GetLuckDropRares);
				dropViewCtrl.SetInitializedCallback(() =>
				{
					dropCompleteCtrl.SetBoxIconPosition(dropViewCtrl.GetLastIconPosition());
					dropCompleteCtrl.SetDropIcons(dropViewCtrl.GetDrops());
					dropCompleteCtrl.InitializeAfterDropViewController();
				});
				dropViewCtrl.SetSyncDropComplete(true);
				dropViewCtrl.SetExitCallback(null);
				dropCompleteCtrl.InitializeBeforeDropViewController();
				dropViewCtrl.Initialize();
				// The drop view's marks shown, the luck box is set; then the drop view's taps open the drops.
				while (!dropViewCtrl.IsWaitDropComplete())
					yield return null;
				// An idle drop complete is started, then waited on until isSyncDrop0, before it is
				// advanced and the drop view's taps are allowed.
				if (dropCompleteCtrl.isIdle)
				{
					dropCompleteCtrl.StartDropComplete();
					while (!dropCompleteCtrl.isSyncDrop0)
						yield return null;
					dropCompleteCtrl.NextDropComplete();
				}
				dropViewCtrl.StartOpenTap();
				while (!dropViewCtrl.IsEnd())
					yield return null;
				// The drops opened: the list ticks the units collected, the luck box opens, then the dialogs it asks for.
				dropCompleteCtrl.NextDropComplete();
				// Every frame until the drop complete ends, this opens its payment dialog with the
				// current rewards as box data. The limited window opens only after the payment
				// dialog page has left.
				while (!dropCompleteCtrl.isEnd)
				{
					if (dropCompleteCtrl.isDialogOpen)
					{
						dropCompleteCtrl.OpenDialog();
						cm.OpenPaymentDialog(ExternalData.PaymentItemType.DropComplete, string.Empty, ed.currentDropCompleteRewards.ConvertAll(reward => reward.boxData), () =>
						{
							cm.CloseDialog();
							dropCompleteCtrl.CloseDialog();
						});
					}
					if (dropCompleteCtrl.isNekobaaDialogOpen && cm.isPageOutPaymentDialog)
					{
						dropCompleteCtrl.OpenNekobaaDialog();
						cm.pageManager.pageLimitedNekobaaDropWindow.Open(dropCompleteCtrl.CloseNekobaaDialog);
					}
					yield return null;
				}
				// The exit callback is set only after the drop complete ends, so leaving the drop
				// view waits for it.
				dropViewCtrl.SetExitCallback(() => wait = false);
				while (wait)
					yield return null;
				dropViewCtrl.Close();
				dropCompleteCtrl.Close();
				yield return null;
			}
		}

		// チュートリアル時の遷移選択
		if (SingleObject<TutorialManager>.instance.isTutorialPlay)
		{
			SingleObject<TutorialManager>.instance.PlayNextEvent();
		}
		
		yield return null;

	}

	// 更新
	void Update()
	{
		// Advances the sequence one step per frame; when it ends the field is cleared, which lets
		// Open start it again.
		if (updateEnumerator != null)
		{
			// 終了しているか
			if (!updateEnumerator.MoveNext())
			{
				updateEnumerator = null;
				if (!ed.isNowTutorialPlay)
				{
					NextScene();
				}
			}
		}
	}

	private void NextScene()
	{
		if (ed.isNowTutorialPlay)
		{
			// ホームへ
			sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
		}
		else  if(0 < ed.getFirstMeetingPlayerList.Count)	// 該当したか
		{
			// When first-meeting players are listed, the scene goes to the first-meeting step;
			// otherwise the battle result page manager moves on.
			sm.TransitTo(TransitMode.BattleResult_FirstMeeting);
		}
		else
		{
			sm.GetNowSceneCache().battleResultPageManager.SetMoveNextScecen();
		}

	}

	/// <summary>
	/// ダイアログクリック
	/// </summary>
	public void OnClickDialog()
	{
		skip = true;
	}

	/// <summary>
	/// ドロップアクション開始
	/// </summary>
	public void OnClickStartDropAction()
	{
		// Clears prevDrop only once skip is set, so the drops start only after the tap that
		// follows the rewards.
		if (skip && prevDrop)
		{
			prevDrop = false;
		}
	}
}

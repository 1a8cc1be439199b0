/*
 * Runs the achievements scene. It waits for common initialization, registers every page object
 * against its root Transform, then fades in and transits to the start page. The click handlers
 * play the select sound and ask the scene manager for transitions. The receive handlers do more:
 * they take the unreceived keys that the reward pages collected, total the rewards into a preview
 * message and send one receive request. Only an accepted response moves on to the bulk confirm
 * page. ReloadPage relies on Start having assigned pageReload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net;

public partial class AchievementsPageManager : ManagerPageBase{

	public Transform rootPageTopMenu;
	public Transform rootPageListHeader;
	public Transform rootPageListNotAchieved;
	public Transform rootPageListAchieved;
	public Transform rootPageApplyRewardConfirm;
	public Transform rootPageRewardConfirm;
	public Transform rootPageReloadPage;
	public Transform rootPageReceiveRewardTop;
	public Transform rootPageReceiveRewardList;
	public Transform rootPageApplyAllRewardConfirm;

	#region // ページ情報関連
	private PageReload pageReload;

	// 再表示するページ
	[HideInInspector]
	public TransitMode	reLoadTransitMode = TransitMode.Transit_NONE;
	#endregion

	/// <summary>
	/// Every page is added before the fade callback runs, so TransitPage can already match the
	/// start mode against the registered pages. isReady stays false until that callback fires.
	/// </summary>
	private IEnumerator Start()
	{
		// 初期化待ち
		while (!SceneManager.isInitializeCommon) { yield return null; }
		
		// ページ情報・追加
		pages.AddPage ( new PageTopMenu(				this, rootPageTopMenu				));
		
		pages.AddPage ( new PageListHeader(				this, rootPageListHeader			));
		pages.AddPage ( new PageListNotAchieved(		this, rootPageListNotAchieved		));
		pages.AddPage ( new PageListAchieved(			this, rootPageListAchieved			));
		
		pages.AddPage ( new PageApplyRewardConfirm(		this, rootPageApplyRewardConfirm	));
		pages.AddPage ( new PageRewardConfirm(			this, rootPageRewardConfirm			));
		
		// A reference is kept so that ReloadPage can reach this page directly.
		pages.AddPage ( pageReload = new PageReload(	this, rootPageReloadPage			));
		
		pages.AddPage ( new PageReceiveRewardTop(		this, rootPageReceiveRewardTop		));
		pages.AddPage ( new PageReceiveRewardList(		this, rootPageReceiveRewardList		));
		
		pages.AddPage ( new PageApplyAllRewardConfirm(	this, rootPageApplyAllRewardConfirm	));
		
		// フェード・インを抜ける
		cm.SceneFadeOut(() => {
			// トップメニューページへ遷移
			TransitPage(CheckStartTransitMode(TransitMode.Achievements_PageTopMenu, ed.transitParam));
			
			// 準備できた
			isReady = true;
		});

		yield break;
	}
	
	public override void Awake()
	{
		base.Awake ();
		SetParam (SceneList.SceneAchievements);
	}

	public void OnDestroy()
	{
	}

	protected override void Update()
	{
		base.Update ();
	}
	
	/// 獲得報酬確認画面 閉じる
	public void OnClickCloseApplyRewardConfirm()
	{
		sm.LoadScene();
	}
	
	/// 獲得報酬確認画面 閉じる
	public void OnClickCloseRewardConfirm()
	{
		sm.LoadScene();
	}

	#region // ・画面更新
	public void OnClickNotAchieve()
	{
		//SE 再生
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

		// Clicking the tab that is already showing does nothing, so the current page is not
		// transited into again.
		if (ed.transitParam.to != (uint)TransitMode.Achievements_PageListNotAchieved)
		{
			sm.TransitTo(TransitMode.Achievements_PageListNotAchieved);
		}
	}
	
	public void OnClickAchieve()
	{
		//SE 再生
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		
		if (ed.transitParam.to != (uint)TransitMode.Achievements_PageListAchieved)
		{
			sm.TransitTo(TransitMode.Achievements_PageListAchieved);
		}
	}
	#endregion
	
	#region // ・報酬受け取り
	public void OnClickReceiveAll()
	{
		//SE 再生
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		
		dataPageApplyAllRewardConfirm.message = string.Empty;
		// UnreceivedRewards is filled by PageReceiveRewardTop.Initialize with completed,
		// unreceived keys, excluding the Tutorial category.
		dataPageApplyAllRewardConfirm.achivements = dataPageRewardTop.UnreceivedRewards;
		var receiveRewardData = new ReceiveRewardData();

		foreach (var reward in dataPageApplyAllRewardConfirm.achivements) {
			var achivement = ed.achievementsDataList.Find(data => data.id == reward.achievement_id);
			var getReward = achivement.rewardData;
			
			// Unit, limited gem, ticket and lottery rewards are summed per id, and currencies are
			// summed as totals. For example, two rewards of 100 coin each show as one 200 coin
			// line.
			receiveRewardData.AddReward(getReward);
		}
		
		//受け取る報酬のチケット・アイテムの取得予定数を表示
		dataPageApplyAllRewardConfirm.message = receiveRewardData.GetMessage();

		// 報酬受け取り通信
		nm.AchievementGet(ed.ConvertAchievementKeyListToDictionary(dataPageApplyAllRewardConfirm.achivements), getRes => {
			// If the status fails this check, no transition happens and the page stays where it
			// is.
			if (NetworkManager.IsConflictResponseOk((StatusCode)getRes.status_code)) {
				// 一括達成確認画面を開く
				tutorial.tpm.InvokeAchievemenListInitEvent();
				sm.TransitTo(TransitMode.Achievements_PageApplyAllRewardConfirm);
			}
		});
	}
		
	public void OnClickReceiveCategory()
	{
		//SE 再生
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		
		dataPageApplyAllRewardConfirm.message = string.Empty;
		// Uses only the keys of the category being shown, which PageReceiveRewardList.Initialize
		// filters by ed.achieveCategory.
		dataPageApplyAllRewardConfirm.achivements = dataPageRewardList.UnreceivedRewards;
		var receiveRewardData = new ReceiveRewardData();

		foreach (var reward in dataPageApplyAllRewardConfirm.achivements) {
			var achivement = ed.achievementsDataList.Find(data => data.id == reward.achievement_id);
			var getReward = achivement.rewardData;
			
			receiveRewardData.AddReward(getReward);
		}
		
		//受け取る報酬のチケット・アイテムの取得予定数を表示
		dataPageApplyAllRewardConfirm.message = receiveRewardData.GetMessage();

		// 報酬受け取り通信
		nm.AchievementGet(ed.ConvertAchievementKeyListToDictionary(dataPageApplyAllRewardConfirm.achivements), getRes => {
			if (NetworkManager.IsConflictResponseOk((StatusCode)getRes.status_code)) {
				// アチーブメントを閲覧済みにする。
				foreach(var item in dataPageApplyAllRewardConfirm.achivements){
					var category = SingleObject<ExternalData>.instance.GetAchievementCategory(item.achievement_id);
					// Achievements with no known category are not marked as seen.
					if(category == null) continue;
					// Daily achievements are recorded together with their daily date, and all
					// others by id alone.
					if(category == ShinobiAchievementsAsset.AchievementsCategory.Daily){
						ed.userInfo.AddSawDailyAchievementList(item.daily_date, item.achievement_id);
					}else{
						ed.userInfo.AddSawAchievements(item.achievement_id);
					}
				}

				// 一括達成確認画面を開く
				tutorial.tpm.InvokeAchievemenListInitEvent();
				sm.TransitTo(TransitMode.Achievements_PageApplyAllRewardConfirm);
			}
		});
	}
	#endregion

	#region // ・一括獲得確認画面
	/// 獲得報酬一括説明 ＯＫ
	public void OnClickkReceiveAllRewardConfirmOk()
	{
		//SE 再生
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// 次のページへ遷移
		TransitMode nextPageMode = TransitMode.Achievements_PageTopMenu;

		// When ed.achieveCategory is 1, OK returns to the top menu. Any other value returns to the
		// not achieved list.
		if(ed.achieveCategory != 1){
			nextPageMode = TransitMode.Achievements_PageListNotAchieved;
		}
		sm.TransitTo(nextPageMode);
	}
	
	#endregion
	
	#region // ページ再表示
	public void ReloadPage(TransitMode _mode)
	{
		// A call is ignored while reLoadTransitMode is set. Otherwise the mode is stored and the
		// reload page is shown, and that page's Update transits to the stored mode. When the not
		// achieved list shows again, it clears reLoadTransitMode back to Transit_NONE.
		pageReload.ReloadPage (_mode);		
	}
	#endregion

}

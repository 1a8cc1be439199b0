using UnityEngine;
using System.Collections.Generic;
using System;

public partial class AchievementsPageManager : ManagerPageBase {
		
	#region // SerializeField

	
	#endregion

	#region // メンバ変数

	#endregion

	#region // プロパティ
	public DataPageTopMenu dataPageTopMenu;

	public DataPageListHeader dataPageListHeader;

	public DataPageListNotAchieved dataPageListNotAchieved;

	public DataPageListNotAchieved dataPageListAchieved;
	
	public DataPageApplyAllRewardConfirm dataPageApplyAllRewardConfirm;
	
	public DataPageRewardTop dataPageRewardTop;

	public DataPageReceiveRewardList dataPageRewardList;

	#endregion

	#region // データ用サブクラス
	[System.Serializable]
	public class DataPageTopMenu{
			public Transform InfiniteScroll;
			public InfiniteScrollAchievementsCategoryList achievementsCategoryList;

			public void UpdateItems()
			{
				achievementsCategoryList.UpdateItems();
			}
	}
	
	[System.Serializable]
	public class DataPageListHeader{
			public UILabel completeNum;
			public CommonButtonSetting notAchieveButtom;
			public GameObject notAchieveObject;
			public CommonButtonSetting achieveButtom;
			public GameObject achieveObject;
	}

	[System.Serializable]
	public class DataPageListNotAchieved{
			public Transform InfiniteScroll;
			public InfiniteScrollAchievementsRewardList achievementsRewardList;			
			public GameObject MessageBox;
			public UILabel MessageLabel;
	}
	
	[System.Serializable]
	public class DataPageApplyAllRewardConfirm : CommonDialogSetting {
		public UILabel detailValue;
		public BoxCollider boxCollider; 
		public UIPanel scrollPanel;
		public string message;
		public List<Net.AchievementKeyData> achivements;
	}
	
	[System.Serializable]
	public class DataPageRewardTop{
			public UILabel UnreceivedCountLabel;
			public CommonButtonSetting ReceiveButton;
			public List<Net.AchievementKeyData> UnreceivedRewards = new List<Net.AchievementKeyData>();
	}

 	[System.Serializable]
	public class DataPageReceiveRewardList : DataPageRewardTop{}
	#endregion

	#region // メインクラス
	public class PageTopMenu : PageBase {
		public PageTopMenu(ManagerPageBase mpb, Transform root) :base(mpb, root){}
		DataPageTopMenu pageTopMenu { get { return ampm.dataPageTopMenu; } }

		public override void Start(){
			base.Start();

			// アチーブメント獲得通知を表示
			mpb.um.POPUP_StartAchievementQueues();
		}
		
		public override void End(){
			base.End();
		}

		public override void Update(){
			base.Update();

			// ページ表示
			if(isOnChanged && isOn){
				//アチーブメントカテゴリリスト作成
				pageTopMenu.achievementsCategoryList.Initialize(mpb.ed.achievementsCategoryDataListNoTutorial);
			}
			if(isTweensOnChanged && !isTweensOn()){
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			return (TransitMode.Achievements_PageTopMenu == transitMode);
		}

		protected override void OnChange(bool isOn) {
			base.OnChange (isOn);
		}
	}
	
	public class PageListHeader : PageBase {
		public PageListHeader(ManagerPageBase mpb, Transform root) :base(mpb, root){}
		DataPageListHeader dataListAchieved { get { return ampm.dataPageListHeader; } }

		public override void Start(){
			base.Start();
			
			int nowAchieveCategory = ampm.ed.achieveCategory;
			int[] rate = ampm.ed.GetAchievementsComplete(nowAchieveCategory);
			if(nowAchieveCategory == (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial ||
				nowAchieveCategory == (int)ShinobiAchievementsAsset.AchievementsCategory.DeliveryAchievements){
				//チュートリアルとお届け者カテゴリの時は、ネストじゃ無いので、その前提でアチーブメント率を表示する。
				dataListAchieved.completeNum.text = string.Format("{0}", rate[1]);
			}else{
				dataListAchieved.completeNum.text = string.Format("{0}/{1}", rate[1], rate[0]);
			}
			
			bool isActiveNotAchieved 			= (ampm.ed.transitParam.to == (uint)TransitMode.Achievements_PageListNotAchieved);
			dataListAchieved.notAchieveButtom.SetButtonType((isActiveNotAchieved ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff), isActiveNotAchieved);
			
			if(nowAchieveCategory == (int)ShinobiAchievementsAsset.AchievementsCategory.Tutorial || 
				nowAchieveCategory == (int)ShinobiAchievementsAsset.AchievementsCategory.DeliveryAchievements){
				dataListAchieved.notAchieveObject.SetActive(false);
				dataListAchieved.achieveObject.SetActive(false);
			}else{
				dataListAchieved.notAchieveObject.SetActive(true);
				dataListAchieved.achieveObject.SetActive(true);
				dataListAchieved.achieveButtom.SetButtonType((isActiveNotAchieved ? CommonButtonSetting.ButtonType.panelOff : CommonButtonSetting.ButtonType.panelOn), !isActiveNotAchieved, false);
			}
		}
		
		public override void End(){
			base.End();
		}

		public override void Update(){
			base.Update();

			// ページ表示 / 非表示
			if(isOnChanged && isOn){
			}
			if(isTweensOnChanged && !isTweensOn()){
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			return (TransitMode.Achievements_PageListHeader == transitMode ||
					TransitMode.Achievements_PageListAchieved == transitMode ||
					TransitMode.Achievements_PageListNotAchieved == transitMode ||
					TransitMode.Achievements_PageApplyRewardConfirm == transitMode);
		}

		protected override void OnChange(bool isOn) {
			base.OnChange (isOn);
		}
	}

	public class PageListNotAchieved : PageBase {
		public PageListNotAchieved(ManagerPageBase mpb, Transform root) :base(mpb, root){}
		DataPageListNotAchieved pageListNotAchieved { get { return ampm.dataPageListNotAchieved; } }

		public override void Start(){
			base.Start();

			SingleObject<TutorialManager>.instance.tpm.AddAchievemenListInitEvent(Initialize);
		}
		
		public override void End(){
			base.End();
			SingleObject<TutorialManager>.instance.tpm.RemoveAchievemenListInitEvent(Initialize);
		}
		
		public override void Update(){
			base.Update();

			// ページ表示 / 非表示
			if(isOnChanged && isOn){
				ampm.reLoadTransitMode = TransitMode.Transit_NONE;
			}
			if(isTweensOnChanged && !isTweensOn()){
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			return (TransitMode.Achievements_PageListNotAchieved == transitMode);
		}

		protected override void OnChange(bool isOn) {
			base.OnChange (isOn);
			if(isOnChanged){
				if (isOn) {
          Initialize();
        }
			}
		}

		public virtual void Initialize() {
			//データ・リストセット
        	pageListNotAchieved.achievementsRewardList.Initialize(mpb.ed.getAchievementsDataList, true);
			//>>メッセージのみの処理
			bool isNoAchievement = (pageListNotAchieved.achievementsRewardList.achievementsRewards.Count == 0);
			if (isNoAchievement) {
				var categoryName = mpb.ed.GetLanguageData(mpb.ed.getAchievementCategoryTitleId);
				pageListNotAchieved.MessageLabel.text = string.Format(mpb.ed.GetLanguageData("system_786"), categoryName);
			}
			pageListNotAchieved.MessageBox.SetActive(isNoAchievement);
			//<<メッセージのみの処理
		}
	}

	public class PageListAchieved : PageListNotAchieved {
		public PageListAchieved(ManagerPageBase mpb, Transform root) :base(mpb, root){}
		DataPageListNotAchieved pageListAchieved { get { return ampm.dataPageListAchieved; } }
		
		public override bool isOnTransitMode(TransitMode transitMode){
			return (TransitMode.Achievements_PageListAchieved == transitMode);
		}

		public override void Initialize() {
			//データ・リストセット
			pageListAchieved.achievementsRewardList.Initialize(mpb.ed.getAchievementsDataList, false);
			//メッセージのみの処理
			bool isNoAchievement = (pageListAchieved.achievementsRewardList.achievementsRewards.Count == 0);
			if (isNoAchievement) {
				var categoryName = mpb.ed.GetLanguageData(mpb.ed.getAchievementCategoryTitleId);
				pageListAchieved.MessageLabel.text = string.Format(mpb.ed.GetLanguageData("system_785"), categoryName);
			}
			pageListAchieved.MessageBox.SetActive(isNoAchievement);
		}
	}

	public class PageApplyRewardConfirm : PageBase {
		public PageApplyRewardConfirm(ManagerPageBase mpb, Transform root) :base(mpb, root){}

		public override void Start(){
			base.Start();
		}
		
		public override void End(){
			base.End();
		}
		
		public override void Update(){
			base.Update();

			// ページ表示 / 非表示
			if(isOnChanged && isOn){
			}
			if(isTweensOnChanged && !isTweensOn()){
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			return (TransitMode.Achievements_PageApplyRewardConfirm == transitMode);
		}

		protected override void OnChange(bool isOn) {
			base.OnChange (isOn);
		}
	}

	public class PageApplyAllRewardConfirm : PageBase {
		public PageApplyAllRewardConfirm(ManagerPageBase mpb, Transform root) :base(mpb, root){}
		DataPageApplyAllRewardConfirm dataPageApplyAllRewardConfirm { get { return ampm.dataPageApplyAllRewardConfirm; } }

		public override void Start()
		{
			base.Start ();

			// ウィンドウ生成
			if (dataPageApplyAllRewardConfirm.window == null)
			{
				dataPageApplyAllRewardConfirm.CreateWindow (ampm.rootPageApplyAllRewardConfirm, ampm.OnClickkReceiveAllRewardConfirmOk);
				dataPageApplyAllRewardConfirm.SetState(
					ampm.ed.GetLanguageData("ui_present_0006"),
					string.Empty,
					ampm.ed.GetLanguageData("common_name_257")
				);
				dataPageApplyAllRewardConfirm.UpdateUI ();
			}

			dataPageApplyAllRewardConfirm.detailValue.text = dataPageApplyAllRewardConfirm.message;	// 内容テキスト
			dataPageApplyAllRewardConfirm.detailValue.transform.localPosition = new Vector3(0f, 320f);
			dataPageApplyAllRewardConfirm.detailValue.autoResizeBoxCollider = true;
			
			// スクロール表示
			if (dataPageApplyAllRewardConfirm.detailValue.height < dataPageApplyAllRewardConfirm.scrollPanel.baseClipRegion.w)
			{
				// 上・下にスクロールしなくてよい
				dataPageApplyAllRewardConfirm.boxCollider.enabled = false;
			}
			else
			{
				// 上・下にスクロールする
				dataPageApplyAllRewardConfirm.boxCollider.enabled = true;
			}
		
			// システムのコライダーをオン
			CommonManager.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}
		
		public override void End(){
			base.End();

			// システムのコライダーをオフ
			CommonManager.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}
		
		public override void Update(){
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			return (TransitMode.Achievements_PageApplyAllRewardConfirm == transitMode);
		}

		protected override void OnChange(bool isOn) {
			base.OnChange (isOn);
		}
	}

	public class PageReceiveRewardTop : PageBase {
		public PageReceiveRewardTop(ManagerPageBase mpb, Transform root) :base(mpb, root){}
		DataPageRewardTop dataPageRewardTop { get { return ampm.dataPageRewardTop; } }
		protected ExternalData ed{get{ return SingleObject<ExternalData>.instance;}}

		public override void Start(){
			base.Start();
			SingleObject<TutorialManager>.instance.tpm.AddAchievemenListInitEvent(Initialize);
		}
		
		public override void End(){
			base.End();
			SingleObject<TutorialManager>.instance.tpm.RemoveAchievemenListInitEvent(Initialize);
		}
		
		public override void Update(){
			base.Update();
			
			UpdateUI();
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			if(TransitMode.Achievements_PageTopMenu == transitMode)
				return true;

			return false;
		}

		protected override void OnChange(bool isOn) {
			base.OnChange (isOn);
			if(isOnChanged){
				if (isOn) {
          Initialize();
        }
			}
		}
		
		public void UpdateUI(){
			var count = dataPageRewardTop.UnreceivedRewards.Count;
			dataPageRewardTop.UnreceivedCountLabel.text = count.ToString();
			
			var disable = (count > 0) ? false : true;
			dataPageRewardTop.ReceiveButton.ChangeGrayOutMode(disable);
		}
		
		public void Initialize(){
			dataPageRewardTop.UnreceivedRewards.Clear();
			foreach(var achieve in ed.u_achievementList){
				var category = SingleObject<ExternalData>.instance.GetAchievementCategory(achieve.achievement_id);
				if(category == null) continue;
				if(category == ShinobiAchievementsAsset.AchievementsCategory.Tutorial) continue;	// チュートリアルの報酬はこの処理で受け取り不可
				
				var key = new Net.AchievementKeyData(achieve.achievement_id, achieve.daily_date);
				var isCompleted  = SingleObject<ExternalData>.instance.IsCompleteAchievement(key);
				var isReceivined = SingleObject<ExternalData>.instance.IsReceiveAchievement(key);
				if(isCompleted && !isReceivined) dataPageRewardTop.UnreceivedRewards.Add(key);
			}
		}
	}
	
	public class PageReceiveRewardList : PageReceiveRewardTop {
		public PageReceiveRewardList(ManagerPageBase mpb, Transform root) :base(mpb, root){}
		DataPageReceiveRewardList dataPageRewardList { get { return ampm.dataPageRewardList; } }

		public override void Start(){
			base.Start();
			SingleObject<TutorialManager>.instance.tpm.AddAchievemenListInitEvent(Initialize);
		}
		
		public override void End(){
			base.End();
			SingleObject<TutorialManager>.instance.tpm.RemoveAchievemenListInitEvent(Initialize);
		}
		
		public override void Update(){
			base.Update();
			
			UpdateUI();
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			if(TransitMode.Achievements_PageListNotAchieved == transitMode)
				return true;
			return false;
		}

		protected override void OnChange(bool isOn) {
			base.OnChange (isOn);
			if(isOnChanged){
				if (isOn) {
          Initialize();
        }
			}
		}

		protected new void UpdateUI(){
			var count = dataPageRewardList.UnreceivedRewards.Count;
			dataPageRewardList.UnreceivedCountLabel.text = count.ToString();
			
			var disable = (count > 0) ? false : true;
			dataPageRewardList.ReceiveButton.ChangeGrayOutMode(disable);
		}
		
		new public void Initialize(){
			dataPageRewardList.UnreceivedRewards.Clear();
			foreach(var achieve in ed.u_achievementList){
				var category = SingleObject<ExternalData>.instance.GetAchievementCategory(achieve.achievement_id);
				if(category == null) continue;
				if(category != (ShinobiAchievementsAsset.AchievementsCategory)SingleObject<ExternalData>.instance.achieveCategory) continue;	// 現在表示中のカテゴリ以外は処理しない
				
				var key = new Net.AchievementKeyData(achieve.achievement_id, achieve.daily_date);
				var isCompleted  = SingleObject<ExternalData>.instance.IsCompleteAchievement(key);
				var isReceivined = SingleObject<ExternalData>.instance.IsReceiveAchievement(key);
				if(isCompleted && !isReceivined) dataPageRewardList.UnreceivedRewards.Add(key);
			}
		}
	}
	
	private class ReceiveRewardData {
		private int jewel, coin, fp, gemNormal, gemRare, gemSpecial;
		private Dictionary<uint, int> units = new Dictionary<uint, int>();
		private Dictionary<uint, int> gem_limited = new Dictionary<uint, int>();
		private Dictionary<uint, int> g_ticket = new Dictionary<uint, int>();
		private Dictionary<uint, int> lottery = new Dictionary<uint, int>();
		private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

		public void AddReward (ShinobiAchievementsReward reward) {
			if (reward == null) return;

			foreach (var unit in reward.units) {
				AddRewardItem(units, unit.unitId, unit.unitNum);
			}
			AddRewardItem(gem_limited, reward.gem_limited_id, (int)reward.gem_limited_num);
			AddRewardItem(g_ticket, reward.g_ticket_id, (int)reward.g_ticket_num);
			AddRewardItem(lottery, reward.lottery_id, (int)reward.lottery_num);
			jewel += reward.jewel;
			gemSpecial += reward.gemSpecial;
			gemRare += reward.gemRare;
			gemNormal += reward.gemNormal;
			coin += reward.coin;
			fp += reward.fp;
		}

		private void AddRewardItem(Dictionary<uint, int> target, uint id, int num) {
			if (id > 0 && num > 0) {
				if (target.ContainsKey(id)){
					target[id] += num;
				}else{
					target.Add(id, num);
				}
			}
		}

		#region 獲得報酬確認ダイアログに出すメッセージを作る
		public string GetMessage () {
			var sb = new System.Text.StringBuilder();
			
			// ガシャチケット
			foreach(uint id in g_ticket.Keys){
				var message = GetItemMessage(GameConfig.PresentItemType.GashaTicket, g_ticket[id], id);
				sb.Append(message);
			}
			
			// くじチケット
			foreach(uint id in lottery.Keys){
				var message = GetItemMessage(GameConfig.PresentItemType.LotteryTicket, lottery[id], id);
				sb.Append(message);
			}
			
			// 同じ報酬をまとめる
			if (jewel > 0){		 var message = GetItemMessage(GameConfig.PresentItemType.Jewel, jewel); sb.Append(message);}
			if (gemSpecial > 0){ var message = GetItemMessage(GameConfig.PresentItemType.Gem_Special, gemSpecial); sb.Append(message);}
			if (gemRare > 0){	 var message = GetItemMessage(GameConfig.PresentItemType.Gem_Rare, gemRare); sb.Append(message);}
			if (gemNormal > 0){	 var message = GetItemMessage(GameConfig.PresentItemType.Gem, gemNormal); sb.Append(message);}
			if (coin > 0){		 var message = GetItemMessage(GameConfig.PresentItemType.Coin, coin); sb.Append(message);}
			if (fp > 0){		 var message = GetItemMessage(GameConfig.PresentItemType.FriendPoint, fp); sb.Append(message);}
			
			foreach (var id in gem_limited.Keys){
				var message = GetItemMessage(GameConfig.PresentItemType.Gem_Limited, gem_limited[id], id);
				sb.Append(message);
			}

			foreach (uint id in units.Keys) {
				if (id == 0) {continue;}
				var message = GetItemMessage(GameConfig.PresentItemType.Charactor, units[id], id);
				sb.Append(message);
			}
			
			return sb.ToString();
		}

		private string GetItemMessage(GameConfig.PresentItemType type, int num, uint id = 0) {
			var result = string.Empty;
			if(0 >= num) return result;
			result += string.Format("{0} {1}{2}\n", ed.GetItemLanguage((uint)type, id), ed.GetLanguageData("common_name_463"), num);
			return result;
		}
		#endregion
	}
	
	public class PageLockRewardConfirm : PageBase {
		public PageLockRewardConfirm(ManagerPageBase mpb, Transform root) :base(mpb, root){}

		public override void Start(){
			base.Start();
		}
		
		public override void End(){
			base.End();
		}

		public override void Update(){
			base.Update();

			// ページ表示 / 非表示
			if(isOnChanged && isOn){
			}
			if(isTweensOnChanged && !isTweensOn()){
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			return (TransitMode.Achievements_PageLockRewardConfirm == transitMode);
		}

		protected override void OnChange(bool isOn) {
			base.OnChange (isOn);
		}
	}

	public class PageRewardConfirm : PageBase {
		public PageRewardConfirm(ManagerPageBase mpb, Transform root) :base(mpb, root){}

		public override void Start(){
			base.Start();
		}
		
		public override void End(){
			base.End();
		}

		public override void Update(){
			base.Update();

			// ページ表示 / 非表示
			if(isOnChanged && isOn){
			}
			if(isTweensOnChanged && !isTweensOn()){
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			return (TransitMode.Achievements_PageRewardConfirm == transitMode);
		}

		protected override void OnChange(bool isOn) {
			base.OnChange (isOn);
		}
	}

	public class PageReload : PageBase {
		public PageReload(ManagerPageBase mpb, Transform root) :base(mpb, root){}

		public override void Start(){
			base.Start();
		}
		
		public override void End(){
			base.End();
		}
		
		public override void Update(){
			base.Update();

			// ページ表示 / 非表示
			if(isOnChanged && isOn){
				mpb.sm.TransitTo(ampm.reLoadTransitMode);
			}
			if(isTweensOnChanged && !isTweensOn()){
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode){
			return (TransitMode.Achievements_ReloadPage == transitMode);
		}

		protected override void OnChange(bool isOn) {
			base.OnChange (isOn);
		}
		
		public void ReloadPage(TransitMode _mode){
			if(ampm.reLoadTransitMode == TransitMode.Transit_NONE){
				ampm.reLoadTransitMode = _mode;
				mpb.sm.TransitTo(TransitMode.Achievements_ReloadPage);
			}
		}
		
	}

	#endregion

}

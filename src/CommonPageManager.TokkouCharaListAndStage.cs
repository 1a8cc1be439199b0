/*
 * Two nested pages of the common page manager show lists of tokkou characters, either per selected
 * mission or per stage, and one character's stages. Each page's Open stores the transit mode and a
 * rebuild flag, then asks the manager to transit. Later, Update runs Initialize on the frame the
 * page turns on. Initialize builds or refills the scroll list and label, and clears the flag so
 * the list is not rebuilt until the next Open. Start routes the back key to Close. Close either
 * returns to another common page or, for news-banner modes, closes the dialog and redraws the web
 * view.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;

public partial class CommonPageManager : ManagerPageBase
{
	#region 特攻キャラリスト
	public partial class PageTokkouCharaList:PageBase{
		/// <summary>
		/// When no rebuild is pending, Start calls SetCollider to re-arm the existing list's tween
		/// callback. When a rebuild is pending, Initialize calls SetCollider after creating the new
		/// list.
		/// </summary>
		public override void Start ()
		{
			base.Start ();

			//メインページ用のマスク解除
			mpb.sm.SetTransitMaskCollider (false);
			//共通背景用のマスクコライダーの有効化
			cpm.dataPageCommon.SystemColliderEnable (true);

			//戻るボタンにClose処理をさせる
			SingleObject<SceneManager>.instance.ClearBackKeyCallback ();
			// Close runs before the supplied dialog callback here; the stage page calls them in
			// the opposite order.
			Action<Action> backKey = ( dialog ) => {
				Close();
				dialog();
			};
			SingleObject<SceneManager>.instance.SetBackKeyCallback (backKey);

			if(!isInitialize)
				SetCollider ();
		}

		/// <summary>
		/// Returns at once unless Open requested a rebuild; the flag is reset at the end, so the
		/// body runs once per Open.
		/// </summary>
		void Initialize(){
			if(!isInitialize)
				return;

			//[name]使用可能の特攻キャラ
			if (transitMode == TransitMode.Common_TokkouCharaListWithDetail) {
				//詳細
				switch ((GameConfig.StageCategory)mpb.ed.userInfo.selectMissionData.category) {
				case GameConfig.StageCategory.Story:
				case GameConfig.StageCategory.Event:
				case GameConfig.StageCategory.StoryHard:
				case GameConfig.StageCategory.Trial:
				case GameConfig.StageCategory.SideStory:
				case GameConfig.StageCategory.SideStoryHard:
					WithDetailDialog (mpb.ed.userInfo.selectMissionData.stageName, true);
					break;
				case GameConfig.StageCategory.League:
					WithDetailDialog ("common_name_633",false);
					break;
				case GameConfig.StageCategory.Arena:
					WithDetailDialog ("common_name_55",false);
					break;
				case GameConfig.StageCategory.SRoad:
					WithDetailDialog ("common_name_561",false);
					break;
				}
			} else if(transitMode == TransitMode.Common_TokkouCharaListWithStage){
				//ステージ別
				dataTokkouCharaList.validPlace.text = mpb.ed.GetLanguageData ("system_970");

				// Destroys the previous list first so only one list exists under the parent.
				if(infScrlTChara != null){
					GameObject.Destroy(infScrlTChara.gameObject);
				}

				//リストを作る 作ると図と値が遅れるので値だけ先に
				infScrlTChara = ResourceManager.CreateObject<InfScrlTChara>(dataTokkouCharaList.infScrlTCharaWithStagePrefab.gameObject,dataTokkouCharaList.infScrlTCharaParent);
				infScrlTChara.Initialize (new object[]{mpb.ed.tokkouStageInChara});

				SetCollider ();
			}

			isInitialize = false;
		}

		public override void Update ()
		{
			base.Update ();

			// isOnChanged limits this to the frame the page becomes active, not every frame.
			if (isOn && isOnChanged) {
				Initialize ();
			}
		}

		/// <summary>
		/// Formats "system_955" with either the raw word or its translation. For League, the
		/// translated text of "common_name_633" is inserted. When isFriendString is true, the
		/// "system_1037" text is appended, and the combined string becomes the label at 93.
		/// </summary>
		void WithDetailDialog(string commonWord,bool isFriendString){
			StringBuilder builder = CYSAREX.Utility.getBuilderInstance();
			builder.Append(string.Format(mpb.ed.GetLanguageData("system_955"),isFriendString ? commonWord : mpb.ed.GetLanguageData(commonWord)));

			//フレンドかどうか
			if(isFriendString)
				builder.Append(dataTokkouCharaList.validPlace.text = string.Format(mpb.ed.GetLanguageData("system_1037")));

			dataTokkouCharaList.validPlace.text = builder.ToString();

			if(infScrlTChara != null){
				GameObject.Destroy(infScrlTChara.gameObject);
			}

			//リストを作る 作ると図と値が遅れるので値だけ先に
			infScrlTChara = ResourceManager.CreateObject<InfScrlTChara>(dataTokkouCharaList.infScrlTCharaWithDetailPrefab.gameObject,dataTokkouCharaList.infScrlTCharaParent);
			infScrlTChara.Initialize (new object[]{mpb.ed.tokkouCharaInStage});

			SetCollider ();
		}

		public override void End ()
		{
			base.End ();

			//共通画面マスクコライダー無効化
			cpm.dataPageCommon.SystemColliderEnable (false);
		}

		/// <summary>
		/// The same page object serves both list modes.
		/// </summary>
		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_TokkouCharaListWithStage || TransitMode.Common_TokkouCharaListWithDetail == transitMode;
		}

		/// <summary>
		/// Passing false for _isInitialize shows the page again with the list it already holds.
		/// </summary>
		public void Open(TransitMode _transitMode,bool _isInitialize = true){
			transitMode = _transitMode;
			isInitialize = _isInitialize;

			mpb.TransitPage (transitMode);
		}

		public void Close(){
			// Decides from the manager's current transit mode, not this page's stored one.
			TransitMode currnrTransmit = mpb.transitMode;

			//ニュースバナーならブラウザに戻る
			if (TransitMode.Common_NewsTokkouCharaStage == currnrTransmit ||
				TransitMode.Common_NewsTokkouCharaDetail == currnrTransmit) {
				//ダイアログを閉じる
				cm.CloseDialog ();
				SingleObject<WebViewManager>.instance.wvpm.TransitPage(TransitMode.Webview_Webview_Redraw);

				//戻るボタン処理をクリア
				mpb.sm.ClearBackKeyCallback ();
			} else {
				mpb.TransitPage(TransitMode.Common_In);

				//戻るボタン処理をクリア
				mpb.sm.ClearBackKeyCallback ();
			}
		}

		/// <summary>
		/// Turns off item colliders and table movement until the page's show tween finishes.
		/// Assigning the callback replaces any earlier one, so repeated calls do not stack.
		/// </summary>
		void SetCollider(){
			//Showアニメーションのコールバック
			infScrlTChara.scrollList.SetItemsCollider (false);
			infScrlTChara.scrollList.table.SetMoving (false);
			dataTokkouCharaList.pageTween.callWhenTweenIn = () => {
				infScrlTChara.scrollList.SetItemsCollider (true);
				infScrlTChara.scrollList.table.SetMoving (true);
			};
		}
	}
	#endregion

	#region 特攻キャラ画面
	/// <summary>
	/// Serialized scene references used by PageTokkouCharaStage through cpm.
	/// </summary>
	[Serializable]
	public class DataPageTokkouCharaStage{
		//ステージ毎の画面

		public InfScrlTCharaStage InfScrlTCharaStagePrefab;

		public Transform infScrlParent;

		public TCharaListItem TCharaItem;

		public UIGrid buttonGrid;
		public GameObject backButton;

		public UILabel validPlace;

		public Tween pageTween;
	}

	[Serializable]
	public class PageTokkouCharaStage:PageBase{

		/// <summary>
		/// Read through cpm on every access instead of being cached.
		/// </summary>
		private DataPageTokkouCharaStage dataTokkouCharaStage{ get{ return cpm.dataPageTokkouCharaStage;}}

		private InfScrlTCharaStage infScrlTCharaStage;

		/// <summary>
		/// Kept across Open calls, so Update can rebuild from the last character given.
		/// </summary>
		private ExternalData.TokkouCharaWithStage tokkouChara;
		public ExternalData.TokkouCharaWithStage TokkouChara{
			get{ return tokkouChara;}
		}
			
		private bool isInitialize;

		private TransitMode transitMode;

		private ExternalData ed { get{ return SingleObject<ExternalData>.instance; } }

		public PageTokkouCharaStage(ManagerPageBase mpb, Transform root):base(mpb, root){}

		#region 実行フロー
		public override void Start ()
		{
			base.Start ();

			//共通背景用のマスクコライダーの有効化
			cpm.dataPageCommon.SystemColliderEnable (true);
			//ニュースバナーならメインのマスク解除
			if (transitMode == TransitMode.Common_NewsTokkouCharaStage) {
				// Only the news-banner mode clears the main page's transit mask here.
				mpb.sm.SetTransitMaskCollider (false);
			}

			//戻るボタンにClose処理をさせる
			SingleObject<SceneManager>.instance.ClearBackKeyCallback ();
			// The dialog callback runs before Close.
			Action<Action> backKey = ( dialog ) => {
				dialog();
				Close ();
			};
			SingleObject<SceneManager>.instance.SetBackKeyCallback (backKey);

			if(!isInitialize)
				SetCollider ();
		}

		public void Initialize(ExternalData.TokkouCharaWithStage tokkouChara){
			if (!isInitialize) {
				return;
			}

			//ステージ別特攻キャラ
			if (transitMode == TransitMode.Common_NewsTokkouCharaStage) {
				//ニュースバナーの表示
				//戻るボタンを非表示
				dataTokkouCharaStage.backButton.SetActive(false);

				dataTokkouCharaStage.validPlace.text = ed.GetLanguageData ("system_1041");

			} else {
				//戻るボタンを表示
				dataTokkouCharaStage.backButton.SetActive(true);

				dataTokkouCharaStage.validPlace.text = ed.GetLanguageData("system_971");
			}
			dataTokkouCharaStage.buttonGrid.enabled = true;
			dataTokkouCharaStage.buttonGrid.Reposition();

			//リストを作る 作ると図と値が遅れるので値だけ先に
			if(infScrlTCharaStage == null)//キャラによってステージ数が増えるのでボタンは最初に生成したまま
				infScrlTCharaStage = ResourceManager.CreateObject<InfScrlTCharaStage>(dataTokkouCharaStage.InfScrlTCharaStagePrefab.gameObject,dataTokkouCharaStage.infScrlParent);
			infScrlTCharaStage.Initialize (tokkouChara.stages);

			SetCollider ();

			// Shows the character's unit and its valid tokkou in the header item.
			dataTokkouCharaStage.TCharaItem.SetItem (tokkouChara.unit, tokkouChara.validTokkou);
		}

		public override void Update ()
		{
			base.Update ();

			if (isOn && isOnChanged) {
				Initialize (tokkouChara);
			}
		}

		public override void End ()
		{
			base.End ();

			//共通画面マスクコライダー無効化
			cpm.dataPageCommon.SystemColliderEnable (false);
		}

		public override bool isOnTransitMode (TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_TokkouCharaStage || TransitMode.Common_NewsTokkouCharaStage == transitMode;
		}
		#endregion

		#region その他処理
		public void Open(TransitMode _transitMode,ExternalData.TokkouCharaWithStage _tokkouChara){
			// A null character keeps the previous one and skips the rebuild, so the page shows its
			// last content.
			if (_tokkouChara != null) {
				tokkouChara = _tokkouChara;
				isInitialize = true;
			} else {
				isInitialize = false;
			}

			// Stores the mode before transiting, so Start and Initialize see the new mode.
			mpb.TransitPage (transitMode = _transitMode);
		}

		public void Close(){
			// Stage mode goes back to the list page without rebuilding it. News mode closes the
			// dialog and redraws the web view. Any other mode does nothing.
			switch (transitMode) {
			case TransitMode.Common_TokkouCharaStage:
				cm.OpenTokkouCharaListWithStage (false);
				break;
			case TransitMode.Common_NewsTokkouCharaStage:
				cm.CloseDialog ();
				SingleObject<WebViewManager>.instance.wvpm.TransitPage(TransitMode.Webview_Webview_Redraw);
				SingleObject<SceneManager>.instance.ClearBackKeyCallback ();
				break;
			}
		}

		void SetCollider(){
			//Showアニメーションのコールバック
			infScrlTCharaStage.scrollList.SetItemsCollider (false);
			infScrlTCharaStage.scrollList.table.SetMoving (false);
			dataTokkouCharaStage.pageTween.callWhenTweenIn = () => {
				infScrlTCharaStage.scrollList.SetItemsCollider (true);
				infScrlTCharaStage.scrollList.table.SetMoving (true);
			};
		}
		#endregion
	}

	#endregion //特攻

	/// <summary>
	/// Each member has an explicit integer, so casts from stored numbers map to fixed members.
	/// </summary>
	public enum NextStepWindowType{
		Non = 0,		//未定義
		ExceedLimitMix = 1,	//おおまの覚醒の合成
		EvolveMix = 2,		//進化の合成
		Evolve = 3,		//世代限界の進化
		Evolve2 = 4,	//世代限界ではない進化（おおまではRankUp扱い）
		Deg = 5,	//世代限界の限界突破
		ExceedLimit = 6, 	//世代限界ではない限界突破（おおまではRareUp扱い）
		DegExceed = 7, 	//世代限界の覚醒
		Evolve2Exceed = 8,	//世代限界の特別覚醒
		Exception = 9,
	}
}

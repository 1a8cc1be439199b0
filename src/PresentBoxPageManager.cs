/*
 * Runs the present box scene with four pages: a list page, plus one message class reused for the
 * single-receive confirm, bulk-receive confirm and error pages. Each message page is bound to its
 * own TransitMode and label. Start waits for common initialization, registers the pages, and after
 * the scene fade makes the first transition and marks the manager ready. Button handlers only
 * request transitions; each page fills its content in its own Update on the frame it is turned on.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// プレゼントボックス（一覧・受取り確認・一括受取り確認・受取りエラー）のページを管理する
/// 関連するScene：
/// ScenePresentBox(ホームのプレゼントボックスボタンから)
/// </summary>
public class PresentBoxPageManager : ManagerPageBase
{
	public Transform rootPagePresentBoxTop;
	public Transform rootPagePresentBoxConfirm;
	public Transform rootPagePresentBoxAllConfirm;
	public Transform rootPagePresentBoxError;

	/// <summary>
	/// Top
	/// </summary>
	public DataPagePresentBoxTop dataPagePresentBoxTop;
	[Serializable]
	public class DataPagePresentBoxTop
	{
		//プレゼント一覧
		public InfiniteScrollPresentBoxList presentBoxList;
		//プレゼントが無い時のメッセージ
		public GameObject MessageBox;
		public UILabel MessageLabel;
	}

	/// <summary>
	/// Confirm / AllConfirm / Error
	/// </summary>
	public DataPagePresentBoxMessage dataPagePresentBoxConfirm;
	public DataPagePresentBoxMessage dataPagePresentBoxAllConfirm;
	public DataPagePresentBoxMessage dataPagePresentBoxError;
	[Serializable]
	public class DataPagePresentBoxMessage
	{
		//受け取り内容
		public UILabel messageLabel;
	}

	public override void Awake()
	{
		base.Awake();
		this.SetParam(SceneList.ScenePresentBox);
	}

	IEnumerator Start()
	{
		while( !SceneManager.isInitializeCommon ) yield return null;
		pages.AddPage( new PagePresentBoxTop( this, this.rootPagePresentBoxTop ) );
		pages.AddPage( new PagePresentBoxMessage( this, this.rootPagePresentBoxConfirm, TransitMode.PresentBox_Confirm, dataPagePresentBoxConfirm ) );
		pages.AddPage( new PagePresentBoxMessage( this, this.rootPagePresentBoxAllConfirm, TransitMode.PresentBox_AllConfirm, dataPagePresentBoxAllConfirm ) );
		pages.AddPage( new PagePresentBoxMessage( this, this.rootPagePresentBoxError, TransitMode.PresentBox_Error, dataPagePresentBoxError ) );

		cm.SceneFadeOut( () =>{
			// isReady is set only inside the fade callback, after the first transition has been
			// requested.
			TransitPage(CheckStartTransitMode(TransitMode.PresentBox_Top, ed.transitParam));
			this.isReady = true;
			});
	}

	/// <summary>
	/// 一括受取り: 所持上限に収まる分だけ受け取る
	/// </summary>
	public void OnClickAllGetPresent()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Re-reads the receivable list on every press and stores it, because the AllConfirm page
		// later shows its message.
		ed.allPresentBoxListData = ed.getAllPresentBoxList;
		//上限で一つも受け取れない
		if (ed.allPresentBoxListData.getList.Count < 1)
		{
			// No request is sent when nothing fits; the Error page then shows its fixed language
			// text.
			sm.TransitTo(TransitMode.PresentBox_Error);
			return;
		}
		nm.BoxGet(ed.allPresentBoxListData.getList, (Net.CommonData res) =>
		{
			// Any other status leaves the current page in place.
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				sm.TransitTo(TransitMode.PresentBox_AllConfirm);
			}
		});
	}

	/// <summary>
	/// 受取り確認・エラーのOK: 一覧に戻る
	/// </summary>
	public void OnClickPresentBoxOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.PresentBox_Top);
	}

	/// <summary>
	/// 一覧: 開くたびにBOX情報を取得して作り直す
	/// </summary>
	public class PagePresentBoxTop : PageBase
	{
		public PagePresentBoxTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		DataPagePresentBoxTop dataPage { get { return (mpb as PresentBoxPageManager).dataPagePresentBoxTop; } }

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// Requests the list once per opening, on the frame isOnChanged and isOn are both
				// true.
				mpb.nm.BoxList((Net.CommonData res) =>
				{
					if ((StatusCode)res.status_code != StatusCode.OK)
					{
						// On failure, the list and message keep what the previous opening set.
						return;
					}
					var presents = mpb.ed.userInfo.boxListData.u_box.Values.ToList();
					dataPage.presentBoxList.Initialize(mpb, presents);
					bool isNoPresent = (presents.Count < 1);
					if (isNoPresent)
					{
						// The label is written only when the list is empty. MessageBox is shown in
						// that case and hidden otherwise.
						dataPage.MessageLabel.text = mpb.ed.GetLanguageData(LanguageConfig.DialogText.PresentBox_NoList);
					}
					dataPage.MessageBox.SetActive(isNoPresent);
				});
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (TransitMode.PresentBox_Top == transitMode);
		}
	}

	/// <summary>
	/// 受取り確認・一括受取り確認・受取りエラー: 内容を表示してOKで一覧に戻る
	/// </summary>
	public class PagePresentBoxMessage : PageBase
	{
		readonly TransitMode mode;
		readonly DataPagePresentBoxMessage dataPage;

		public PagePresentBoxMessage(ManagerPageBase mpb, Transform root, TransitMode _mode, DataPagePresentBoxMessage _dataPage) : base(mpb, root)
		{
			mode = _mode;
			dataPage = _dataPage;
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				// Text is read when the page opens, so it shows the data current at that moment,
				// such as the list stored by OnClickAllGetPresent.
				dataPage.messageLabel.text = Message();
			}
		}

		string Message()
		{
			switch (mode)
			{
			case TransitMode.PresentBox_Confirm:
				return mpb.ed.getPresentBoxData.message_title;
			case TransitMode.PresentBox_AllConfirm:
				return mpb.ed.allPresentBoxListData.message;
			default:
				// The default covers PresentBox_Error and any other mode, and returns a fixed
				// language string.
				return mpb.ed.GetLanguageData(LanguageConfig.PagePresentBoxError.Gift_Receipt_No);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Each instance appears only for the mode it was built with.
			return (mode == transitMode);
		}
	}
}

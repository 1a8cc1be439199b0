/*
 * Runs a notes scene: Start waits for common initialization, registers a single PageTop, fades in
 * and transits to the top page. PageTop adds frame time to the shared wait field each frame. It
 * leaves automatically once wait exceeds moveTime, or earlier through a click once wait reaches
 * moveLockTime. The title mode it loads depends on EULA agreement, then on a GDPR check that needs
 * a URL status request.
 */
using UnityEngine;
using System.Collections;
using System;

// 注意事項ページ管理クラス
public class NotesPageManager : ManagerPageBase
{
    //--------------------------------------------------------------
    public Transform rootPageTop;
    //------------------------------------
    // Page
    PageTop             pageTop;

	//--------------------------------------------------------------
	[Serializable]
	public class DataNotesPageTop
	{
		/// <summary>
		/// Both values are in seconds, because wait grows by Time.deltaTime. With moveLockTime 1
		/// and moveTime 5, clicks before 1 second do nothing, and after 5 seconds the move happens
		/// on its own.
		/// </summary>
		public float		moveTime;
		public float		moveLockTime;
	}
	public DataNotesPageTop		dataNotesPageTop;
	/// <summary>
	/// Shared with PageTop, which increments it each frame and sets it back to 0 in End.
	/// </summary>
	[HideInInspector] public float wait;

	//======================================================
	// メソッド
	//======================================================

	/// <summary>
	/// 開始.
	/// </summary>
	IEnumerator Start ()
	{
		// Polls once per frame until common initialization is done, so nothing below runs earlier.
		while( SceneManager.isInitializeCommon == false ){
			yield return null;
		}

		//------------------------------------------------------
		// ページ生成登録
		pages.AddPage( pageTop = new PageTop( this, rootPageTop ));

		// フェードイン
		cm.SceneFadeOut(()=>{
			// The transit and isReady both run inside the fade callback, so the manager reports
			// ready only after the first page has been chosen.
			TransitPage( CheckStartTransitMode( TransitMode.Notes_Top, ed.transitParam ));

			isReady  = true;
		});
	}


	public override void Awake()
	{
		base.Awake();

		SetParam( SceneList.SceneNotes );
	}

	public void OnDestroy()
	{
	}



	protected  override void Update ()
	{
		base.Update();

	}

	/// <summary>
	/// pageTop is assigned in Start, so this handler depends on Start having registered the page
	/// first.
	/// </summary>
	public void OnClickMoveNextScene(){
		pageTop.MoveNextScene ();
	}

	//===============================
	class PageTop : PageBase
	{
		public bool isMove = false;
		public PageTop( ManagerPageBase mpb, Transform root ) : base( mpb, root ) {
		}
		public DataNotesPageTop notesPageTop{
			get{
				return npm.dataNotesPageTop;
			}
		}
		//------------------------------------------------------
		public override void	Start()
		{
			base.Start ();
		}
		public override void End(){


			// Resetting here makes the timing start from zero each time the page is entered again.
			npm.wait = 0;
		}
		public void MoveNextScene(){
			if( npm.wait >= notesPageTop.moveLockTime ){
				// The checks run in order: an agreed EULA for the current ruleVersion goes to the
				// agreement check, otherwise an open GDPR agreement goes through LoadGDPR,
				// otherwise tracking starts and the plain title mode loads.
				if( mpb.ed.userInfo.isAgreeEula( mpb.ed.playerParamInfo.ruleVersion ) ){
					mpb.sm.LoadScene( SceneList.SceneTitle, TransitMode.Title_AgreementCheck );
				}else if(mpb.ed.IsOpenGDPRAgreement()){
					LoadGDPR();
				}else {
					AdjustManager.TrackingManualStartGlobal();
					mpb.sm.LoadScene( SceneList.SceneTitle, TransitMode.Title_Title );
				}
			}
		}

		/// <summary>
		/// GDPRの同意ページへ遷移
		/// </summary>
		void LoadGDPR()
		{
			// The connecting overlay opens before the request, and each of the three callback
			// paths closes it after loading a scene.
			cm.pageManager.pageConnecting.Open();

			mpb.nm.GetURLStatusCode((isValid) =>
			{
				if (isValid)
				{
					mpb.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_GDPRAgreementConfirm);
					cm.pageManager.pageConnecting.Close();
				}
				else
				{
					mpb.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title);
					cm.pageManager.pageConnecting.Close();
				}
			}, (e) =>
			{
				mpb.sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title);
				cm.pageManager.pageConnecting.Close();
			});
		}

		public override void Update ()
		{
			base.Update ();
			// Once the automatic move has fired, isMove stays true, so Update neither advances
			// wait nor calls MoveNextScene again.
			if( isMove ){
				return;
			}
			npm.wait += Time.deltaTime;
			// The automatic move uses a strict comparison, while the click gate accepts equality.
			if( npm.wait > notesPageTop.moveTime ){
				isMove = true;
				MoveNextScene ();
			}
		}
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			return TransitMode.Notes_Top == transitMode;
		}

	}
}

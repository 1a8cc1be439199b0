/*
 * Drives the unit menu scene, which holds one page, the unit menu top. Start waits frame by frame
 * until common scene setup finishes, registers the page, then fades the scene and transits to the
 * mode chosen from UnitMenu_Top and ed.transitParam, setting isReady in the fade callback.
 * OnEnable repeats that fade and transit on later re-enables. The page sets battle mode to Normal
 * on start, re-initialises the list scroll when it becomes visible and hides the scroll bar on
 * end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ユニットメニューページ管理スクリプト
public class UnitMenuPageManager : ManagerPageBase {

    [System.Serializable]
	public class DataPageUnitMenu
    {
        public InfiniteScrollUnitMenuList list = null;
	}

	[System.Serializable]
	public class PageUnitMenuTop : PageBase
	{
        public PageUnitMenuTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// Reads dataPageUnitMenu through umpm on each access instead of storing it.
        /// </summary>
        private DataPageUnitMenu pageUnitMenu { get { return umpm.dataPageUnitMenu; } }

        public override void Start()
        {
            base.Start();

            // バトルモード普通
            mpb.ed.battleMode = GameConfig.BattleMode.Normal;
        }

        public override void End()
        {
            // スクロールバーの表示変更
            pageUnitMenu.list.SetActiveScrollBar(false);
        }

        public override void Update()
        {
            base.Update();

            // Both flags must hold, so the scroll resets only on the frame the page turns visible,
            // not every frame.
            if (isOnChanged && isOn) // オン（画面上に見えるとき）
            {
                // スクロールの初期化
                pageUnitMenu.list.InitializeScroll();
            }

            if (isTweensOnChanged && !isTweensOn()) // 終了時
            {
            }
        }

		// 画面遷移状態の取得
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// The page is active only for TransitMode.UnitMenu_Top.
			return TransitMode.UnitMenu_Top == transitMode;
		}

		// 移動(トップページを開く)
		public void Open()
		{
			mpb.sm.TransitTo( TransitMode.UnitMenu_Top, false, false );
		}

		// 更新有りの場合：有効・無効が切り替わるときに呼ばれる
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			
			prevTween = false;
			// The null check lets a page without tweens still switch state.
			if( null != tweens ){
				foreach(Tween twinTarget in tweens ){
					twinTarget.isOn = this.isOn;
				}
			}
		}
	}

	// インスペクタ参照用
	public Transform			    rootPageUnitMenuTop;
    public PageUnitMenuTop		    pageUnitMenuTop;
    public DataPageUnitMenu         dataPageUnitMenu;

	public IEnumerator Start(){

        // 共通機能が初期化するまで待つ
        while (!SceneManager.isInitializeCommon) {
			yield return null;
		}
		
		pages.AddPage( pageUnitMenuTop = new PageUnitMenuTop( this, rootPageUnitMenuTop ) );
		// isStartDone is set only after the page is registered, so OnEnable cannot transit before
		// the page exists.
		isStartDone = true;

        // シーン画層のフェードアウト
        cm.SceneFadeOut( delegate {
			TransitPage( CheckStartTransitMode(
				TransitMode.UnitMenu_Top,
				ed.transitParam
				));
			isReady = true;
        });

        yield break;
	}

    // GameObjectが有効になったとき
    private void OnEnable()
    {
        // 共通機能が初期化した場合のみ
        if (SceneManager.isInitializeCommon && isStartDone) {
            // シーン画層のフェードアウト
            cm.SceneFadeOut(delegate {
                    // On the first enable Unity calls OnEnable before Start, while isStartDone is
                    // false, so only later re-enables reach this transit.
                    TransitPage(CheckStartTransitMode(
                        TransitMode.UnitMenu_Top,
                        ed.transitParam
                        ));
                    isReady = true;
                }
            );
        }
    }

    // クラスが作られたときに最初に呼ばれる
    public override void Awake()
    {
        base.Awake();

        SetParam( SceneList.SceneUnitMenu );
	}

	// 更新
	protected override void Update()
	{
		// 更新
		base.Update();
	}
}

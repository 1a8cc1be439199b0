/*
 * Holds several nested pages of CommonPageManager. The help page splits a localized text at
 * "[(2D)" markers into alternating text and image pieces, loads only the help textures those
 * pieces name, instantiates a label or texture prefab for each piece and stacks them down a
 * clipped panel. The settings page takes a snapshot of the volume sliders and notification flags
 * when it opens. On close it either restores that snapshot or keeps and saves the edited values,
 * and a changed language selection opens a confirm dialog that saves and reloads the boot scene.
 * The exit page and the reward page open through TransitPage, and the reward page fills its dialog
 * from fields that Open sets before the transition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class CommonPageManager : ManagerPageBase
{
    public partial class PageOtherMenuHelpDescription : PageBase
    {
        /// <summary>
        /// Marks whether a piece of help text is shown as a text label or as an image.
        /// </summary>
        public enum ObjectType
        {
            Label,
            Sprite,
        }

        /// <summary>
        /// One piece of the help page: labelString is filled for labels, textureName for images,
        /// and gameObject is set later by CreateHelpDescriptionObject.
        /// </summary>
        public class HelpDescriptionObject
        {
            public ObjectType objectType;
            public GameObject gameObject;
            public string labelString;
            public string textureName;
        }

        /// <summary>
        /// Resets the panel, sets the title and fills parseText and textureNameList from the
        /// localized text, which SetDisplayData then reads. It then loads every HomeHelp texture
        /// whose file name appears among the image names and is not yet cached, one load at a time,
        /// and calls succeeded (if given) only after all of them finish.
        /// </summary>
        private IEnumerator LoadDisplayData(Action succeeded)
        {
            //ここでpanleの位置を初期化
            dataDescription.rootParent.transform.localPosition = new Vector3(-1, 80, 0);
            // The clip offset is reset together with the position so a panel that was scrolled
            // before starts again from its initial view.
            dataDescription.rootParent.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);

            HelpSubDirectory helpSubData = mpb.ed.GetHelpSubData();
            dataDescription.title.text = SingleObject<ExternalData>.instance.GetLanguageData(helpSubData.TitleLangId);

            // Both lists are built from this same string, so image names in parseText line up in
            // order with textureNameList.
            string descriptionText = SingleObject<ExternalData>.instance.GetLanguageData(helpSubData.LangId);
            parseText = this.GetSplitText(descriptionText);
            textureNameList = this.GetTextureNameList(descriptionText);

            // テクスチャの有無にかかわらず、テクスチャ読み込みはここで行うべし。
            List<int> imageIds = mpb.rm.GetTextureIds(ResourceManager.TextureNamesType.HomeHelp);
            // 全テクスチャidは取ったまま本来必要なものだけのテクスチャをロードする
            foreach (int imageId in imageIds)
            {
                string path = mpb.rm.GetTextureAssetName(ResourceManager.TextureNamesType.HomeHelp, imageId);
                // For example, a path "help/pic1.png" gives "pic1", the form used in the text
                // markers and as the cache key.
                string name = System.IO.Path.GetFileNameWithoutExtension(path); //拡張子を除いたテクスチャファイル名
                // このテキストに使ってない画像と読み込み済みの画像は無視
                if (!textureNameList.Contains(name) || mpb.rm.ContainsHelpTexture(name))
                {
                    continue;
                }
                // Each load runs as its own coroutine; this one yields every frame until the load
                // callback sets isDone, so the loads never overlap.
                bool isDone = false;
                GlobalCoroutine.Go(mpb.abrm.LoadHomeHelpTextureCoroutine(imageId, (tex) =>
                {
                    // テクスチャ名でストックしておく
                    mpb.rm.SetHelpTexture(name, tex);
                    isDone = true;
                }));
                while (!isDone)
                {
                    yield return null;
                }
            }

            if (succeeded != null)
            {
                succeeded();
            }
            yield break;
        }



        /// <summary>
        /// テキストの読み込み結果とExternalDataの中身を取得して要素のセットを動的に生成する関数
        /// </summary>
        protected void SetDisplayData()
        {
            // Cleared first so a repeated call does not add a second set of entries.
            HelpDescriptionObjectList.Clear();

            // Index of the next image name expected; it only moves forward when a piece matches
            // it, so images are matched in the order they appear.
            int textureCntNum = 0;

            for (int parseNum = 0; parseNum < parseText.Count; parseNum++)
            {
                var mixture = new HelpDescriptionObject();


                if (textureCntNum < textureNameList.Count)
                {


                    // Worked case: "Intro[(2D)pic1]More" gives parseText ["Intro","pic1","More"]
                    // and textureNameList ["pic1"]; "Intro" differs from "pic1" and becomes a
                    // label, "pic1" matches and becomes a sprite (index goes to 1), and "More"
                    // takes the branch below because every name is used.
                    if (parseText[parseNum] == textureNameList[textureCntNum])
                    {


                        mixture.objectType = ObjectType.Sprite;
                        mixture.textureName = textureNameList[textureCntNum];

                        textureCntNum++;
                    }
                    else
                    {
                        mixture.labelString = parseText[parseNum];
                        mixture.objectType = ObjectType.Label;
                    }

                }
                else
                {
                    mixture.labelString = parseText[parseNum];
                    mixture.objectType = ObjectType.Label;
                }



                HelpDescriptionObjectList.Add(mixture);
            }

            // Prefabs are created now, but heights and positions are applied by the coroutine, so
            // they are set only after this method returns.
            CreateHelpDescriptionObject(HelpDescriptionObjectList);

            // Runs as a coroutine because sizing must wait until each label has switched to its
            // language font.
            GlobalCoroutine.Go(ResizeHelpDescriptionObject());
        }

        /// <summary>
        /// Splits at every "[(2D)" and then at every "]", flattening the pieces in order. Empty
        /// pieces are dropped, so empty or marker-only text gives fewer pieces. Any "]" in plain
        /// text also cuts a label in two.
        /// </summary>
        private List<string> GetSplitText(string text)
        {
            List<string> splitList = new List<string>();

            // "Intro[(2D)pic1]More" becomes ["Intro", "pic1]More"], and the inner split turns the
            // second part into "pic1" and "More".
            string[] splitText = text.Split(new string[] { "[(2D)" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string SplitString in splitText)
            {
                string[] splitString2 = (SplitString.Split(new string[] { "]" }, StringSplitOptions.RemoveEmptyEntries));
                for (int cnt = 0; cnt < splitString2.Length; cnt++)
                {
                    splitList.Add(splitString2[cnt]);
                }

            }


            return splitList;
        }

        /// <summary>
        /// Returns only the image names, in text order, for matching in SetDisplayData and for
        /// choosing which textures LoadDisplayData loads.
        /// </summary>
        private List<string> GetTextureNameList(string text)
        {
            List<string> splitList = new List<string>();

            string[] splitText = text.Split(new string[] { "[(2D)" }, StringSplitOptions.RemoveEmptyEntries);

            // Index 0 is the text before the first marker and is skipped, unless the text begins
            // with a marker. Only the part of each later piece before its "]" is an image name,
            // so "Intro[(2D)pic1]More" gives just "pic1".
            for (int Num = text.StartsWith("[(2D)", StringComparison.Ordinal) ? 0 : 1; Num < splitText.Length; Num++)
            {
                // When the piece has no "]", the whole rest of the piece is taken as the name.
                string SplitString = splitText[Num].Split(new string[] { "]" }, StringSplitOptions.RemoveEmptyEntries)[0];

                splitList.Add(SplitString);
            }


            return splitList;
        }
        /// <summary>
        /// The choice between label and texture is made by whether textureName is null, not by
        /// objectType. Each created object is written back into its entry for the resize coroutine.
        /// </summary>
        private void CreateHelpDescriptionObject(List<HelpDescriptionObject> _helpDescriptionList)
        {
            for (int cnt = 0; cnt < _helpDescriptionList.Count; cnt++)
            {
                if (_helpDescriptionList[cnt].textureName == null)
                {
                    _helpDescriptionList[cnt].gameObject = CreateHelpLabel(_helpDescriptionList[cnt].labelString);
                }
                else
                {
                    _helpDescriptionList[cnt].gameObject = CreateHelpTexture(_helpDescriptionList[cnt].textureName);
                }
            }
        }

        /// <summary>
        /// Waits for label fonts, then gives each element a collider as wide as the panel and as
        /// tall as the element. If the summed heights stay under the panel's clip value, all
        /// colliders are removed. Finally, each element is placed directly below the one before it.
        /// </summary>
        private IEnumerator ResizeHelpDescriptionObject()
        {
            int itemSizeSum = 0;
            // ここで、ラベルのフォントが言語に合わせて切り替わるまで待機しておく
            {
                // Labels are awaited one after another; elements without a UILabel are not waited
                // on.
                for (int cnt = 0; cnt < HelpDescriptionObjectList.Count; ++cnt)
                {
                    var uiLabel = HelpDescriptionObjectList[cnt].gameObject.GetComponent<UILabel>();
                    if (uiLabel != null)
                    {
                        while (!uiLabel.isOnChangedLanguageFont())
                        {
                            yield return null;
                        }
                    }
                }
            }
            for (int cnt = 0; cnt < HelpDescriptionObjectList.Count; cnt++)
            {
                // An element that has neither a UILabel nor a UITexture keeps a height of 0.
                float boxColliderHeight = 0;

                //ラベルのとき
                if (HelpDescriptionObjectList[cnt].gameObject.GetComponent<UILabel>() != null)
                {
                    // ターゲットとなるラベル取得
                    UILabel label = HelpDescriptionObjectList[cnt].gameObject.GetComponent<UILabel>();
                    // wrapモードに設定&最大幅の設定
                    LabelTextWrap.UILabelWrap(label);
                    // 1ピクセル対応にするためにMakePixelPerfe
                    label.MakePixelPerfect();

                    // The label is wrapped and made pixel perfect first, so its height already
                    // reflects the wrapped line count.
                    boxColliderHeight = label.localSize.y;

                }

                //テクスチャのとき
                if (HelpDescriptionObjectList[cnt].gameObject.GetComponent<UITexture>() != null)
                {
                    // ターゲットとなるテクスチャ取得
                    UITexture texture = HelpDescriptionObjectList[cnt].gameObject.GetComponent<UITexture>();

                    texture.MakePixelPerfect();
                    boxColliderHeight = texture.localSize.y;
                }

                // Both prefabs are expected to carry a BoxCollider, since it is used here without
                // a null check.
                var baseBg = HelpDescriptionObjectList[cnt].gameObject.GetComponent<BoxCollider>();

                // Centering at minus half the height makes the collider extend downward from the
                // element's origin; a height of 120 gives center y -60 and size y 120.
                baseBg.center = new Vector3(0, -boxColliderHeight / 2, 0);
                baseBg.size = new Vector3(dataDescription.rootParent.GetComponent<UIPanel>().width, boxColliderHeight, 1);
                // Each height is truncated to an int before it is added, so fractional heights are
                // slightly undercounted.
                itemSizeSum += ((int)HelpDescriptionObjectList[cnt].gameObject.GetComponent<BoxCollider>().size.y);

            }
          
            if (itemSizeSum <  dataDescription.rootParent.GetComponent<UIPanel>().baseClipRegion.y)
            {
                // 表示範囲に収まる場合はスクロール用のコライダを外す
                for (int cnt = 0; cnt < HelpDescriptionObjectList.Count; cnt++)
                {
                    // Unity destroys components at the end of the frame, and the layout below uses
                    // UIWidget heights, not the colliders.
                    UnityEngine.Object.Destroy(HelpDescriptionObjectList[cnt].gameObject.GetComponent<BoxCollider>());
                }
            }

            // 要素の配置
            int height = 0;
            UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();

            // The first element keeps the y of 0 set at creation. Each later one goes at minus the
            // summed widget heights of all earlier ones, so heights 40 and 100 put the second
            // element at -40 and the third at -140.
            for (int cnt = 1; cnt < HelpDescriptionObjectList.Count; cnt++)
            {
                height += HelpDescriptionObjectList[cnt - 1].gameObject.GetComponent<UIWidget>().height;
                HelpDescriptionObjectList[cnt].gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, -height, 0);

            }
            yield break;
        }

        /// <summary>
        /// Creates one text element under the panel root; its final y is set later by
        /// ResizeHelpDescriptionObject.
        /// </summary>
        private GameObject CreateHelpLabel(string description)
        {
            GameObject intantiateObject = UnityEngine.Object.Instantiate(dataDescription.descriptionLabelPrehab) as GameObject;
            intantiateObject.transform.parent = dataDescription.rootParent.transform;
            // Assigning transform.parent keeps the world scale, so the local scale is reset to one
            // to match the panel.
            intantiateObject.transform.localScale = Vector3.one;

            UIPanel uiPanel = dataDescription.rootParent.GetComponent<UIPanel>();

            UILabel label = intantiateObject.GetComponent<UILabel>();

            // X is the panel's clip center and y starts at 0.
            label.transform.localPosition = new Vector3(uiPanel.finalClipRegion.x, 0);

            label.text = description;

            return intantiateObject;
        }

        /// <summary>
        /// Creates one image element under the panel root and hands the texture name to
        /// HelpTexture.GetTexture, which sets up the image for that name.
        /// </summary>
        private GameObject CreateHelpTexture(string texName)
        {
            GameObject intantiateObject = (GameObject)UnityEngine.Object.Instantiate(dataDescription.helpTexturePrehab);
            intantiateObject.transform.parent = dataDescription.rootParent.transform;
            intantiateObject.transform.localScale = UnityEngine.Vector3.one;

            HelpTexture uiTextureLocal = intantiateObject.GetComponent<HelpTexture>();

            UIPanel uiPanel = dataDescription.rootParent.GetComponent<UIPanel>();

            uiTextureLocal.GetTexture(texName);

            intantiateObject.transform.localPosition = new Vector3(uiPanel.finalClipRegion.x, 0);


            return intantiateObject;
        }
    }

    /// <summary>
    /// その他メニューのセッティング情報とロジックを保有するデータ
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuSetting : CommonDialogSetting
    {
        /// <summary>
        /// タブ切り替え時に生成・破棄
        /// </summary>
        public GameObject pageContents;

        /// <summary>
        /// システム設定・言語設定タブ切り替えの見た目を保有するオブジェクト
        /// </summary>
        public GameObject modeChangeObject;

        /// <summary>
        /// システム設定タブ切り替えボタン
        /// </summary>
        public CommonButtonSetting systemButton;

        /// <summary>
        /// 言語設定タブ切り替えボタン
        /// </summary>
        public CommonButtonSetting languageButton;

        /// <summary>
        /// システム設定タブの内容を持つオブジェクト
        /// </summary>
        public GameObject SystemObject;

        /// <summary>
        /// 言語設定タブの内容を持つオブジェクト
        /// </summary>
        public GameObject LanguageObject;

        /// <summary>
        /// BGMスライダー
        /// </summary>
        public UISlider BgmSlider;

        /// <summary>
        /// SEスライダー
        /// </summary>
        public UISlider SeSlider;

        /// <summary>
        /// ボリュームスライダー
        /// </summary>
        public UISlider VoiceSlider;

        /// <summary>
        /// プッシュ通知オブジェクトの大元
        /// </summary>
        public GameObject pushObject;

        /// <summary>
        /// プッシュ通知ONボタン
        /// </summary>
        public CommonButtonSetting pushOnButton;

        /// <summary>
        /// プッシュ通知OFFボタン
        /// </summary>
        public CommonButtonSetting pushOffButton;

        /// <summary>
        /// ストーリー再生オブジェクトの大元
        /// </summary>
        public GameObject storyObject;

        /// <summary>
        /// ストーリー再生ONボタン
        /// </summary>
        public CommonButtonSetting storyPlayOnButton;

        /// <summary>
        /// ストーリー再生OFFボタン
        /// </summary>
        public CommonButtonSetting storyPlayOffButton;

        /// <summary>
        /// オート挑戦復帰通知オブジェクトの大元
        /// </summary>
        public GameObject pvpNoticeObject;

        /// <summary>
        /// オート挑戦復帰通知onボタン
        /// </summary>
        public CommonButtonSetting pvpNoticeOnButton;

        /// <summary>
        /// オート挑戦復帰通知offボタン
        /// </summary>
        public CommonButtonSetting pvpNoticeOffButton;

        /// <summary>
        /// 閉じるボタンの位置調整済みか
        /// </summary>
        public bool isAdjust = false;

        /// <summary>
        /// 言語選択スライドのスクロール親
        /// </summary>
        public InfiniteScrollSelectLanguageList languageList;

        /// <summary>
        /// 言語設定でOKを押して、もう一度言語確認ダイアログを表示中、常時コライダをONにして処理を返さない
        /// </summary>
        public BoxCollider maskCollider;

        /// <summary>
        /// 描画しないで状態を保持する要素
        /// </summary>
        [HideInInspector]
        public float originalWindowY;
        /// <summary>
        /// Last value passed to SetWindowMode; it drives the gray-out of the language button.
        /// </summary>
        [HideInInspector]
        public bool isLanguage;
        /// <summary>
        /// Last value passed to SetWindowMode; it controls whether the push and story rows are
        /// shown.
        /// </summary>
        [HideInInspector]
        public bool isPushEnable;
        
        /// <summary>
        /// システム設定＋言語設定の表示モードを切り替える
        /// </summary>
        public void SetWindowMode(bool _isLanguage, bool _isPushEnable)
        {
			// Both positions are copied as structs, changed in the steps below and written back
			// only at the end.
			var baseBgPos = window.baseBg.transform.localPosition;
			var pageContentsPos = this.pageContents.transform.localPosition;

            // The tab switcher is hidden on the Japan ROM or when fewer than two languages exist,
            // and the window then shrinks by 1.4 system-button heights. A button height of 60
            // gives a shrink of 84 and a page y of -53 + 42 = -11.
            var langCnt = ed.rm.getLanguageList.Count();
            bool isOnlyLanguage = (SystemConfig.isJapanRom || (langCnt < 2));
            // Both branches put the window at y -53; only the one that hides the tabs also shifts
            // the page by half the shrink.
            const int margin = -53;
            if (isOnlyLanguage)
            {
                // ＪＰロムか言語種類が一つの場合は言語設定タブは非表示
                this.modeChangeObject.SetActive(false);
                var shrink = (int)(this.systemButton.height * 1.4f);

                // 高さを設定
                window.baseBg.height = this.originalHeight - shrink;

                // ウィンドウの位置を設定
                baseBgPos.y = margin;

                // ページも高さ分ずらす
                pageContentsPos.y = margin + shrink * 0.5f;
            }
            else
            {
                // 通常のサイズで表示
                this.modeChangeObject.SetActive(true);

                // 高さを設定
                window.baseBg.height = this.originalHeight;

                baseBgPos.y = margin;
				pageContentsPos.y = margin;
			}

            isLanguage = _isLanguage;
            languageButton.ChangeGrayOutMode(isLanguage);

            isPushEnable = _isPushEnable;
            pushObject.gameObject.SetActive(isPushEnable);

            storyObject.gameObject.SetActive(isPushEnable);
            // Without push, the push and story rows are hidden and 2.5 button heights are removed
            // using integer math; height 60 removes 150 and height 61 removes 152.
            if (!isPushEnable)
            {
                var shrink = pushOnButton.height * 2 + pushOnButton.height / 2;
                window.baseBg.height = window.baseBg.height - shrink;

                //通知がないなら表示しない
            }

            // The auto-challenge notice row is hidden in the battle scene, yet one button height
            // is added back in every case.
            pvpNoticeObject.gameObject.SetActive(ed.transitParamScene != EnumExtensions.ToStringFromEnum(SceneList.SceneBattle));
            var expand = pvpNoticeOnButton.height;
            window.baseBg.height = window.baseBg.height + expand;

            // isAdjust makes the close-button shift happen only once over repeated calls.
            // Mathf.RoundToInt(16.5f) rounds half to even, so both anchors move by 16.
            if (!isAdjust)
            {
                CommonButton closeButton = window.buttons[0];

                closeButton.baseBg.topAnchor.absolute -= Mathf.RoundToInt(16.5f);
                closeButton.baseBg.bottomAnchor.absolute -= Mathf.RoundToInt(16.5f);


                isAdjust = true;
            }

            //3レイヤー分の合計値を計算
            int temp = 0;
            // The loop sums 1 + 2 + 3 = 6, so with thumbSize 11 the window loses 66 and the page
            // moves up by 11.
            for (int Num = 0; Num < 3; Num++)
            {
                temp += Num + 1;
            }


            //ここで、つまみ分の数値の調整
            float thumbSize = 11.0f;

            var shrinkThumbSize = (int)(temp * thumbSize);
            window.baseBg.height -= shrinkThumbSize;

            pageContentsPos.y += thumbSize;

            // サイズ調整
            windowBg.height = window.baseBg.height;

            // 位置調整
            window.baseBg.transform.localPosition = baseBgPos;

            this.pageContents.transform.localPosition = pageContentsPos;
        }
    }
    /// <summary>
    /// Runs the settings dialog. Open takes a snapshot of the values, and End either restores that
    /// snapshot or keeps and saves the edits, depending on isOkClick.
    /// </summary>
    [Serializable]
    public class PageOtherMenuSetting : PageBase
    {
        /// <summary>
        /// Voice hides both the system and language content and grays out both tab buttons.
        /// </summary>
        public enum SettingMode
        {
            System,
            Language,
            Voice,
        }

        /// <summary>
        /// システム設定か言語設定かのモード
        /// </summary>
        private SettingMode settingMode;

        //開始時の設定音量保持用
        private float startBgmValue;

        //開始時の設定音量保持用
        private float startSeValue;
        //開始時の設定音量保持用
        private float startVoiceValue;
        //開始時の設定通知保持用
        private bool startIsPush;

        /// <summary>
        /// 開始時の設定通知保持用
        /// </summary>
        private bool startIsStoryPlay;

        /// <summary>
        /// オート挑戦復帰通知保持用
        /// </summary>
        private bool startIsLocalPush;

        //変更時の設定音量保持用
        private float currentBgmValue;

        //変更時の設定音量保持用
        private float currentSeValue;
        //変更時の設定音量保持用
        private float currentVoiceValue;
        //変更時の設定通知保持用
        private bool currentIsPush;

        /// <summary>
        /// 変更時の設定通知保持用
        /// </summary>
        private bool currentIsStoryPlay;

        /// <summary>
        /// オート挑戦復帰通知保持用
        /// </summary>
        private bool currentIsLocalPush;

        //OK押したか
        [HideInInspector]
        public bool isOkClick;

        /// <summary>
        /// Holds the wrapped OK callback from Open, which clears the back-key callback before
        /// calling the caller's action.
        /// </summary>
        [HideInInspector]
        public System.Action callback;

        /// <summary>
        /// When true, Start returns to the System tab; the "No" branch of the confirm dialog clears
        /// it so the next Start keeps the current tab, and Start sets it back to true.
        /// </summary>
        bool doModeReset;


        /// <summary>
        /// Sliders are set from the saved user values as soon as the page is built.
        /// </summary>
        public PageOtherMenuSetting(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            SetVolumeSlider();
            doModeReset = true;
        }

        /// <summary>
        /// Read through cpm on every access rather than cached.
        /// </summary>
        DataPageOtherMenuSetting pageOtherMenuSetting { get { return cpm.dataPageOtherMenuSetting; } }

        //最初にセットされる値
        public override void Start()
        {
            base.Start();

            cpm.dataPageCommon.FooterColliderEnable(true);

            if (doModeReset)
            {
                settingMode = SettingMode.System;
            }

            // The list starts from the saved language, and Update treats any difference from it as
            // a change that needs confirmation.
            pageOtherMenuSetting.languageList.Initialize(mpb.ed.rm.getLanguageList, mpb.ed.userInfo.language);
            pageOtherMenuSetting.languageList.SetActiveScrollBar(true);

            SetSettingWindow();

            // Turning the mask off here arms the language check in Update again.
            this.pageOtherMenuSetting.maskCollider.enabled = false;

            this.isOkClick = false;

            this.doModeReset = true;

        }

        //一番最後にセットされる値
        public override void End()
        {
            base.End();

            cpm.dataPageCommon.FooterColliderEnable(false);

            //スクロールバーのOFF
            pageOtherMenuSetting.languageList.SetActiveScrollBar(false);

            // Cancel path: the sliders and flags go back to the snapshot, the snapshot becomes the
            // current values and these are applied, so nothing changes. OK path: the edited values
            // are read, applied and saved.
            if (!isOkClick)
            {
                //スライダーの値は戻る
                RestoreSliderToStartValue();

                //開始時の通知を現在の値とする
                SetCurrentValueAsStartValue();

                //ボリューム用の値を現在の値とする
                UpdateVolumeToCurrentValue();
            }

            else
            {
                //ボタンの値を保存する
                GetCurrentValue();

                //ボリューム用の値を現在の値とする
                UpdateVolumeToCurrentValue();

                //ユーザーデータを保存する
                mpb.ed.userInfo.Save(0);
            }
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
            }

            if (isTweensOnChanged && !isTweensOn())
            {
            }

            {
                //言語指定は変わったら確認して画面ロードするまで保留
                if (!pageOtherMenuSetting.maskCollider.enabled && mpb.ed.userInfo.language != pageOtherMenuSetting.languageList.selectLanguage)
                {
                    // StartCoroutine runs DelayOpenConfirmDialog up to its first yield at once,
                    // and that part turns the mask on, so later frames fail this check and only
                    // one dialog opens.
                    mpb.StartCoroutine(this.DelayOpenConfirmDialog(0.2f, SettingMode.Language));
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Common_OtherMenu_Setting;
        }

        /// <summary>
        /// The OK action is wrapped so the back-key callback is cleared before it runs, and the
        /// same wrapper is registered for the back key.
        /// </summary>
        public void Open(bool _isLanguage, bool _isPushEnable, System.Action _okCallback)
        {
            System.Action callback = () => {
                SingleObject<SceneManager>.instance.ClearBackKeyCallback();
                _okCallback();
            };
            SingleObject<SceneManager>.instance.SetBackKeyCallback(callback);

            // The window is built only on the first Open; its original y and the 240 by 88 close
            // button size are set only then.
            if (pageOtherMenuSetting.window == null)
            {
                pageOtherMenuSetting.CreateWindow(cpm.rootPageOtherMenuSetting, cpm.OnClickSettingOkButton, null);
                pageOtherMenuSetting.SetState("", "", cm.ed.GetLanguageData("common_name_240"));

                this.pageOtherMenuSetting.originalWindowY = this.pageOtherMenuSetting.windowBg.transform.localPosition.y;

                this.pageOtherMenuSetting.window.buttons[0].baseBg.width = 240;
                this.pageOtherMenuSetting.window.buttons[0].baseBg.height = 88;

                pageOtherMenuSetting.UpdateUI();
            }

            pageOtherMenuSetting.SetWindowMode(_isLanguage, _isPushEnable);

            // The snapshot is taken on every Open, before the transition, so End can compare
            // against the values shown when the dialog appeared.
            SetStartValue();

            this.isOkClick = false;
            this.callback = callback;

            mpb.TransitPage(TransitMode.Common_OtherMenu_Setting);
        }

        public void Close()
        {
            cm.CloseDialog();
        }

        /// <summary>
        /// Passes the open or closed state to every tween and resets prevTween.
        /// </summary>
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;
            prevTween = false;
            if (tweens != null)
            {
                foreach (Tween tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }


        /// <summary>
        /// 開始時のスライダーと通知設定の値を保持する
        /// </summary>
        public void SetStartValue()
        {
            startBgmValue = pageOtherMenuSetting.BgmSlider.value;
            startSeValue = pageOtherMenuSetting.SeSlider.value;
            startVoiceValue = pageOtherMenuSetting.VoiceSlider.value;
            startIsPush = mpb.ed.userInfo.isPush;
            startIsStoryPlay = mpb.ed.userInfo.isStoryPlay;
            startIsLocalPush = mpb.ed.userInfo.isLocalPush;
        }

        /// <summary>
        /// スライダーと通知設定を開始時の値に戻す
        /// </summary>
        public void RestoreSliderToStartValue()
        {
            pageOtherMenuSetting.BgmSlider.value = startBgmValue;
            pageOtherMenuSetting.SeSlider.value = startSeValue;
            pageOtherMenuSetting.VoiceSlider.value = startVoiceValue;
            mpb.ed.userInfo.isPush = startIsPush;
            mpb.ed.userInfo.isStoryPlay = startIsStoryPlay;
            mpb.ed.userInfo.isLocalPush = startIsLocalPush;
        }

        /// <summary>
        /// 開始時の値を設定中の値とします
        /// </summary>
        public void SetCurrentValueAsStartValue()
        {
            currentBgmValue = startBgmValue;
            currentSeValue = startSeValue;
            currentVoiceValue = startVoiceValue;
            currentIsPush = startIsPush;
            currentIsStoryPlay = startIsStoryPlay;
            currentIsLocalPush = startIsLocalPush;
        }

        /// <summary>
        /// 現在のスライダーの値を設定中の値として変数に入れます
        /// </summary>
        public void GetCurrentValue()
        {
            currentBgmValue = pageOtherMenuSetting.BgmSlider.value;
            currentSeValue = pageOtherMenuSetting.SeSlider.value;
            currentVoiceValue = pageOtherMenuSetting.VoiceSlider.value;
            currentIsPush = mpb.ed.userInfo.isPush;
            currentIsStoryPlay = mpb.ed.userInfo.isStoryPlay;
            currentIsLocalPush = mpb.ed.userInfo.isLocalPush;
        }

        /// <summary>
        /// ユーザーデータにスライダーの" Current "な（変数に保存された）値を適用。再生要素にも適用。
        /// </summary>
        public void RestoreCurrentValue()
        {
            pageOtherMenuSetting.BgmSlider.value = currentBgmValue;
            pageOtherMenuSetting.SeSlider.value = currentSeValue;
            pageOtherMenuSetting.VoiceSlider.value = currentVoiceValue;
            mpb.ed.userInfo.isPush = currentIsPush;
            mpb.ed.userInfo.isStoryPlay = currentIsStoryPlay;
            mpb.ed.userInfo.isLocalPush = currentIsLocalPush;
        }

        /// <summary>
        /// 設定中の値を音量と通知設定に反映する
        /// </summary>
        public void UpdateVolumeToCurrentValue()
        {
            if (mpb.ed.userInfo.bgm != currentBgmValue)
            {
                mpb.ed.setBgmVolume = currentBgmValue;
            }
            if (mpb.ed.userInfo.se != currentSeValue)
            {
                mpb.ed.setSEVolume = currentSeValue;
            }
            if (mpb.ed.userInfo.voice != currentVoiceValue)
            {
                mpb.ed.setVoiceVolume = currentVoiceValue;
            }
            mpb.ed.userInfo.isPush = currentIsPush;
            mpb.ed.userInfo.isStoryPlay = currentIsStoryPlay;
            mpb.ed.userInfo.isLocalPush = currentIsLocalPush;
        }

        /// <summary>
        /// 現在の設定に従ってスライダーの値を合わせる
        /// </summary>
        public void SetVolumeSlider()
        {
            // Without user info, all three sliders default to full volume 1.0.
            if (mpb.ed.userInfo != null)
            {
                pageOtherMenuSetting.BgmSlider.value = mpb.ed.userInfo.bgm;
                pageOtherMenuSetting.SeSlider.value = mpb.ed.userInfo.se;
                pageOtherMenuSetting.VoiceSlider.value = mpb.ed.userInfo.voice;
            }
            else
            {
                pageOtherMenuSetting.BgmSlider.value = 1.0f;
                pageOtherMenuSetting.SeSlider.value = 1.0f;
                pageOtherMenuSetting.VoiceSlider.value = 1.0f;
            }
        }

        /// <summary>
        /// 設定でプッシュ通知の状態が変更されたかチェック
        /// </summary>
        public bool IsChangePushSetting()
        {
            // Only the push flag is compared with its snapshot; story and local push are not
            // checked.
            if (this.mpb.ed.userInfo.isPush == this.startIsPush)
            {
                return false;
            }
            return true;
        }

        //システム設定か言語設定の表示を切り替えて設定します
        private void SetSettingWindow()
        {
            // The System tab shows the close button and uses lower positions in the battle scene
            // (-127 and 213 instead of -10 and 330); it also redraws the sliders and the three
            // toggle pairs from the user data. The Language and Voice tabs hide the close button.
            switch (this.settingMode)
            {
                case SettingMode.System:
                    {
                        this.pageOtherMenuSetting.window.buttons[0].gameObject.SetActive(true);
                        this.pageOtherMenuSetting.SystemObject.SetActive(true);
                        this.pageOtherMenuSetting.LanguageObject.SetActive(false);

                        var posy = mpb.ed.transitParamScene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle) ? -127f : -10f;
                        this.pageOtherMenuSetting.SystemObject.transform.localPosition = new Vector3(0, posy);

                        // 言語表示を隠す時は上へ
                        var posy2 = mpb.ed.transitParamScene == EnumExtensions.ToStringFromEnum(SceneList.SceneBattle) ? 213f : 330f;
                        this.pageOtherMenuSetting.modeChangeObject.transform.localPosition = new Vector3(0, posy2);

                        this.pageOtherMenuSetting.systemButton.SetButtonType(CommonButtonSetting.ButtonType.orange, true);
                        this.pageOtherMenuSetting.languageButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
                        SetVolumeSlider();
                        SetSettingPushNofication();
                        SetSettingStoryPlayButton();
                        SetSettingPVPNoticeButton();
                        break;
                    }
                case SettingMode.Language:
                    {
                        this.pageOtherMenuSetting.window.buttons[0].gameObject.SetActive(false);
                        this.pageOtherMenuSetting.SystemObject.SetActive(false);
                        this.pageOtherMenuSetting.LanguageObject.SetActive(true);
                        this.pageOtherMenuSetting.systemButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
                        this.pageOtherMenuSetting.languageButton.SetButtonType(CommonButtonSetting.ButtonType.orange, true);
                        break;
                    }
                case SettingMode.Voice:
                    {
                        this.pageOtherMenuSetting.window.buttons[0].gameObject.SetActive(false);
                        this.pageOtherMenuSetting.SystemObject.SetActive(false);
                        this.pageOtherMenuSetting.LanguageObject.SetActive(false);
                        this.pageOtherMenuSetting.systemButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
                        this.pageOtherMenuSetting.languageButton.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false);
                        break;
                    }
            }
        }

        //システムの表示にする
        public void SetSystemWindow()
        {
            // Returns early when the tab is already System, so nothing is redrawn.
            if (settingMode == SettingMode.System)
            {
                return;
            }
            settingMode = SettingMode.System;
            SetSettingWindow();
        }
        //言語の表示にする
        public void SetLanguageWindow()
        {
            if (settingMode == SettingMode.Language)
            {
                return;
            }
            settingMode = SettingMode.Language;
            SetSettingWindow();
        }
        //ボイスの表示にする
        public void SetVoiceWindow()
        {
            if (settingMode == SettingMode.Voice)
            {
                return;
            }
            settingMode = SettingMode.Voice;
            SetSettingWindow();
        }
        //Pushの設定変更
        public void SetPushState(bool pushState)
        {
            // An unchanged value is ignored; a new value is written to the user data and its
            // buttons are redrawn.
            if (mpb.ed.userInfo.isPush == pushState)
            {
                return;
            }
            mpb.ed.userInfo.isPush = pushState;
            SetSettingPushNofication();
        }
        //Pushの見た目の変更
        private void SetSettingPushNofication()
        {
            SetSettingTogglePairButtun(pageOtherMenuSetting.pushOnButton, pageOtherMenuSetting.pushOffButton, mpb.ed.userInfo.isPush);
        }

        /// <summary>
        /// ストーリー再生の設定変更
        /// </summary>
        public void SetStoryState(bool storyState)
        {
            // Same pattern as SetPushState, for the story playback flag.
            if (mpb.ed.userInfo.isStoryPlay == storyState)
            {
                return;
            }
            mpb.ed.userInfo.isStoryPlay = storyState;
            SetSettingStoryPlayButton();
        }

        /// <summary>
        /// ストーリー再生の見た目の変更
        /// </summary>
        private void SetSettingStoryPlayButton()
        {
            SetSettingTogglePairButtun(pageOtherMenuSetting.storyPlayOnButton, pageOtherMenuSetting.storyPlayOffButton, mpb.ed.userInfo.isStoryPlay);
        }

        /// <summary>
        /// オート挑戦復帰通知の設定変更
        /// </summary>
        public void SetPVPNoticeState(bool state)
        {
            // The change goes to the local notification manager, and the buttons are then redrawn
            // from userInfo.isLocalPush, not from state.
            SingleObject<LocalNotificationManager>.instance.SetEnable(LocalNotificationDefine.NotificationCategory.PvPEnagyMax, state);
            SetSettingPVPNoticeButton();
        }

        /// <summary>
        /// オート挑戦復帰通知の見た目の変更
        /// </summary>
        private void SetSettingPVPNoticeButton()
        {
            bool on = mpb.ed.userInfo.isLocalPush;
            SetSettingTogglePairButtun(pageOtherMenuSetting.pvpNoticeOnButton, pageOtherMenuSetting.pvpNoticeOffButton, on);
        }

        /// <summary>
        /// The active button is orange and the inactive one blue gray; the flag passed is isStateOn
        /// for the on button and its inverse for the off button.
        /// </summary>
        private void SetSettingTogglePairButtun(CommonButtonSetting onButton, CommonButtonSetting offButton, bool isStateOn)
        {
            onButton.SetButtonType(isStateOn ? CommonButtonSetting.ButtonType.orange : CommonButtonSetting.ButtonType.blueGray, isStateOn);
            offButton.SetButtonType(isStateOn ? CommonButtonSetting.ButtonType.blueGray : CommonButtonSetting.ButtonType.orange, !isStateOn);
        }

        //言語設定変更時のダイアログを開く前にマスク用のコライダをOn
        private IEnumerator DelayOpenConfirmDialog(float delayTime, SettingMode mode)
        {
            // The mask goes on before the wait so input is blocked and Update does not start a
            // second dialog.
            this.pageOtherMenuSetting.maskCollider.enabled = true;

            yield return new WaitForSeconds(delayTime);

            CommonManager.CommonDialogType dialogtype;

            // Voice mode opens the voice dialog; every other mode opens the language dialog.
            if (mode == SettingMode.Voice)
            {
                dialogtype = CommonManager.CommonDialogType.SettingChangeVoice;
            }
            else
            {
                dialogtype = CommonManager.CommonDialogType.SettingChangeLanguage;
            }

            // Yes: the dialog closes, the language is applied only in Language mode, the data is
            // saved and the boot scene is reloaded. No: the dialog closes, the current tab is
            // kept, the mask is lifted and the settings page is entered again.
            cm.OpenCustumDialog(dialogtype, closeDialogYes =>
            {
                closeDialogYes();
                if (mode == SettingMode.Language)
                {
                    this.mpb.ed.userInfo.language = pageOtherMenuSetting.languageList.selectLanguage;
                }
                this.mpb.ed.userInfo.Save(0);
                mpb.sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false);

            }, (closeDialogNo) =>
            {
                closeDialogNo();
                doModeReset = false;
                pageOtherMenuSetting.maskCollider.enabled = false;
                mpb.TransitPage(TransitMode.Common_OtherMenu_Setting);

            });

        }
    }

    /// <summary>
    /// ゲーム終了ダイアログのセッティング情報とロジックを保有するデータ
    /// </summary>
    [Serializable]
    public class PageOut : PageBase
    {
        /// <summary>
        /// A page with no setup of its own; Open only switches to the Common_Out transit mode.
        /// </summary>
        public PageOut(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Common_Out;
        }

        public void Open()
        {
            mpb.TransitPage(TransitMode.Common_Out);
        }
    }


    /// <summary>
    /// 報酬獲得ダイアログのセッティング情報とロジックを保有するデータ
    /// </summary>
    [Serializable]
    public class DataPagePaymentItem : CommonDialogSetting
    {
        /// <summary>
        /// OK時のコールバック
        /// </summary>
        public System.Action okCallback;

        /// <summary>
        /// ダイアログの立ち上げ方
        /// </summary>
        public ExternalData.PaymentItemType paymentItemType;

        /// <summary>
        /// ダイアログに表示する情報文
        /// </summary>
        public string paymentInfoString;
        /// <summary>
        /// Reward entries handed to the dialog when the page starts.
        /// </summary>
        public List<Net.BoxData> rewardList;

        /// <summary>
        /// Dialog view filled in Start; Open hides it until Start turns it back on.
        /// </summary>
        public PaymentItemDialog paymentItemDialog;
    }

    /// <summary>
    /// 報酬獲得ダイアログのセッティング情報とロジックを保有するデータ
    /// </summary>
    [Serializable]
    public class PagePaymentItem : PageBase
    {
        public PagePaymentItem(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        DataPagePaymentItem pagePaymentItem { get { return cpm.dataPagePaymentItem; } }

        /// <summary>
        /// Plays the reward sound and picks a title by reward type; types without a case keep an
        /// empty title. It then fills the dialog, shows it and blocks other input through the
        /// system collider until End.
        /// </summary>
        public override void Start()
        {
            base.Start();
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SPACIAL_REWARD, SingleObject<ExternalData>.instance.getSEVolume);

            var title = string.Empty;
            switch (pagePaymentItem.paymentItemType)
            {
                case ExternalData.PaymentItemType.SubMissionClear:
                    title = cpm.ed.GetLanguageData("system_110");
                    break;
                case ExternalData.PaymentItemType.MissionFirstClear:
                    title = cpm.ed.GetLanguageData("system_176");
                    break;
                case ExternalData.PaymentItemType.PvP_FloorUp:
                    title = cpm.ed.GetLanguageData("ui_arena_0134");
                    break;
                case ExternalData.PaymentItemType.Purchase_Bonus:
                    title = cpm.ed.GetLanguageData("system_435");
                    break;
                case ExternalData.PaymentItemType.DropComplete:
                    title = cpm.ed.GetLanguageData("system_646");
                    break;

                case ExternalData.PaymentItemType.GashaAdditionEvent:
                    title = cpm.ed.GetLanguageData("system_676");
                    break;
                case ExternalData.PaymentItemType.TowerComepleteClear:
                    title = cpm.ed.GetLanguageData("system_731");
                    break;
            }

            // The dialog is filled before SetState because SetState reads its BonusLabel text.
            pagePaymentItem.paymentItemDialog.SetPaymentItemDialog(pagePaymentItem.paymentItemType, pagePaymentItem.rewardList, cpm.ed, pagePaymentItem.paymentInfoString);

            pagePaymentItem.SetState(
                title,
                pagePaymentItem.paymentItemDialog.BonusLabel.text,
                null,
                (closeDialog) =>
            {
                closeDialog();
            });

            pagePaymentItem.UpdateUI();

            pagePaymentItem.paymentItemDialog.gameObject.SetActive(true);

            cpm.dataPageCommon.SystemColliderEnable(true);
        }

        public override void End()
        {
            base.End();

            cpm.dataPageCommon.SystemColliderEnable(false);
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged && isOn)
            {
            }

            if (isTweensOnChanged && !isTweensOn())
            {
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return transitMode == TransitMode.Common_PaymentItem;
        }

        //==========================================//
        static System.Action<System.Action> fto;



        /// <summary>
        /// ダイアログを開く
        /// </summary>
        /// <param name="_paymentItemType">報酬の種類に応じて生成類なが変わる</param>
        /// <param name="_infoString">ダイアログに表示する報酬メッセージ</param>
        public void Open(ExternalData.PaymentItemType _paymentItemType, string _infoString, List<Net.BoxData> _rewardList, System.Action _okCallback)
        {
            // Same back-key wrapping as the settings page: the callback clears itself from
            // SceneManager before calling the caller's action.
            System.Action callback = () => {
                SingleObject<SceneManager>.instance.ClearBackKeyCallback();
                _okCallback();
            };
            SingleObject<SceneManager>.instance.SetBackKeyCallback(callback);

            // The window is built only on the first Open and is tied to the dialog's BonusLabel.
            if (pagePaymentItem.window == null)
            {
                pagePaymentItem.CreateWindow(cpm.rootPagePaymentItem, cpm.OnClickPaymentItemOk, null, pagePaymentItem.paymentItemDialog.BonusLabel);

            }

            // These fields must be set before TransitPage because Start reads them.
            pagePaymentItem.paymentItemType = _paymentItemType;
            pagePaymentItem.paymentInfoString = _infoString;
            pagePaymentItem.okCallback = callback;
            pagePaymentItem.rewardList = _rewardList;

            //生成が同じフレーム内で解決するやつ
            pagePaymentItem.paymentItemDialog.gameObject.SetActive(false);

            mpb.TransitPage(TransitMode.Common_PaymentItem);
        }

        //OnChangeは、UIの開閉を命令する　# isOnがtrueだと表示
        protected override void OnChange(bool isOn)
        {
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (Tween tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
    }
}

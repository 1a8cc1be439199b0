/*
 * Runs the other-menu scene: waits for shared initialization, builds one page object per dialog
 * root, registers them in pages, then fades the scene and transits to a starting mode chosen from
 * OtherMenu_Top and ed.transitParam. Each nested page claims exactly one TransitMode through
 * isOnTransitMode, asks sm for a transition in its Open method, and does its setup in Start, End
 * or on the first Update after it turns on. The manager's click handlers carry the rename flow
 * (clean the input, check NG words, call the server) and the data-transfer flow (publish a code,
 * then show, copy or mail it). State is shared through fields: the rename input's value is read by
 * the confirm page and the server call, and publishCode is written by the publish response and
 * read by the transfer-data page and the copy and mail handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds three parallel sets of fields, set up in the scene: root transforms that give each dialog
/// its place, page objects that are built from those roots in Start, and serialized data holders
/// with UI references that the pages read back through ompm.
/// </summary>
public class OtherMenuPageManager : ManagerPageBase
{
    /// <summary>
    /// Each root is handed to its matching page constructor in Start; the agreement, rename and
    /// rename-confirm roots are also passed to CreateWindow as the parent of their dialog window.
    /// </summary>
    public Transform rootPageOtherMenuTop;                          //OtherMenuTopシーンのやることリストを表示する枠
    public Transform rootPageOtherMenuJewelConfirm;                 //OtherMenu_石確認 ダイアログ
    public Transform rootPageOtherMenuLoginConfirm;                 //OtherMenu_ログイン確認 ダイアログ
    public Transform rootPageOtherMenuRename;                       //OtherMenu_名前変更 ダイアログ
    public Transform rootPageOtherMenuRenameConfirm;                //OtherMenu_名前変更確認 ダイアログ
    public Transform rootPageOtherMenuSetting;                      //OtherMenu設定ダイアログ
    public Transform rootPageOtherMenuHelpMain;                     //ヘルプー大項目
    public Transform rootPageOtherMenuHelpSub;                      //ヘルプー中項目
    public Transform rootPageOtherMenuHelpDescription;              //ヘルプー説明
    public Transform rootPageOtherMenuInheritTop;                   //データ引き継ぎ確認
    public Transform rootPageOtherMenuInheritData;                  //データ引き継ぎデータ入力ダイアログ
    public Transform rootPageOtherMenuCopyRight;                    //権利表記ダイアログ
    public Transform rootPageOtherMenuAgreementTop;                 //Agreement確認用 OtherMenuトップページ
    public Transform rootPageOtherMenuBirthdayConfirm;              //メニューから画面遷移(生年月情報確認)
    public Transform rootPageOtherMenuPrivacyPolicy;                //メニューから画面遷移(プライバシーポリシー)
    public Transform rootPageOtherMenuRightsExpression;             //OtherMenu_権利表記:その他メニューの権利表記がネットワークに繋がらないとWebViewにならないの修正

    /// <summary>
    /// These page fields stay null until Start has passed the initialization wait and assigned them
    /// in the same expressions that register them.
    /// </summary>
    public PageOtherMenuTop pageOtherMenuTop;
    public PageOtherMenuJewelConfirm pageOtherMenuJewelConfirm;
    public PageOtherMenuLoginConfirm pageOtherMenuLoginConfirm;
    public PageOtherMenuRename pageOtherMenuRename;
    public PageOtherMenuRenameConfirm pageOtherMenuRenameConfirm;
    public PageOtherMenuSetting pageOtherMenuSetting;
    public PageOtherMenuHelpMain pageOtherMenuHelpMain;
    public PageOtherMenuHelpSub pageOtherMenuHelpSub;
    public PageOtherMenuHelpDescription pageOtherMenuHelpDescription;
    public PageOtherMenuInheritTop pageOtherMenuInheritTop;
    public PageOtherMenuInheritData pageOtherMenuInheritData;
    public PageOtherMenuCopyRight pageOtherMenuCopyRight;
    public PageOtherMenuAgreementTop pageOtherMenuAgreementTop;
    public PageOtherMenuBirthdayConfirm pageOtherMenuBithdayConfirm;
    public PageOtherMenuPrivacyPolicy pageOtherMenuPrivacyPolicy;
    public PageOtherMenuRightsExpression pageOtherMenuRightsExpression; //OtherMenu_権利表記:その他メニューの権利表記がネットワークに繋がらないとWebViewにならないの修正
    /// <summary>
    /// Transfer code from the last successful publish response. It stays null until
    /// OnClickInheritConfirmOK gets an OK status, and the transfer-data page, the copy handler and
    /// the mail handler all read it.
    /// </summary>
    private string publishCode;

    /// <summary>
    /// Serialized holders of UI references. Pages reach them through small properties on ompm, so a
    /// holder left unassigned in the scene only fails when a page first touches it.
    /// </summary>
    public DataPageOtherMenuAgreementTop dataPageOtherMenuAgreementTop;
    public DataPageOtherMenuBirthdayConfirm dataPageOtherMenuBirthdayConfirm;
    public DataPageOtherHelpMain dataPageOtherHelpMain;
    public DataPageOtherHelpSub dataPageOtherHelpSub;
    public DataPageOtherMenuInheritData dataPageOtherMenuInheritData;
    public DataPageOtherMenuJewellConfirm dataPageOtherMenuJewellConfirm;
    public DataPageOtherMenuLoginConfirm dataPageOtherMenuLoginConfirm;
    public DataPageOtherMenuPrivacyPolicy dataPageOtherMenuPrivacyPolicy;
    public DataPageOtherMenuRename dataPageOtherMenuRename;
    public DataPageOtherMenuRenameConfirm dataPageOtherMenuRenameConfirm;
    public DataPageOtherMenuRightsExpression dataPageOtherMenuRightsExpression;
    public DataPageOtherMenu dataPageOtherMenu;

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the loop below can wait across frames
    /// before any page is built.
    /// </summary>
    public IEnumerator Start()
    {
        //共通初期化待ち
        while (!SceneManager.isInitializeCommon)
        {
            // Yielding null waits one frame and then tests the flag again; the page constructors
            // below read data from ed and other shared objects, so none of them may run before
            // shared initialization reports done.
            yield return null;
        }

        // The HelpMain and LoginConfirm constructors already fill lists and create grid items, so
        // building the pages here is also the moment those lists are filled for this scene load.
        pages.AddPage(pageOtherMenuTop = new PageOtherMenuTop(this, rootPageOtherMenuTop));
        pages.AddPage(pageOtherMenuJewelConfirm = new PageOtherMenuJewelConfirm(this, rootPageOtherMenuJewelConfirm));
        pages.AddPage(pageOtherMenuLoginConfirm = new PageOtherMenuLoginConfirm(this, rootPageOtherMenuLoginConfirm));
        pages.AddPage(pageOtherMenuRename = new PageOtherMenuRename(this, rootPageOtherMenuRename));
        pages.AddPage(pageOtherMenuRenameConfirm = new PageOtherMenuRenameConfirm(this, rootPageOtherMenuRenameConfirm));
        pages.AddPage(pageOtherMenuSetting = new PageOtherMenuSetting(this, rootPageOtherMenuSetting));
        pages.AddPage(pageOtherMenuHelpMain = new PageOtherMenuHelpMain(this, rootPageOtherMenuHelpMain));
        pages.AddPage(pageOtherMenuHelpSub = new PageOtherMenuHelpSub(this, rootPageOtherMenuHelpSub));
        pages.AddPage(pageOtherMenuHelpDescription = new PageOtherMenuHelpDescription(this, rootPageOtherMenuHelpDescription));
        pages.AddPage(pageOtherMenuInheritTop = new PageOtherMenuInheritTop(this, rootPageOtherMenuInheritTop));
        pages.AddPage(pageOtherMenuInheritData = new PageOtherMenuInheritData(this, rootPageOtherMenuInheritData));
        pages.AddPage(pageOtherMenuCopyRight = new PageOtherMenuCopyRight(this, rootPageOtherMenuCopyRight));
        pages.AddPage(pageOtherMenuAgreementTop = new PageOtherMenuAgreementTop(this, rootPageOtherMenuAgreementTop));
        pages.AddPage(pageOtherMenuBithdayConfirm = new PageOtherMenuBirthdayConfirm(this, rootPageOtherMenuBirthdayConfirm));
        pages.AddPage(pageOtherMenuPrivacyPolicy = new PageOtherMenuPrivacyPolicy(this, rootPageOtherMenuPrivacyPolicy));
        pages.AddPage(pageOtherMenuRightsExpression = new PageOtherMenuRightsExpression(this, rootPageOtherMenuRightsExpression));
        // Set once every page is registered, so that a later OnEnable knows it may run the fade
        // and transition itself.
        isStartDone = true;

        // The transition and isReady are both deferred into the fade-out callback, so no page is
        // switched on and the manager does not report ready until the fade has finished.
        cm.SceneFadeOut(() =>
        {
            TransitPage(CheckStartTransitMode(TransitMode.OtherMenu_Top, ed.transitParam));
            isReady = true;
        });
    }

    /// <summary>
    /// This covers the object being re-enabled after the shared initialization has already
    /// happened, where Start does not run again. Until Start has registered the pages, Start does
    /// the work.
    /// </summary>
    private void OnEnable()
    {
        // Both checks are needed: on the first enable Unity calls OnEnable before Start, and
        // isStartDone is still false then, so only Start's own fade and transition run and the
        // starting mode is not entered twice.
        if (SceneManager.isInitializeCommon && isStartDone)
        {
            cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.OtherMenu_Top, ed.transitParam));
                isReady = true;
            });
        }
    }

    /// <summary>
    /// Calls the base Awake first, then registers this manager for the other-menu scene through
    /// SetParam before Start begins.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        SetParam(SceneList.SceneOtherMenu);
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// These four handlers differ only in the fixed index they pass to
    /// UIManager.OnClickSelectOtherMenu; what each index opens is decided in that method.
    /// </summary>
    public void OnClickConfirmAgreementButton()
    {
        SingleObject<UIManager>.instance.OnClickSelectOtherMenu(14);
    }

    public void OnClickConfirmBirthdayButton()
    {
        SingleObject<UIManager>.instance.OnClickSelectOtherMenu(15);
    }

    public void OnClickConfirmQuotientButton()
    {
        SingleObject<UIManager>.instance.OnClickSelectOtherMenu(16);
    }

    public void OnClickConfirmSettlementButton()
    {
        SingleObject<UIManager>.instance.OnClickSelectOtherMenu(17);
    }

    public void OnChangeInputName()
    {
    }

    /// <summary>
    /// Only fixes the length of the raw input: empty text becomes the default name from the
    /// language data, and text longer than 8 keeps its first 8 characters, so "ABCDEFGHIJ" becomes
    /// "ABCDEFGH". Whitespace is left in, and no transition follows.
    /// </summary>
    public void OnClickSubmitRename()
    {
        string inputName = dataPageOtherMenuRename.InputName.value;
        if (inputName.Length <= 0)
        {
            //未入力ならデフォルト名
            dataPageOtherMenuRename.InputName.value = ed.GetLanguageData("NARUTO");
        }
        else if (inputName.Length > 8)
        {
            // Substring counts UTF-16 code units, so a name of surrogate pairs is cut by code
            // units and not by visible characters.
            dataPageOtherMenuRename.InputName.value = inputName.Substring(0, 8);
        }
    }

    /// <summary>
    /// Wired as the first button of the rename dialog in PageOtherMenuRename.Start. It strips every
    /// space, ideographic space, tab, CR and LF anywhere in the text, not only at the ends, so " Ta
    /// ro\n" becomes "Taro"; then it checks the cleaned length and writes the result back to the
    /// input before moving to the confirm page.
    /// </summary>
    public void OnClickNameChangeButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        //空白文字を除去
        string[] removeChars = new string[] { " ", "\u3000", "\t", "\r", "\n" };
        string inputName = dataPageOtherMenuRename.InputName.value;
        foreach (string removeChar in removeChars)
        {
            inputName = inputName.Replace(removeChar, string.Empty);
        }

        // A name made only of whitespace is empty at this point; the input is reset to the default
        // name and the error dialog sends the user back to the rename page, so no server call
        // happens.
        if (inputName.Length <= 0)
        {
            dataPageOtherMenuRename.InputName.value = ed.GetLanguageData("NARUTO");
            OpenNameInputErrorDialog();
            return;
        }
        // Truncation runs after stripping, so "a b c d e f g h i j" first becomes "abcdefghij" and
        // then "abcdefgh".
        if (inputName.Length > 8)
        {
            inputName = inputName.Substring(0, 8);
        }
        // Writing the cleaned name back matters because the confirm page builds its message from
        // InputName.value, and OnClickRenameConfirmButton sends that same value to the server.
        dataPageOtherMenuRename.InputName.value = inputName;
        sm.TransitTo(TransitMode.OtherMenu_RenameConfirm);
    }

    /// <summary>
    /// Returns to the rename page without touching the input, so the cleaned name from
    /// OnClickNameChangeButton is still shown there.
    /// </summary>
    public void OnClickRenameDenyButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.OtherMenu_Rename);
    }

    /// <summary>
    /// Uses the cleaned value stored by OnClickNameChangeButton. A local NG-word check keyed by the
    /// current language runs first, and a hit opens the error dialog before any server request is
    /// made.
    /// </summary>
    public void OnClickRenameConfirmButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        string newName = dataPageOtherMenuRename.InputName.value;

        //NGワードチェック
        if (SingleObject<ResourceManager>.instance.IsNgWord(ed.language.ToString(), newName))
        {
            OpenNameInputErrorDialog();
            return;
        }

        // The request is asynchronous; every effect on success or failure happens in this
        // callback, once it runs.
        nm.Name(newName, (Net.CommonData res) =>
        {
            switch ((StatusCode)res.status_code)
            {
                case StatusCode.OK:
                    // On success the new name is stored in the local player data, saved, and
                    // copied to the multiplayer LocalPlayer.Name, all before the completion dialog
                    // opens; closing that dialog returns to the top page.
                    ed.userInfo.playerData.player_name = newName;
                    ed.userInfo.Save(0);
                    SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.LocalPlayer.Name = newName;
                    cm.pageManager.pageConfirmFrameWindow.Open(string.Empty, ed.GetLanguageData("ui_other_0054"), string.Empty, (Action closeDialog) =>
                    {
                        closeDialog();
                        sm.TransitTo(TransitMode.OtherMenu_Top);
                    }, true);
                    break;
                // The server can also reject the name for NG words; this reuses the same error
                // dialog as the local check, which sends the user back to the rename page.
                case StatusCode.ContainedNgwordPlayerName:
                    OpenNameInputErrorDialog();
                    break;
                // Any other status shows the network-conflict dialog; confirming it leaves this
                // scene and loads the boot scene at Boot_Top instead of returning to the menu.
                default:
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (Action dialogYes) =>
                    {
                        dialogYes();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
                    });
                    break;
            }
        });
    }

    /// <summary>
    /// Shared error path for empty names and NG words. The first language string sits inside
    /// bracket tags that the label markup treats as a colored span, a blank line follows, and the
    /// dialog's button closes it and returns to the rename page.
    /// </summary>
    private void OpenNameInputErrorDialog()
    {
        cm.pageManager.pageConfirmFrameWindow.Open(string.Empty, "[a00000ff]" + ed.GetLanguageData("ui_other_0055") + "[-]\n\n" + ed.GetLanguageData("ui_other_0056"), string.Empty, (Action closeDialog) =>
        {
            closeDialog();
            sm.TransitTo(TransitMode.OtherMenu_Rename);
        }, true);
    }

    /// <summary>
    /// Button handler for the completion dialog: plays the select sound and returns to the top
    /// page.
    /// </summary>
    public void OnClickRenameCompleteOkButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.OtherMenu_Top);
    }

    /// <summary>
    /// Button handler for the error dialog: plays the select sound and returns to the rename input.
    /// </summary>
    public void OnClickRenameErrorOkButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.OtherMenu_Rename);
    }

    /// <summary>
    /// Asks the server to publish a transfer code. Only an OK status stores the code and moves on
    /// to the transfer-data page; the maintenance status and every other status each show their own
    /// dialog whose button returns to the top page.
    /// </summary>
    public void OnClickInheritConfirmOK()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        nm.Publish((Net.CommonData res) =>
        {
            switch ((StatusCode)res.status_code)
            {
                case StatusCode.OK:
                    // The code is stored before the transition so the transfer-data page finds it
                    // in publishCode on the first frame it is on; the cast depends on an OK
                    // response being a ResPublish.
                    publishCode = ((NetworkManager.ResPublish)res).transfer_code;
                    sm.TransitTo(TransitMode.OtherMenu_InheritData);
                    break;
                case StatusCode.ServiceUnavailableTransfer:
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.Maintenance, (Action closeDialog) =>
                    {
                        closeDialog();
                        sm.TransitTo(TransitMode.OtherMenu_Top);
                    });
                    break;
                default:
                    cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, (Action closeDialog) =>
                    {
                        closeDialog();
                        sm.TransitTo(TransitMode.OtherMenu_Top);
                    });
                    break;
            }
        });
    }

    /// <summary>
    /// Closes the transfer-data display by returning to the top page; publishCode is kept, so the
    /// copy and mail handlers still have it.
    /// </summary>
    public void OnClickInheritDataOK()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.OtherMenu_Top);
    }

    /// <summary>
    /// Copies the public id and the transfer code joined by a newline, so an id of 123 and a code
    /// ABC give "123\nABC". A null publishCode adds nothing after the newline.
    /// </summary>
    public void OnClickInheritDataCopyButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        string copyText = ed.getPublicId + "\n" + publishCode;
        // Any exception inside the try, from the clipboard call or from opening the success
        // dialog, ends in the copy-error dialog instead.
        try
        {
            ClipboardHelper.SetClipBoard(copyText);
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.IdCopySuccess, (Action closeDialog) =>
            {
                closeDialog();
            });
        }
        catch
        {
            cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.IdCopyError, (Action closeDialog) =>
            {
                closeDialog();
            });
        }
    }

    /// <summary>
    /// Builds a mailto link with no recipient, so the user chooses one in the mail app. The body
    /// format gets the transfer code as {0} and the public id as {1}.
    /// </summary>
    public void OnClickInheritDataSendMailButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        string subject = ed.GetLanguageData("system_480");
        string body = string.Format(ed.GetLanguageData("system_481"), publishCode, ed.getPublicId);
        // EscapeDataString percent-encodes spaces, newlines, '&' and '=' (a space becomes %20, a
        // newline %0A), so the text cannot break the query of the mailto link.
        body = Uri.EscapeDataString(body);
        subject = Uri.EscapeDataString(subject);
        Application.OpenURL("mailto:?subject=" + subject + "&body=" + body);
    }

    /// <summary>
    /// Despite the birthday wording, this goes to the agreement top page, which decides from the
    /// stored birthday whether to show its button or its guide label.
    /// </summary>
    public void OnClickOtherMenuBirthConfirm()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.OtherMenu_Agreement_Top);
    }

    public void OnClickOtherMenuCopyRight()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        sm.TransitTo(TransitMode.OtherMenu_Top);
    }

    /// <summary>
    /// Plays the select sound and opens the jewel-use history in a web view through WebViewManager.
    /// </summary>
    public void OnClickOpenUseJewelHistory()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        SingleObject<WebViewManager>.instance.wvpm.OpenUseJewelHistoryWebview();
    }

    /// <summary>
    /// Extends CommonDialogSetting, which provides the window and the CreateWindow, SetState and
    /// UpdateUI calls used by the agreement page; the two objects are shown one at a time depending
    /// on the birthday.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuAgreementTop : CommonDialogSetting
    {
        public GameObject buttonObject;         //ボタンコンテンツ
        public GameObject labelObject;          //ガイドラベルコンテンツ
    }
    /// <summary>
    /// Page for OtherMenu_Agreement_Top: a dialog with a back button, whose contents depend on
    /// whether a readable birthday is stored.
    /// </summary>
    [Serializable]
    public class PageOtherMenuAgreementTop : PageBase
    {
        public PageOtherMenuAgreementTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        /// <summary>
        /// Reads the manager's holder through ompm on each access rather than keeping its own copy.
        /// </summary>
        DataPageOtherMenuAgreementTop _dataPageOtherMenuAgreementTop { get { return ompm.dataPageOtherMenuAgreementTop; } }
        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuAgreementTop-Start");
            base.Start();

            // The window is built only on the first Start and reused afterward; its close action
            // is ompm.OnClickBackButton, and the first button's background is widened to 240
            // before UpdateUI lays the window out.
            if (_dataPageOtherMenuAgreementTop.window == null)
            {
                _dataPageOtherMenuAgreementTop.CreateWindow(ompm.rootPageOtherMenuAgreementTop, ompm.OnClickBackButton, null, null);
                _dataPageOtherMenuAgreementTop.SetState(string.Empty, string.Empty, ompm.ed.GetLanguageData("ui_title_0018"), null, false);
                _dataPageOtherMenuAgreementTop.window.buttons[0].baseBg.width = 240;
                _dataPageOtherMenuAgreementTop.UpdateUI();
            }

            //生年月:(誕生日)が入力されてるかチェック
            DateTime birthday;
            // The birthday string is parsed again on every Start, so a birthday saved after the
            // first visit shows up the next time the page opens.
            string strBirthday = mpb.ed.getPlayerBirthday;//生年月情報の文字列

            // TryParse uses the current culture; an empty or unreadable string fails, which hides
            // the button and shows the guide label.
            if (DateTime.TryParse(strBirthday, out birthday))
            {
                //値が入っている
                _dataPageOtherMenuAgreementTop.buttonObject.SetActive(true);
                _dataPageOtherMenuAgreementTop.labelObject.SetActive(false);
            }
            else
            {
                //値が入っていない
                _dataPageOtherMenuAgreementTop.buttonObject.SetActive(false);
                _dataPageOtherMenuAgreementTop.labelObject.SetActive(true);
            }
        }

        public override void End()
        {
            this.Log("PageOtherMenuAgreementTop-End");
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Each page answers true for one mode only; this one claims OtherMenu_Agreement_Top.
            return TransitMode.OtherMenu_Agreement_Top == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_Agreement_Top に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuAgreementTop-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_Agreement_Top);
        }

        /// <summary>
        /// Stores the new on state, clears prevTween and pushes the state into each tween; a null
        /// tweens list is skipped. The other pages repeat this same pattern.
        /// </summary>
        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuHelpDescription isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// Holds the label that shows the stored birth year and month.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuBirthdayConfirm
    {
        public UILabel birthdayLabel;        //生年月情報
    }

    [Serializable]
    public class PageOtherMenuBirthdayConfirm : PageBase
    {
        /// <summary>
        /// Year and month suffixes from the language data, loaded on the first Start. They are
        /// checked against empty, so if the language data returns an empty string they are fetched
        /// again on each Start.
        /// </summary>
        string strYear = string.Empty;
        string strMonth = string.Empty;


        public PageOtherMenuBirthdayConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        DataPageOtherMenuBirthdayConfirm _dataPageOtherMenuBirthdayConfirm { get { return ompm.dataPageOtherMenuBirthdayConfirm; } }

        #region Public
        /// <summary>
        /// Page for OtherMenu_BithDayConfirm, the mode named with that spelling; Start refreshes
        /// the label from the stored birthday each time the page opens.
        /// </summary>
        public override void Start()
        {
            this.Log("PageOtherMenuBithdayConfirm-Start");
            base.Start();

            if (strYear.Equals(string.Empty))
            {
                strYear = mpb.ed.GetLanguageData("comnon_name_470");//"年"
            }
            if (strMonth.Equals(string.Empty))
            {
                strMonth = mpb.ed.GetLanguageData("comnon_name_471");//"月"
            }

            //生年月:(誕生日)が入力されてるかチェック
            DateTime birthday;
            string strBirthday = mpb.ed.getPlayerBirthday;//生年月情報の文字列

            // When parsing fails the label is left unchanged and keeps whatever it showed before.
            if (DateTime.TryParse(strBirthday, out birthday))
            {
                //値が入っている
                _dataPageOtherMenuBirthdayConfirm.birthdayLabel.text = birthday.Year + strYear + birthday.Month + strMonth;
            }
        }

        public override void End()
        {
            this.Log("PageOtherMenuBithdayConfirm-End");
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_BithDayConfirm == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_BirthDayConfirm に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuBirthdayConfirm-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_BithDayConfirm);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuCredit isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// Page for OtherMenu_ClipBoardCopy; Start and End only log and call the base, and Open
    /// requests that mode from sm.
    /// </summary>
    [Serializable]
    public class PageOtherMenuClipBoardCopy : PageBase
    {
        public PageOtherMenuClipBoardCopy(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuClipBoardCopy-Start");
            base.Start();
        }

        public override void End()
        {
            this.Log("PageOtherMenuClipBoardCopy-End");
            base.End();

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_ClipBoardCopy == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_ClipCopy に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuClipBoardCopy-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_ClipBoardCopy);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuClipBoardCopy isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// 権利表記ダイアログのPage
    /// </summary>
    [Serializable]
    public class PageOtherMenuCopyRight : PageBase
    {
        /// <summary>
        /// Start and End only log and call the base; all the dialog content comes from the page's
        /// root object in the scene.
        /// </summary>
        public PageOtherMenuCopyRight(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuCopyRight-Start");
            base.Start();
        }

        public override void End()
        {
            this.Log("PageOtherMenuCopyRight-End");
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_CopyRight == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_CopyRight に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuCopyRight-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_CopyRight);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuCopyRight isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    [Serializable]
    public class PageOtherMenuHelpDescription : PageBase
    {
        public PageOtherMenuHelpDescription(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        #region Public
        /// <summary>
        /// Each activation opens the help page dialog through cm, and End closes a dialog through
        /// cm.CloseDialog, so the two calls stay paired per visit.
        /// </summary>
        public override void Start()
        {
            this.Log("PageOtherMenuHelpDescription-Start");
            base.Start();

            cm.OpenHelpPageDialog();
        }

        public override void End()
        {
            this.Log("PageOtherMenuHelpDescription-End");
            base.End();

            cm.CloseDialog();
        }

        public override void Update()
        {
            base.Update();
            if (isOnChanged == true && isOn == true) { }
            if (isTweensOnChanged == true && isTweensOn() == false) { }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_HelpDescription == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_HelpDescription に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuHelpDescription-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_HelpDescription);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuHelpDescription isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    [Serializable]
    public class DataPageOtherHelpMain
    {
        public InfiniteScrollOtherHelpList list;
    }

    [Serializable]
    public class PageOtherMenuHelpMain : PageBase
    {
        /// <summary>
        /// The main help list is filled once, in the constructor, which runs inside the manager's
        /// Start after the initialization wait; later visits only toggle the scroll bar and the
        /// slider.
        /// </summary>
        public PageOtherMenuHelpMain(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            pageOtherHelpMain.list.Initialize(mpb.ed.GetHelpMainDataList());
        }
        DataPageOtherHelpMain pageOtherHelpMain { get { return ompm.dataPageOtherHelpMain; } }
        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuHelpMain-Start");
            base.Start();

            // Each Start turns the scroll bar back on, because End turns it off when the page
            // closes.
            pageOtherHelpMain.list.SetActiveScrollBar(true);
            pageOtherHelpMain.list.SetSliderContents();

        }

        public override void End()
        {
            this.Log("PageOtherMenuHelpMain-End");
            base.End();
            pageOtherHelpMain.list.SetActiveScrollBar(false);

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_HelpMain == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_HelpMain に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuHelpMain-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_HelpMain);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuHelpMain isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    [Serializable]
    public class DataPageOtherHelpSub
    {
        public InfiniteScrollOtherHelpList list;
    }

    [Serializable]
    public class PageOtherMenuHelpSub : PageBase
    {
        /// <summary>
        /// IsInit guards the list load within one activation, and nowSubIndex remembers which main
        /// entry the sub list was last shown for; -1 cannot match a non-negative index, so the
        /// first Start with such an index always resets.
        /// </summary>
        private bool IsInit = false;
        private int nowSubIndex = -1;

        public PageOtherMenuHelpSub(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        DataPageOtherHelpSub pageOtherHelpSub { get { return ompm.dataPageOtherHelpSub; } }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuHelpSub-Start");
            base.Start();

            // The scroll position is reset only when a different main entry was chosen, so
            // returning to the same entry keeps the old position.
            if (nowSubIndex != mpb.ed.selectHelpMainIndex)
            {
                pageOtherHelpSub.list.SetActiveScrollBar(true);
                pageOtherHelpSub.list.ResetScrollPosition();
                nowSubIndex = mpb.ed.selectHelpMainIndex;
            }

            if (IsInit == false)
            {
                // Loads the sub list for the current main selection from ed.
                pageOtherHelpSub.list.Initialize(mpb.ed.GetHelpSubDataList());
                IsInit = true;
            }

        }

        public override void End()
        {
            this.Log("PageOtherMenuHelpSub-End");
            base.End();
            // Clearing IsInit here means the next Start loads the list again from
            // GetHelpSubDataList, picking up a new selection.
            IsInit = false;
            pageOtherHelpSub.list.SetActiveScrollBar(false);

        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_HelpSub == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_HelpSub に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuHelpSub-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_HelpSub);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuHelpSub isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// データ引き継ぎデータ入力ページマネージャークラスが使用するデータクラス
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuInheritData
    {
        /// <summary>
        /// Labels that show the public id and the published transfer code.
        /// </summary>
        public UILabel UserIdValue;
        public UILabel SecretCodeValue;
    }

    /// <summary>
    /// データ引き継ぎデータ入力ページオープンクラス
    /// </summary>
    [Serializable]
    public class PageOtherMenuInheritData : PageBase
    {
        public PageOtherMenuInheritData(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        DataPageOtherMenuInheritData pageOtherMenuInheritData { get { return ompm.dataPageOtherMenuInheritData; } }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuInheritData-Start");
            base.Start();
        }

        public override void End()
        {
            this.Log("PageOtherMenuInheritData-End");
            base.End();
        }

        public override void Update()
        {
            base.Update();
            // Fills the labels from the manager's publishCode and the public id only on the frame
            // the page turns on, so a code published just before the transition is shown.
            if (isOnChanged == true && isOn == true)
            {
                ompm.dataPageOtherMenuInheritData.SecretCodeValue.text = ompm.publishCode;
                ompm.dataPageOtherMenuInheritData.UserIdValue.text = ompm.ed.getPublicId.ToString();
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_InheritData == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_InheritData に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuInheritData-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_InheritData);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuInheritData isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// Page for OtherMenu_Inherit_Top, the step before a code is published; Start and End only log
    /// and call the base.
    /// </summary>
    [Serializable]
    public class PageOtherMenuInheritTop : PageBase
    {
        public PageOtherMenuInheritTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuInheritTop-Start");
            base.Start();
        }

        public override void End()
        {
            this.Log("PageOtherMenuInheritTop-End");
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_Inherit_Top == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_Inherit_Top に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuInheritTop-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_Inherit_Top);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuInheritTop isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// The history button may be null in the scene, and the page sets it to null once it has been
    /// destroyed.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuJewellConfirm
    {
        public UILabel JewellValue;
        public UILabel FreeJewellValue;
        public CommonButtonSetting useJewelHistoryButton = null;
    }

    [Serializable]
    public class PageOtherMenuJewelConfirm : PageBase
    {
        public PageOtherMenuJewelConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        DataPageOtherMenuJewellConfirm pageOtherMenuJewellConfirm { get { return ompm.dataPageOtherMenuJewellConfirm; } }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuJewelConfirm-Start");
            base.Start();

            //JP1321対応
            //日本向けビルド以外ならウィンドウからボタンを削除する
            if (!SystemConfig.isJapanRom && pageOtherMenuJewellConfirm.useJewelHistoryButton != null)
            {
                // Clearing the field after destroying the button makes the null check skip this
                // block on later Starts, so the destroy runs at most once.
                DestroyObject(pageOtherMenuJewellConfirm.useJewelHistoryButton.gameObject);
                pageOtherMenuJewellConfirm.useJewelHistoryButton = null;
            }
        }

        public override void End()
        {
            this.Log("PageOtherMenuJewelConfirm-End");
            base.End();
        }

        public override void Update()
        {
            base.Update();
            // The counts are written on the frame the page turns on, so each visit shows the
            // current values from the player data.
            if (isOnChanged == true && isOn == true)
            {
                //石数が表示領域を超えている場合の対処を記述
                if (mpb.ed.userInfo.playerData.u_status.stone_purchase > 99999999)
                {
                    ompm.dataPageOtherMenuJewellConfirm.JewellValue.text = 99999999.ToString();
                }
                else
                {
                    ompm.dataPageOtherMenuJewellConfirm.JewellValue.text = mpb.ed.userInfo.playerData.u_status.stone_purchase.ToString();
                }

                if (mpb.ed.userInfo.playerData.u_status.stone_free > 99999999)
                {
                    ompm.dataPageOtherMenuJewellConfirm.FreeJewellValue.text = 99999999.ToString();
                }
                else
                {
                    ompm.dataPageOtherMenuJewellConfirm.FreeJewellValue.text = mpb.ed.userInfo.playerData.u_status.stone_free.ToString();
                }
            }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_JewelConfirm == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_JewelConfirm に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuJewelConfirm-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_JewelConfirm);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuJewelConfirm isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// Serialized group of a sprite, count label, login-day label and stamp sprite for one login
    /// reward entry.
    /// </summary>
    [Serializable]
    public class LoginConfirmGridItem
    {
        public UISprite itemSprite;
        public UILabel itemNum;
        public UILabel loginDayLabel;
        public UISprite stampSprite;
    }

    /// <summary>
    ///  OtherMenuTopのインスタンス生成、削除
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuLoginConfirm
    {
        /// <summary>
        /// Label for the player's total login count; the constructor fills it with the formatted
        /// total.
        /// </summary>
        public UILabel totalLoginValue;

        public UIGrid loginTotalGrid;                      //ログイン累計Gridオブジェクト
        public List<LoginBonusItem> loginTotalGridItems;   //ログイン累計のprehabリスト
        public GameObject loginBonusItemPrefab;            //ログインボーナスprehab化したオブジェ
    }

    /// <summary>
    /// ページオープンクラス
    /// </summary>
    [Serializable]
    public class PageOtherMenuLoginConfirm : PageBase
    {
        private bool IsInit = false;

        /// <summary>
        /// Builds the reward grid once per scene load. The first loop walks the total-login rewards
        /// in collection order and drops the collected batch whenever four entries are in it and
        /// the player's total is past the next entry's login_count; that next entry is skipped too.
        /// With counts 1 to 12 and a total of 6: 1–4 collect, 5 drops them and is skipped, 6–9
        /// collect, 10 is kept because 6 is not past 10, and the list ends as 6–12.
        /// </summary>
        public PageOtherMenuLoginConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
            int Count = 0;
            List<Net.LoginBonusTotalData> listBonus = new List<Net.LoginBonusTotalData>();
            Count = 0;
            foreach (Net.LoginBonusTotalData bonus in this.mpb.nm.startUpData.m_loginbonus_total.Values)
            {
                if (Count == 4 && mpb.ed.getPlayerTotalLogin > bonus.login_count)
                {
                    Count = 0;
                    listBonus.Clear();
                    continue;
                }

                // Once Count goes past 4 it never equals 4 again, so every later entry is added
                // whatever the player's total is.
                listBonus.Add(bonus);
                Count++;
            }

            // The same language format string is used for each entry's description and for the
            // total label, filled with a login count.
            string LoginDesc = this.mpb.ed.GetLanguageData("ui_other_0072");

            Count = 0;
            foreach (Net.LoginBonusTotalData bonus in listBonus)
            {
                // At most ten items are created; after the tenth, Count stays above 9 and every
                // later entry is skipped.
                if (Count > 9)
                {
                    continue;
                }

                // Marks the entry whose login_count equals the player's total; the next argument
                // marks entries whose count is already below the total, so the current entry
                // counts as neither past nor future.
                bool isFlagBonus = mpb.ed.getPlayerTotalLogin == bonus.login_count;

                // Each item is created under the grid's transform from the prefab and added to
                // loginTotalGridItems, which Update and End walk later.
                LoginBonusItem tmp = ResourceManager.CreateObject<LoginBonusItem>(pageOtherMenuLoginConfirm.loginBonusItemPrefab, pageOtherMenuLoginConfirm.loginTotalGrid.transform);
                tmp.Initialize(isFlagBonus, bonus.login_count < mpb.ed.getPlayerTotalLogin, string.Format(LoginDesc, bonus.login_count), bonus.item_package);
                pageOtherMenuLoginConfirm.loginTotalGridItems.Add(tmp);

                ++Count;
            }
            pageOtherMenuLoginConfirm.totalLoginValue.text = string.Format(LoginDesc, this.ompm.ed.getPlayerTotalLogin);
            // The grid component is enabled only after all its child items have been created.
            pageOtherMenuLoginConfirm.loginTotalGrid.enabled = true;
        }
        public DataPageOtherMenuLoginConfirm pageOtherMenuLoginConfirm{ get { return ompm.dataPageOtherMenuLoginConfirm; } }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuLoginConfirm-Start");
            base.Start();

            if (IsInit)
            {
                return;
            }

            IsInit = true;

        }

        public override void End()
        {
            this.Log("PageOtherMenuLoginConfirm-End");
            base.End();
            // Destroys every animation object an item has collected and empties its list, so the
            // stamp animations started on the next visit do not pile on the old ones; the truth
            // test skips entries that are already gone.
            foreach (var item in pageOtherMenuLoginConfirm.loginTotalGridItems)
            {
                foreach (var anim in item.animationObjects)
                {
                    if (anim)
                    {
                        DestroyObject(anim);
                    }
                }
                item.animationObjects.Clear();
            }
        }

        public override void Update()
        {
            base.Update();
            // On the frame the page turns on, a stamp animation coroutine starts for each item
            // flagged isToday. It runs on mpb, so it lives on the manager's MonoBehaviour and not
            // on this page object.
            if (isOnChanged == true && isOn == true)
            {
                foreach (var item in pageOtherMenuLoginConfirm.loginTotalGridItems)
                {
                    if (!item.isToday)
                    {
                        continue;
                    }
                    mpb.StartCoroutine(item.StampAnimation());
                }
            }
            if (isTweensOnChanged == true && isTweensOn() == false) { }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_LoginConfirm == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_LoginConfirm に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuLoginConfirm-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_LoginConfirm);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuLoginConfirm isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    /// <summary>
    ///  /other_menu でのプライバシーポリシー
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuPrivacyPolicy
    {
    }
    /// <summary>
    ///  /other_menu でのプライバシーポリシー表示ページクラス
    /// </summary>
    [Serializable]
    public class PageOtherMenuPrivacyPolicy : PageBase
    {
        public PageOtherMenuPrivacyPolicy(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        DataPageOtherMenuPrivacyPolicy _dataPageOtherMenuPrivacyPolicy { get { return ompm.dataPageOtherMenuPrivacyPolicy; } }

        #region Public
        /// <summary>
        /// 開始関数
        /// </summary>
        public override void Start()
        {
            this.Log("PageOtherMenuPrivacyPolicy-Start");
            base.Start();
        }

        /// <summary>
        /// 終了関数
        /// </summary>
        public override void End()
        {
            this.Log("PageOtherMenuPrivacyPolicy-End");
            base.End();
        }

        /// <summary>
        /// Update関数
        /// </summary>
        public override void Update()
        {
            base.Update();

            //ページオープン条件
            if (isOnChanged == true && isOn == true)
            {
                // Opens the agreement view with the privacy-policy data; its close callback closes
                // the view and returns to the top page.
                cm.AgreementOpen(mpb.ed.GetPrivacyPolicyData(), () =>
                {
                    cm.AgreementClose();
                    //OtherMenu-TopPage に再遷移したい
                    mpb.sm.TransitTo(TransitMode.OtherMenu_Top);
                });
            }
        }

        /// <summary>
        /// /other_menu/privacy_policy のモードか判定する
        /// </summary>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_PrivacyPolicy == transitMode;
        }

        /// <summary>
        /// /other_menu/privacy_policy に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuHelpDescription-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_PrivacyPolicy);
        }
        #endregion
    }

    /// <summary>
    /// Extends CommonDialogSetting for the rename window; InputName holds the name being edited and
    /// CautionLabel is passed to CreateWindow and repositioned after layout.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuRename : CommonDialogSetting
    {
        public UIInput InputName;
        public UILabel CautionLabel;
    }

    [Serializable]
    public class PageOtherMenuRename : PageBase
    {
        public PageOtherMenuRename(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        DataPageOtherMenuRename pageOtherMenuRename { get { return ompm.dataPageOtherMenuRename; } }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuRename-Start");
            base.Start();

            // The window is created once, with OnClickNameChangeButton as its first button and the
            // caution label attached, and the three-line guide text is set on that first Start.
            if (pageOtherMenuRename.window == null)
            {
                pageOtherMenuRename.CreateWindow(ompm.rootPageOtherMenuRename, ompm.OnClickNameChangeButton, null, pageOtherMenuRename.CautionLabel);
                pageOtherMenuRename.SetState(string.Empty, ompm.ed.GetLanguageData("ui_other_0045") + "\n" + ompm.ed.GetLanguageData("ui_other_0046") + "\n" + ompm.ed.GetLanguageData("ui_other_0047"), ompm.ed.GetLanguageData("common_name_253"), null, false);

                //CommonWindow の motion_Banner2_once_3 を参考にして動かしました
                float tmpHeight = pageOtherMenuRename.windowBg.height / 2 + pageOtherMenuRename.CautionLabel.transform.localPosition.y;      //下にとか画面の外に出る

                // The first button's background is widened to 240 before UpdateUI lays the window
                // out.
                pageOtherMenuRename.window.buttons[0].baseBg.width = 240;
                
                pageOtherMenuRename.UpdateUI();
                
                Vector3 localPos = pageOtherMenuRename.CautionLabel.transform.localPosition;
                // Puts the label back at the same distance above the new bottom edge: with a
                // height of 400 and a label y of -150 the offset is 50, and if the height becomes
                // 500 the new y is -250 + 50 = -200.
                localPos.y = -pageOtherMenuRename.windowBg.height / 2 + tmpHeight;                          //移動後の座標
                pageOtherMenuRename.CautionLabel.transform.localPosition = localPos;                        //CommonWindowBannerに適用させる
            }
        }

        public override void End()
        {
            this.Log("PageOtherMenuRename-End");
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_Rename == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_Rename に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenu_Rename-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_Rename);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuRename isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    [Serializable]
    public class DataPageOtherMenuRenameConfirm : CommonDialogSetting
    {
        /// <summary>
        /// Label passed to CreateWindow for the confirm window; the message itself is set through
        /// SetState.
        /// </summary>
        public UILabel NameLabel;
    }

    [Serializable]
    public class PageOtherMenuRenameConfirm : PageBase
    {
        public PageOtherMenuRenameConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        DataPageOtherMenuRenameConfirm pageOtherMenuRenameConfirm { get { return ompm.dataPageOtherMenuRenameConfirm; } }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuRenameConfirm-Start");
            base.Start();

            // The window is created once, with the confirm and deny handlers as its two buttons,
            // but SetState and UpdateUI run on every Start so the message always shows the current
            // InputName.value.
            if (pageOtherMenuRenameConfirm.window == null)
            {
                pageOtherMenuRenameConfirm.CreateWindow(ompm.rootPageOtherMenuRenameConfirm, ompm.OnClickRenameConfirmButton, ompm.OnClickRenameDenyButton,  pageOtherMenuRenameConfirm.NameLabel);
            }
            pageOtherMenuRenameConfirm.SetState(string.Empty, ompm.ed.GetLanguageData("ui_other_0050") + "\n" + ompm.dataPageOtherMenuRename.InputName.value + "\n" + ompm.ed.GetLanguageData("ui_other_0051"),
                string.Empty, string.Empty, null, null, false);
            
            pageOtherMenuRenameConfirm.UpdateUI();

        }

        public override void End()
        {
            this.Log("PageOtherMenuRenameConfirm-End");
            base.End();
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_RenameConfirm == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_RenameConfirm に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenu_RenameConfirm-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_RenameConfirm);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("PageOtherMenuRenameConfirm isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// Empty holder that keeps the same data-holder pattern as the other pages.
    /// </summary>
    [Serializable]
    public class DataPageOtherMenuRightsExpression
    {
    }

    /// <summary>
    ///  /other_menu でのWeb画面表示ページクラス
    /// </summary>
    [Serializable]
    public class PageOtherMenuRightsExpression : PageBase
    {
        public PageOtherMenuRightsExpression(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        DataPageOtherMenuRightsExpression _dataPageOtherMenuRightsExpression { get { return ompm.dataPageOtherMenuRightsExpression; } }

        #region Public
        /// <summary>
        /// 開始関数
        /// </summary>
        public override void Start()
        {
            this.Log("PageOtherMenuRightsExpression-Start");
            base.Start();
        }

        /// <summary>
        /// 終了関数
        /// </summary>
        public override void End()
        {
            this.Log("PageOtherMenuRightsExpression-End");
            base.End();
        }

        /// <summary>
        /// Update関数
        /// </summary>
        public override void Update()
        {
            // As on the privacy page, the rights view opens from Update on the frame the page
            // turns on, and its close callback returns to the top page.
            base.Update();

            //ページオープン条件
            if (isOnChanged == true && isOn == true)
            {
                // Opens through the CommonManager singleton and closes through cm.AgreementClose,
                // passing the rights-expression data from ed.
                SingleObject<CommonManager>.instance.AgreementOpen(mpb.ed.GetRightsExpressionData(), () =>
                {
                    cm.AgreementClose();
                    //OtherMenu-TopPage に再遷移したい
                    mpb.sm.TransitTo(TransitMode.OtherMenu_Top);
                });
            }
        }

        /// <summary>
        /// /other_menu/rights_expression のモードか判定する
        /// </summary>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_RightsExpression == transitMode;
        }

        /// <summary>
        /// /other_menu/rights_expression に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("PageOtherMenuRightsExpression-Open");
            mpb.sm.TransitTo(TransitMode.OtherMenu_RightsExpression);
        }
        #endregion
    }

    [Serializable]
    public class PageOtherMenuSetting : PageBase
    {
        /// <summary>
        /// Set by Open and read by Start when the dialog is opened; it stays false until Open is
        /// called with true.
        /// </summary>
        private bool isLanguage = false;
        public PageOtherMenuSetting(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenuSetting-Start");
            base.Start();

            // The setting dialog is opened on every Start with the stored flag; its callback
            // closes the dialog and reloads this scene at OtherMenu_Top instead of doing a page
            // transition.
            cm.OpenMenuSettingDialog(isLanguage, true,
                () =>
                {
                    cm.CloseDialog();
                    mpb.sm.LoadScene(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top);
                });
        }

        public override void End()
        {
            this.Log("PageOtherMenuSetting-End");
            base.End();
            // Closing through cm.pageManager here pairs with the open in Start, so leaving the
            // mode in any way closes the setting dialog.
            cm.pageManager.CloseMenuSettingDialog();
        }

        public override void Update()
        {
            base.Update();
            if (isOnChanged == true && isOn == true) { }
            if (isTweensOnChanged == true && isTweensOn() == false) { }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_Setting == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_Setting に遷移する
        /// </summary>
        public void Open(bool _isLanguage, Action _callback)
        {
            this.Log("PageOtherMenuSetting-Open");
            // The flag is stored before the transition is requested so the Start it triggers sees
            // the new value.
            isLanguage = _isLanguage;
            mpb.sm.TransitTo(TransitMode.OtherMenu_Setting);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("pageOtherMenuSetting isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion

    }

    /// <summary>
    ///  OtherMenuTopのインスタンス生成、削除
    /// </summary>
    [Serializable]
    public class DataPageOtherMenu
    {
        /// <summary>
        /// Scrolling list of top-menu entries; it is filled again each time the top page turns on.
        /// </summary>
        public InfiniteScrollOtherMenuList list;
    }

    /// <summary>
    /// ページオープンクラス
    /// </summary>
    [Serializable]
    public class PageOtherMenuTop : PageBase
    {
        public PageOtherMenuTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
        DataPageOtherMenu pageOtherMenu { get { return ompm.dataPageOtherMenu; } }

        #region Public
        public override void Start()
        {
            this.Log("PageOtherMenu-Start");
            base.Start();
        }

        public override void End()
        {
            this.Log("PageOtherMenu-End");
            base.End();

            //各ページでハンドリングしているScrollBarActiveをOtherMenu TOP で管理する
            pageOtherMenu.list.SetActiveScrollBar(false);
        }

        public override void Update()
        {
            base.Update();
            // On each activation the list is rebuilt from the current menu data and its scroll bar
            // is turned on; End turns the scroll bar off again.
            if (isOnChanged == true && isOn == true)
            {
                pageOtherMenu.list.Initialize(mpb.ed.playerParamInfo.getOtherMenuDataList);
                pageOtherMenu.list.SetActiveScrollBar(true);

                //差し込みたい ダイアログ名前変更用処理
                ompm.dataPageOtherMenuRename.InputName.text = mpb.ed.getPlayerName;
            }
            if (isTweensOnChanged == true && isTweensOn() == false) { }
        }

        public override bool isOnTransitMode(TransitMode transitMode)
        {
            return TransitMode.OtherMenu_Top == transitMode;
        }

        /// <summary>
        /// モード:OtherMenu_Top に遷移する
        /// </summary>
        public void Open()
        {
            this.Log("StartUpMenuTop-Open");
            // Unlike the other pages' Open, this reloads the whole other-menu scene at
            // OtherMenu_Top through LoadScene, so every page is built again and the starting
            // transition runs once more.
            mpb.sm.LoadScene(SceneList.SceneOtherMenu, TransitMode.OtherMenu_Top);
        }

        protected override void OnChange(bool isOn)
        {
            this.Log("pageOtherMenuTop isOn={0}", isOn);
            this.isOn = isOn;

            prevTween = false;
            if (tweens != null)
            {
                foreach (var tween in tweens)
                {
                    tween.isOn = this.isOn;
                }
            }
        }
        #endregion
    }

}

/*
 * Runs the shared pages for the sort/filter window, several confirm and yes/no dialogs, a
 * field-item list window and a frame window, with warning 0067 (an event that is never used)
 * switched off for the file. The sort/filter page writes each choice straight into
 * mpb.ed.sortFilterState and then redraws its buttons from that saved state. Each dialog page
 * pairs a serializable data object, reached through a property on cpm, with a PageBase whose Start
 * builds or rebuilds the window, turns on the system collider and starts the UI update coroutine.
 * End turns the collider off again, except where the confirm dialog's flag says to keep it. Every
 * Open method wraps the caller's callbacks so they first clear the back key callback, registers a
 * wrapper as the back key action, stores the state, optionally ends the current scene page, and
 * then transits to its own mode. Close always transits to Common_In.
 */
#pragma warning disable 0067

using System;
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
//	クラス名	：CommonPageManager
//	概要		：全シーン共通ページマネージャ
//-----------------------------------------------------------------------------
public partial class CommonPageManager : ManagerPageBase
{
  //ソートフィルターウィンドウ
  //----------------------------------------------
  public partial class PageCommonSortFilterWindow : PageBase
  {
    //ページ差異管理
    void SetEnablePanel(bool isSortEnabled, bool isTween)//Panelを切り替える
    {
      // With a tween, both panels are made active and cross-faded. Only the panel that fades out
      // gets a finished handler, which deactivates it, so once the fade ends just the chosen panel
      // is still active.
      if ( isTween )
      {
        // The deactivate handler is added only while the list is empty, so repeated switches reuse
        // one handler instead of stacking copies.
        if ( onSortTweenFinished.Count == 0 )
        {
          EventDelegate.Add( onSortTweenFinished, () =>
          {
            dataSortFilterWindow.sortPanel.gameObject.SetActive(false);
          } );
        }

        if ( onFilterTweenFinished.Count == 0 )
        {
          EventDelegate.Add( onFilterTweenFinished, () =>
          {
            dataSortFilterWindow.filterPanel.gameObject.SetActive(false);
          } );
        }

        //Sort
        dataSortFilterWindow.sortPanel.gameObject.SetActive(true);

        dataSortFilterWindow.sortTween.enabled = true;
        // Example: isSortEnabled true fades sort 0→1 with no finish handler and fades filter 1→0,
        // then hides it; false swaps both directions and handlers.
        dataSortFilterWindow.sortTween.onFinished = isSortEnabled ? null : onSortTweenFinished;
        dataSortFilterWindow.sortTween.from = isSortEnabled ? 0.0f : 1.0f;
        dataSortFilterWindow.sortTween.to = isSortEnabled ? 1.0f : 0.0f;
        // ResetToBeginning before Play(true) restarts each fade from its from value, so a switch
        // during a running fade jumps to the start value instead of continuing from the current
        // alpha.
        dataSortFilterWindow.sortTween.ResetToBeginning();
        dataSortFilterWindow.sortTween.Play( true );

        //Filter
        dataSortFilterWindow.filterPanel.gameObject.SetActive(true);

        dataSortFilterWindow.filterTween.enabled = true;
        dataSortFilterWindow.filterTween.onFinished = isSortEnabled ? onFilterTweenFinished : null;
        dataSortFilterWindow.filterTween.from = isSortEnabled ? 1.0f : 0.0f;
        dataSortFilterWindow.filterTween.to = isSortEnabled ? 0.0f : 1.0f;
        dataSortFilterWindow.filterTween.ResetToBeginning();
        dataSortFilterWindow.filterTween.Play( true );
      }
      else if ( !isTween )
      {
        //Sort
        dataSortFilterWindow.sortPanel.gameObject.SetActive( isSortEnabled );
        // Without a tween, both tweens are disabled so a fade still in progress can't keep
        // changing alpha. Alpha is forced to 1 because an earlier fade may have left a panel at 0.
        dataSortFilterWindow.sortTween.enabled = false;
        dataSortFilterWindow.sortPanel.alpha = 1.0f;

        //Filter
        dataSortFilterWindow.filterPanel.gameObject.SetActive( !isSortEnabled );
        dataSortFilterWindow.filterTween.enabled = false;
        dataSortFilterWindow.filterPanel.alpha = 1.0f;
      }

      //Sort
      var sortButton = dataSortFilterWindow.sortButtonObj.GetComponent<CommonButtonSetting>();
      // The button setting is null-checked, so a button object without CommonButtonSetting only
      // skips its visual state. The sort and filter buttons always receive opposite states.
      if ( sortButton != null )
      {
        sortButton.SetButtonType( (isSortEnabled ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff), isSortEnabled, null );
      }

      //Filter
      var filterButton = dataSortFilterWindow.filterButtonObj.GetComponent<CommonButtonSetting>();
      if ( filterButton != null )
      {
        filterButton.SetButtonType( (!isSortEnabled ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff), !isSortEnabled, null );
      }
    }

    //閉じる
    public void Close( bool isDecision = true )
    {
      //決定処理があれば、実行する
      if ( isDecision && decisionCallback != null )
      {
        // The decision callback runs only when isDecision is true and a callback is set. Passing
        // false closes without applying anything, and the transit to Common_In happens in both
        // cases.
        decisionCallback();
      }

      //遷移
      mpb.TransitPage( TransitMode.Common_In );
    }

    //ソートウィンドウのセットアップ
    void SetSortPanel()
    {
      // The saved order is cast back to SortOrder and passed through SetSortOrder, which stores
      // the same value again and lights the matching up/down button.
      SetSortOrder( (InfiniteScrollItemBase.SortOrder)mpb.ed.sortFilterState.data.sortOrder );//ソート順を更新
      //フィルターは最新のものを更新するのでなにもしない

      //ソートボタンを片っ端から無効化
      foreach ( CommonButton button in dataSortFilterWindow.sortButtons )
      {
        // Every sort button is hidden here. SetSortButtons later reactivates only the ones it
        // places into a grid, so buttons the current page does not use stay hidden.
        button.gameObject.SetActive( false );
      }

      // The saved sortOrFilter value is set to 0 each time the sort panel is set up.
      mpb.ed.sortFilterState.data.sortOrFilter = 0;
    }

    //禁止ボタン群を取得する
    List<InfiniteScrollItemBase.SortType> GetDisableButtonTypes( TransitMode transit )
    {
      // Picks which sort types to gray out from the transit mode that opened the window; any mode
      // not listed falls through to the default branch.
      switch ( transit )
      {
        case TransitMode.Unit_Album_Top:
          return ExternalData.disableButtonsAtAlbum;

        case TransitMode.Unit_LocationNoSelectOne:
        case TransitMode.Unit_LocationSelectOne:
        case TransitMode.Unit_LocationSelectOne_Mission_Solo:
        case TransitMode.Unit_LocationSelectOne_Mission_Host:
        case TransitMode.Unit_LocationSelectOne_Mission_Guest:
        case TransitMode.Unit_LocationSelectOne_Mission_Guest_mode:
        case TransitMode.Unit_LocationAddMulti:
        case TransitMode.Unit_LocationAddMulti_Mission_Solo:
        case TransitMode.Unit_LocationAddMulti_Mission_Host:
        case TransitMode.Unit_LocationAddMulti_Mission_Guest:
        case TransitMode.Unit_LocationAddMulti_Mission_Guest_mode:
        case TransitMode.Unit_PvPNoSelectOne:
        case TransitMode.Unit_PvPSelectOne:
        case TransitMode.Unit_PvPAddMulti:
        case TransitMode.Unit_TowerSelectOne:
        case TransitMode.Unit_TowerAddMulti:
          // A guest joining a location mission while the multiplay connection caller is Mail
          // gets its own disable list. Every other mission, PvP or tower selection uses the
          // general mission list.
          if ( (transit == TransitMode.Unit_LocationAddMulti_Mission_Guest || transit == TransitMode.Unit_LocationSelectOne_Mission_Guest ) &&
            (byte)SingleObject<ExitGames.Client.MultiplayCode.MultiplayManager>.instance.connectCaller == (byte)ExitGames.Client.MultiplayCode.MultiplayManager.CallerType.Mail )
          {
            // This branch is taken only for the two guest modes and only when connectCaller equals
            // CallerType.Mail; both sides are compared as bytes.
            return ExternalData.disableButtonsAtMissionGuest;
          }
          else
          {
            return ExternalData.disableButtonsAtMission;
          }

        case TransitMode.Unit_LeagueSelectOne:
        case TransitMode.Unit_LeagueAddMulti:
          return ExternalData.disableButtonsAtLeague;

        case TransitMode.Unit_HelperSelect:
        case TransitMode.Unit_HelperSelect_Location:
          return ExternalData.disableButtonsAtHelper;

        default:
          // For any other mode the choice depends on currentPageType: SortMaterial gets the
          // material list, and every other page type gets the character list.
          if ( currentPageType == ExternalData.SortFilterType.SortMaterial )
          {
            return ExternalData.disableButtonsAtMaterial;
          }
          return ExternalData.disableButtonsAtCharaList;
      }
    }

    //ソートボタン群のセットアップ
    void SetSortButtons( List<InfiniteScrollItemBase.SortType> typeList, List<InfiniteScrollItemBase.SortType> disableList, UIGrid grid )
    {
      // Button slots start at the number of types already recorded, so repeated calls (one per
      // grid) fill consecutive slots. Example: a first call with 4 types uses slots 0–3, and a
      // second call with 3 types uses 4–6. This keeps each sortButtonTypeOrders index equal to its
      // sortButtons index, which OnClickSortCategory depends on. sortButtons must hold at least
      // the total count.
      int adderDepthSum = sortButtonTypeOrders.Count;//sortButtonOrderに突っ込んでいるのでこれは重複処理

      // 追加してきたボタンを順に追加
      for ( int i = 0; i < typeList.Count; i++ )
      {
        //ボタンの取得
        CommonButton button = dataSortFilterWindow.sortButtons[adderDepthSum + i];

        //ボタン背景サイズの切り替え
        if ( typeList[i] == InfiniteScrollItemBase.SortType.Tokkou )
        {
          // Tokkou gets a double-width button (280 against 140) and also resizes its frame; other
          // types resize only baseBg.
          button.frame.width = button.baseBg.width = 280;
          button.frame.height = button.baseBg.height = 78;
        }
        else
        {
          button.baseBg.width = 140;
          button.baseBg.height = 78;
        }

        //ボタンの有効化
        button.gameObject.SetActive( true );

        //ボタン名称の変更
        button.label.text = mpb.ed.GetLanguageData( ExternalData.sortTypeStrings[typeList[i]].windowButtonString );

        // Gridの子に追加
        button.gameObject.transform.parent = grid.transform;

        // disableListにtypeがあれば、ボタンを無効化する
        bool isDisable = ( disableList != null ) && ( disableList.Contains( typeList[i] ) );
        // A type is grayed out only when disableList is non-null and contains it; a null list
        // grays out nothing.
        button.setting.ChangeGrayOutMode( isDisable );

        // 現在番同様の場合、選択状態にする
        if ( (int)typeList[i] == mpb.ed.sortFilterState.data.sortType )
        {
          // Only the button whose type matches the saved sortType is lit; comparison is by the
          // enum's int value.
          button.setting.SetButtonType( CommonButtonSetting.ButtonType.panelOn, true, null );
        }
        else
        {
          button.setting.SetButtonType( CommonButtonSetting.ButtonType.panelOff );
        }

        //ソート順序を保存しておく
        sortButtonTypeOrders.Add( typeList[i] );
      }

      //並び替え
      grid.Reposition();
    }

    //ソートの昇降の切り替え
    public void SetSortOrder( InfiniteScrollItemBase.SortOrder order )
    {
      // The order is saved as its int value before the buttons are updated. Exactly one of the
      // up/down buttons is lit, and any order other than up lights down.
      mpb.ed.sortFilterState.data.sortOrder = (int)order;

      var changeUp = ( order == InfiniteScrollItemBase.SortOrder.up );

      var upbutton = dataSortFilterWindow.sortOrderUpObj.GetComponent<CommonButtonSetting>();
      if ( upbutton != null ) { upbutton.SetButtonType( (changeUp ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff), changeUp, null ); }

      var downbutton = dataSortFilterWindow.sortOrderDownObj.GetComponent<CommonButtonSetting>();
      if ( downbutton != null ) { downbutton.SetButtonType( (!changeUp ? CommonButtonSetting.ButtonType.panelOn : CommonButtonSetting.ButtonType.panelOff), !changeUp, null ); }
    }

    //ソートの種類の切り替え（ocカテゴリ
    public void OnClickSortCategory( int buttonIndex )
    {
      // Plays the select sound effect at the configured SE volume.
      SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

      //ボタンの色情報を操作する
      //現在選択中のボタンはさがして元に戻す
      var nowType = (InfiniteScrollItemBase.SortType)mpb.ed.sortFilterState.data.sortType;
      // Finds the currently lit button through sortButtonTypeOrders, relying on SetSortButtons
      // having kept that list aligned with sortButtons.
      var indexOld = sortButtonTypeOrders.IndexOf( nowType );
      // Turns off the previously selected button before the saved type changes, so only one button
      // ends up lit. buttonIndex then selects both the new type and the button to light.
      dataSortFilterWindow.sortButtons[indexOld].setting.SetButtonType( CommonButtonSetting.ButtonType.panelOff );

      //タイプの切り替え
      mpb.ed.sortFilterState.data.sortType = (int)sortButtonTypeOrders[buttonIndex];//paramer is key

      //新規のものは選択状態に
      dataSortFilterWindow.sortButtons[buttonIndex].setting.SetButtonType( CommonButtonSetting.ButtonType.panelOn, true, null );
    }

    //属性フィルタリングボタン群の更新
    void UpdateAllAttrButtons()
    {
      //ボタンを回す
      foreach ( FilterAttributeButton button in dataSortFilterWindow.attributeButtons )
      {
        // ボタンの属性とセーブデータを見て切り替え
        int index = button.filterIndex;
        // filterIndex indexes filterAttrs directly, so each attribute button must carry an index
        // inside that array.
        bool check = mpb.ed.sortFilterState.data.filterAttrs[index];
        button.SetState( check );
      }
    }

    //レアフィルタリングボタン群の更新
    void UpdateAllRareButtons()
    {
      // Button i is paired with mask entry i. The loop stops at whichever list is shorter, so
      // extra rarity buttons are left untouched.
      for ( int i = 0; i < dataSortFilterWindow.rareButtons.Count; i++ )
      {
        if ( i >= mpb.ed.playerParamInfo.filterMask.rares.Count ) break;

        FilterRareButton rareButton = dataSortFilterWindow.rareButtons[i];

        // マスクソースを見て、使用可能かどうかを見る
        bool check = mpb.ed.playerParamInfo.filterMask.rares[i];
        // A false mask entry hides the button, and its saved filter value is neither read nor
        // changed.
        rareButton.gameObject.SetActive( check );

        // 使用可能な場合は、現在の値を見て点灯情報を書く
        if ( check )
        {
          bool[] rareFilter = mpb.ed.sortFilterState.getRareFilterArray( rareButton.rareType );
          // rareValue is 1-based: value 1 reads element 0 of the array returned for the button's
          // rareType.
          bool state = rareFilter[rareButton.rareValue - 1];
          rareButton.SetState( state );
        }
      }
    }

    //種別フィルタリングボタン群の更新
    void UpdateAllTypeButtons()
    {
      // Walks the known unit types; ids with no button entry, or a null one, are skipped.
      var typeList = mpb.ed.getUnitTypeList;
      foreach ( var typeData in typeList )
      {
        uint id = typeData.id;
        if ( !dataSortFilterWindow.typeButtons.ContainsKey( id ) ) { continue; }
        if ( dataSortFilterWindow.typeButtons[id] == null ) { continue; }

        // On the FilterMaterial page every type button is shown off and passed false as its second
        // argument, whatever is saved. The saved filterTypes values are left as they are.
        var isMaterial = ( currentPageType == ExternalData.SortFilterType.FilterMaterial );//素材ではグレーアウトさせる条件
        var isEnable = ( isMaterial ) ? false : mpb.ed.sortFilterState.data.filterTypes[id];

        var item = dataSortFilterWindow.typeButtons[id];
        item.SetState( isEnable, !isMaterial );
      }
    }

    //フィルタリングボタンをすべて切り替える
    public void SetEnableAllFilterButtons( bool isEnabled )
    {
      //全種別
      for ( int i = 0; i < dataSortFilterWindow.attributeButtons.Count; i++ )
      {
        // Writes the value at the index each attribute button refers to, so attribute slots that
        // have no button keep their old value.
        int index = dataSortFilterWindow.attributeButtons[i].filterIndex;
        mpb.ed.sortFilterState.data.filterAttrs[index] = isEnabled;
      }

      //全レア
      for ( int i = 0; i < dataSortFilterWindow.rareButtons.Count; i++ )
      {
        // Unlike UpdateAllRareButtons, this ignores filterMask, so rarities whose buttons are
        // hidden are set too. The write goes into the array returned by getRareFilterArray, at
        // rareValue − 1.
        bool[] rareArray = mpb.ed.sortFilterState.getRareFilterArray( dataSortFilterWindow.rareButtons[i].rareType );
        rareArray[dataSortFilterWindow.rareButtons[i].rareValue - 1] = isEnabled;
      }

      //全タイプ
      foreach ( var pair in dataSortFilterWindow.typeButtons )
      {
        // Indexes filterTypes with the item's getTypeId rather than the dictionary key; values at
        // or past the array length are skipped.
        int key = (int)pair.Value.getTypeId;//1xptキーではなく、v00キーなので置換
        if ( key < mpb.ed.sortFilterState.data.filterTypes.Length )
        {
          mpb.ed.sortFilterState.data.filterTypes[key] = isEnabled;
        }
      }


      //ボタンを操作して点滅させる
      UpdateAllAttrButtons();
      // After all saved values are written, the three button groups are redrawn from saved state;
      // the rare refresh also reapplies the mask's visibility.
      UpdateAllRareButtons();
      UpdateAllTypeButtons();
    }

    //属性フィルタリング押下
    public void OnClickFilterAttributeCategory( FilterAttributeButton button )
    {
      SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

      // セーブデータ切り替え
      int index = button.filterIndex;
      // Flips the saved flag and mirrors the new value onto the button; there is no range check on
      // filterIndex.
      bool check = !mpb.ed.sortFilterState.data.filterAttrs[index];
      mpb.ed.sortFilterState.data.filterAttrs[index] = check;

      // 見た目切替
      button.SetState( check );
    }
    //レアフィルタリング押下
    public void OnClickFilterRare( FilterRareButton button )
    {
      SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

      // Converts the 1-based rareValue to an array index, so rarity value 3 toggles element 2. The
      // toggle is written into the array getRareFilterArray returns, with no further write-back
      // here.
      int restValue = button.rareValue - 1;

      // 選んだレアリティの配列を取得
      bool[] rarityCheck = mpb.ed.sortFilterState.getRareFilterArray( button.rareType );

      // 使用可能状態を切り替える
      bool swap = !rarityCheck[restValue];
      rarityCheck[restValue] = swap;

      // ボタンにも反映しておく
      button.SetState( swap );
    }

    //種別フィルタリング押下
    public void OnClickFilterTypeCategory( TypeIconItem typeIconItem )
    {
      SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume );

      int key = typeIconItem.getTypeId;//1xptキーではなく、v00キーなので置換
      // A key at or past filterTypes.Length changes neither the saved value nor the icon, although
      // the sound effect has already played.
      if ( key < mpb.ed.sortFilterState.data.filterTypes.Length )
      {
        //セーブデータ切り替え
        bool swap = !mpb.ed.sortFilterState.data.filterTypes[key];
        mpb.ed.sortFilterState.data.filterTypes[key] = swap;

        //見た目切り替え
        typeIconItem.SetState( swap, true );
      }
    }
  }//PageCommonSortFilterWindow

  //確認ダイアログウィンドウ
  //----------------------------------------------
  [Serializable]
  public class DataPageConfirmDialogWindow : CommonDialogSetting
  {
    public DataPageConfirmDialogWindow() : base() { }

    public CommonButtonSetting.ButtonType yesButtonType; // OK_Cancel用　OKボタンの色

    //UI更新
    public override void UpdateUI()
    {
      // The yes button type is applied after base.UpdateUI, so the chosen colour is set last.
      base.UpdateUI();

      // OK_Cancel用　OKボタンの色
      yesButtonSetting.SetButtonType( yesButtonType );
    }
  }//DataPageConfirmDialogWindow

  [Serializable]
  public class PageConfirmDialogWindow : PageBase
  {
    public PageConfirmDialogWindow( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    /// <summary>
    /// When true, End leaves the system collider enabled. End resets it to false, so each setting
    /// covers a single close.
    /// </summary>
    public bool notDisableSystemColliderOnEnd;

    /// <summary>
    /// Reads the dialog data from cpm on every access rather than keeping a copy.
    /// </summary>
    DataPageConfirmDialogWindow pageConfirmDialogWindow { get { return cpm.dataPageConfirmDialogWindow; } }

    public override void Start()
    {
      base.Start();

      //AutoScrollだったらウィンドウの種類を変更する
      DataPageConfirmDialogWindow data = pageConfirmDialogWindow;
      // Auto-scroll requests rebuild the window as a scroll window unless one already exists.
      // Other requests rebuild it unless it is already of type Normal.
      if ( data.isAutoScrollWindow )
      {
        if ( data.type != CommonDialogSetting.WindowType.Scroll )
        {
          if ( data.window != null ) { data.DestoryWindow(); }//破棄

          data.CreateScrollWindow( cpm.rootPageConfirmDialogWindow, cpm.OnClickConfirmDialogYes );
        }
      }
      //TYPE_MIN以外だった更新
      else if ( data.type != CommonDialogSetting.WindowType.Normal )
      {
        if ( data.window != null ) { data.DestoryWindow(); }//破棄

        // Rebuilding happens only on a type mismatch, so a window already of the wanted type is
        // reused as it is. The new window's yes handler is cpm.OnClickConfirmDialogYes.
        data.CreateWindow( cpm.rootPageConfirmDialogWindow, cpm.OnClickConfirmDialogYes );//もう一回生成する
      }

      // The system collider stays enabled while the dialog is open; End decides whether it stays
      // on afterwards.
      cpm.dataPageCommon.SystemColliderEnable( true );

      //UI更新
      cpm.StartCoroutine( pageConfirmDialogWindow.UpdateUICoroutine() );
    }

    public override void End()
    {
      base.End();

      // The flag is passed through directly: with the default false, End disables the collider.
      cpm.dataPageCommon.SystemColliderEnable( notDisableSystemColliderOnEnd );
      notDisableSystemColliderOnEnd = false;
    }

    public override void Update()
    {
      base.Update();

      //開いたとき
      if ( isOnChanged && isOn )
      {

      }

      //トゥイーン完了
      if ( isTweensOnChanged && !isTweensOn() )
      {

      }
    }

    public override bool isOnTransitMode( global::TransitMode transitMode )
    {
      // This page is active only for the Common_ConfirmDialogWindow transit mode.
      return ( TransitMode.Common_ConfirmDialogWindow == transitMode );
    }

    //開く
    public void Open( string _title, string _body, string yesButton,
      Action<Action> _okCallback, bool _isCloseNowPage = false,
      CommonButtonSetting.ButtonType _buttonType = CommonButtonSetting.ButtonType.orange )
    {
      //バックキーのコールバックセット
      Action<Action> backAction = ( dialog ) =>
      {
        //バックキーのコールバッククリア
        SingleObject<SceneManager>.instance.ClearBackKeyCallback();

        // One wrapper serves both the OK button (through SetState) and the back key, so pressing
        // back behaves like OK. The wrapper clears the back key callback before the caller's
        // callback runs and passes it the dialog argument.
        _okCallback( dialog );
      };
      SingleObject<SceneManager>.instance.SetBackKeyCallback( backAction );

      //状態設定
      pageConfirmDialogWindow.SetState( _title, _body, yesButton, backAction, false );

      //ボタンタイプ変更
      pageConfirmDialogWindow.yesButtonType = _buttonType;

      //フェードアウトなしで差し替えるので先にページを終了させる
      if ( _isCloseNowPage )
      {
        // Ends the current scene's page through its cached scene before the dialog transition.
        // Without the flag, that page stays open under the dialog.
        mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
      }

      //遷移
      mpb.TransitPage( TransitMode.Common_ConfirmDialogWindow );
    }

    //開く（スクロール手動固定版）
    public void OpenScrollWindow( string _title, string _body, string yesButton,
      Action<Action> _okCallback, bool _isCloseNowPage = false,
      CommonButtonSetting.ButtonType _buttonType = CommonButtonSetting.ButtonType.orange )
    {
      //バックキーのコールバックセット
      Action<Action> backAction = ( dialog ) =>
      {
        //バックキーのコールバッククリア
        SingleObject<SceneManager>.instance.ClearBackKeyCallback();

        // isAutoScrollWindow is cleared only after the caller's callback returns, so it is still
        // set while the callback runs. The back key shares this wrapper.
        _okCallback( dialog );

        //決定押したら元に戻しておく
        pageConfirmDialogWindow.isAutoScrollWindow = false;
      };
      SingleObject<SceneManager>.instance.SetBackKeyCallback( backAction );

      //2重で指定する
      pageConfirmDialogWindow.isAutoScrollWindow = true;

      //状態設定
      pageConfirmDialogWindow.SetState( _title, _body, yesButton, backAction, false );

      //ボタンタイプ変更
      pageConfirmDialogWindow.yesButtonType = _buttonType;

      //フェードアウトなしで差し替えるので先にページを終了させる
      if ( _isCloseNowPage )
      {
        mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
      }

      //遷移
      mpb.TransitPage( TransitMode.Common_ConfirmDialogWindow );
    }

    //閉じる
    public void Close()
    {
      // Returns to Common_In without running any callback or clearing the back key callback.
      mpb.TransitPage( TransitMode.Common_In );
    }
  }//PageConfirmDialogWindow

  //フレームのみの確認ダイアログ
  //----------------------------------------------
  [Serializable]
  public class DataPageConfirmFrameWindow : CommonDialogSetting
  {
    public DataPageConfirmFrameWindow() : base() { }
  }//DataPageConfirmFrameWindow

  [Serializable]
  public class PageConfirmFrameWindow : PageBase
  {
    public PageConfirmFrameWindow( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    DataPageConfirmFrameWindow pageConfirmFrameWindow { get { return cpm.dataPageConfirmFrameWindow; } }

    public override void Start()
    {
      base.Start();

      // The frame window is built on first open only and reused afterwards; its only handler is
      // the yes one.
      if ( pageConfirmFrameWindow.window == null )
      {
        pageConfirmFrameWindow.CreateWindow( cpm.rootPageConfirmFrameWindow, cpm.OnClickFrameConfirmWindowYes );
      }

      cpm.dataPageCommon.SystemColliderEnable( true );

      //UI更新
      cpm.StartCoroutine( pageConfirmFrameWindow.UpdateUICoroutine() );
    }

    public override void End()
    {
      base.End();

      // Unlike the confirm dialog, End always disables the system collider here.
      cpm.dataPageCommon.SystemColliderEnable( false );
    }

    public override void Update()
    {
      base.Update();

      //開いたとき
      if ( isOnChanged && isOn )
      {

      }

      //トゥイーン完了
      if ( isTweensOnChanged && !isTweensOn() )
      {

      }
    }

    public override bool isOnTransitMode( global::TransitMode transitMode )
    {
      return ( TransitMode.Common_ConfirmFrameWindow == transitMode );
    }

    //開く
    public void Open( string _title, string _body, string yesButton,
      Action<Action> _okCallback, bool _isCloseNowPage = false )
    {
      //バックキーのコールバックセット
      Action<Action> backAction = ( dialog ) =>
      {
        //バックキーのコールバッククリア
        SingleObject<SceneManager>.instance.ClearBackKeyCallback();

        // The same wrapper is the OK handler and the back key action, so back behaves like OK.
        _okCallback( dialog );
      };
      SingleObject<SceneManager>.instance.SetBackKeyCallback( backAction );

      //状態設定
      pageConfirmFrameWindow.SetState( _title, _body, yesButton, backAction, false );

      //フェードアウトなしで差し替えるので先にページを終了させる
      if ( _isCloseNowPage )
      {
        mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
      }

      //遷移
      mpb.TransitPage( TransitMode.Common_ConfirmFrameWindow );
    }
    //閉じる
    public void Close()
    {
      mpb.TransitPage( TransitMode.Common_In );
    }
  }//PageConfirmFrameWindow

  //ダイアログウィンドウ
  //----------------------------------------------
  [Serializable]
  public class DataPageCustumDialogWindow : CommonDialogSetting
  {
    public DataPageCustumDialogWindow() : base() { }
  }//DataPageCustumDialogWindow

  [Serializable]
  public class PageCustumDialogWindow : PageBase
  {
    public PageCustumDialogWindow( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    DataPageCustumDialogWindow custumDialogWindow { get { return cpm.dataPageCustumDialogWindow; } }

    public override void Start()
    {
      base.Start();

      if ( custumDialogWindow.window == null )
      {
        // The custom dialog gets separate yes and no handlers on cpm, wired once when the window
        // is first built.
        custumDialogWindow.CreateWindow( cpm.rootPageCustumDialogWindow,
                                       cpm.OnClickCustumDialogYes,
                                       cpm.OnClickCustumDialogNo );
      }

      cpm.dataPageCommon.SystemColliderEnable( true );

      //UI更新
      cpm.StartCoroutine( custumDialogWindow.UpdateUICoroutine() );
    }

    public override void End()
    {
      base.End();

      cpm.dataPageCommon.SystemColliderEnable( false );
    }

    public override void Update()
    {
      base.Update();

      //開いたとき
      if ( isOnChanged && isOn )
      {

      }

      //トゥイーン完了
      if ( isTweensOnChanged && !isTweensOn() )
      {

      }
    }

    public override bool isOnTransitMode( global::TransitMode transitMode )
    {
      return ( TransitMode.Common_CustumDialogWindow == transitMode );
    }



    //開く
    public void OpenCustum( string _title, string _body, string yesButton, string noButton,
      Action<Action> _yesCallback, Action<Action> _noCallback, bool _isCloseNowPage = false )
    {
      //バックキーのコールバックセット
      Action<Action> yesAction = ( dialog ) =>
      {
        //バックキーのコールバッククリア
        SingleObject<SceneManager>.instance.ClearBackKeyCallback();

        _yesCallback( dialog );
      };
      Action<Action> noAction = ( dialog ) =>
      {
        //バックキーのコールバッククリア
        SingleObject<SceneManager>.instance.ClearBackKeyCallback();

        // Both wrappers clear the back key callback first, so after either button the back key no
        // longer triggers the dialog.
        _noCallback( dialog );
      };

      // The back key is bound to the No path, so pressing back behaves like the no button.
      SingleObject<SceneManager>.instance.SetBackKeyCallback( noAction );

      //状態設定
      custumDialogWindow.SetState( _title, _body, yesButton, noButton, yesAction, noAction, false );

      //フェードアウトなしで差し替えるので先にページを終了させる
      if ( _isCloseNowPage )
      {
        mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
      }

      //遷移
      mpb.TransitPage( TransitMode.Common_CustumDialogWindow );
    }

    //閉じる
    public void Close()
    {
      mpb.TransitPage( TransitMode.Common_In );
    }
  }//PageCustumDialogWindow

  //ダイアログウィンドウ
  //----------------------------------------------
  [Serializable]
  public class DataPageDialogWindow : CommonDialogSetting
  {
    public DataPageDialogWindow() : base() { }
  }//DataPageDialogWindow

  [Serializable]
  public class PageDialogWindow : PageBase
  {
    public PageDialogWindow( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    DataPageDialogWindow pageDialogWindow { get { return cpm.dataPageDialogWindow; } }

    public override void Start()
    {
      base.Start();

      //AutoScrollだったらウィンドウの種類を変更する
      DataPageDialogWindow data = pageDialogWindow;
      // Same rebuild rule as the confirm dialog: auto-scroll requests force a Scroll window, and
      // otherwise any type other than Normal is rebuilt as Normal.
      if ( data.isAutoScrollWindow )
      {
        if ( data.type != CommonDialogSetting.WindowType.Scroll )
        {
          if ( data.window != null ) { data.DestoryWindow(); }//破棄

          // Both rebuild paths pass cpm's yes and no handlers, so the new window calls back into
          // the same manager methods.
          data.CreateScrollWindow( cpm.rootPageDialogWindow, cpm.OnClickDialogYes, cpm.OnClickDialogNo );
        }
      }
      //TYPE_MIN以外だった更新
      else if ( data.type != CommonDialogSetting.WindowType.Normal )
      {
        if ( data.window != null ) { data.DestoryWindow(); }//破棄

        data.CreateWindow( cpm.rootPageDialogWindow, cpm.OnClickDialogYes, cpm.OnClickDialogNo );//もう一回生成する
      }

      cpm.dataPageCommon.SystemColliderEnable( true );

      //UI更新
      cpm.StartCoroutine( pageDialogWindow.UpdateUICoroutine() );
    }

    public override void End()
    {
      base.End();

      // End always disables the system collider for this dialog.
      cpm.dataPageCommon.SystemColliderEnable( false );
    }

    public override void Update()
    {
      base.Update();

      //開いたとき
      if ( isOnChanged && isOn )
      {

      }

      //トゥイーン完了
      if ( isTweensOnChanged && !isTweensOn() )
      {

      }
    }

    public override bool isOnTransitMode( global::TransitMode transitMode )
    {
      return ( TransitMode.Common_DialogWindow == transitMode );
    }



    //開く
    public void Open( string _title, string _body, string yesButton, string noButton,
      Action<Action> _yesCallback, Action<Action> _noCallback, bool _isCloseNowPage = false )
    {
      //バックキーのコールバックセット
      Action<Action> yesAction = ( dialog ) =>
      {
        //バックキーのコールバッククリア
        SingleObject<SceneManager>.instance.ClearBackKeyCallback();

        _yesCallback( dialog );
      };
      Action<Action> noAction = ( dialog ) =>
      {
        //バックキーのコールバッククリア
        SingleObject<SceneManager>.instance.ClearBackKeyCallback();

        _noCallback( dialog );
      };

      // The back key runs the No wrapper, so back behaves like the no button.
      SingleObject<SceneManager>.instance.SetBackKeyCallback( noAction );

      //状態設定
      pageDialogWindow.SetState( _title, _body, yesButton, noButton, yesAction, noAction, false );

      //フェードアウトなしで差し替えるので先にページを終了させる
      if ( _isCloseNowPage )
      {
        mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
      }

      //遷移
      mpb.TransitPage( TransitMode.Common_DialogWindow );
    }

    //開く（スクロールダイアログ）
    //_yesCallback は子供ダイアログを開いてはならない。○ボタン押下を検知できなくなるため
    public void OpenScrollDialog( string _title, string _body, string yesButton, string noButton,
      Action<Action> _yesCallback, Action<Action> _noCallback, bool _isCloseNowPage = false )
    {
      //バックキーのコールバックセット
      Action<Action> yesAction = ( dialog ) =>
      {
        //バックキーのコールバッククリア
        SingleObject<SceneManager>.instance.ClearBackKeyCallback();

        // isAutoScrollWindow is reset only after the yes callback finishes, so both paths clear it
        // once the caller has run.
        _yesCallback( dialog );

        //決定押したら元に戻しておく
        pageDialogWindow.isAutoScrollWindow = false;
      };
      Action<Action> noAction = ( dialog ) =>
      {
        //バックキーのコールバッククリア
        SingleObject<SceneManager>.instance.ClearBackKeyCallback();

        _noCallback( dialog );

        //決定押したら元に戻しておく
        pageDialogWindow.isAutoScrollWindow = false;
      };

      SingleObject<SceneManager>.instance.SetBackKeyCallback( noAction );

      //2重で指定する
      pageDialogWindow.isAutoScrollWindow = true;

      //状態設定
      pageDialogWindow.SetState( _title, _body, yesButton, noButton, yesAction, noAction, false );

      //フェードアウトなしで差し替えるので先にページを終了させる
      if ( _isCloseNowPage )
      {
        mpb.sm.GetNowSceneCache().TransitPage( TransitMode.Transit_NONE );
      }

      //遷移
      mpb.TransitPage( TransitMode.Common_DialogWindow );
    }

    //閉じる
    public void Close()
    {
      // Closing returns to Common_In without calling either callback.
      mpb.TransitPage( TransitMode.Common_In );
    }
  }//PageDialogWindow

  //フィールドアイテムウィンドウ
  //----------------------------------------------
  [Serializable]
  public class DataPageFieldItemWindow
  {
    public InfiniteScrollLeagueFieldItemList fieldItemList;//無限リスト
    public UILabel descriptionText;
    public DataPageFieldItemWindow() { }
  }//DataPageFieldItemWindow

  //フィールドアイテム表示
  //----------------------------------------------
  public class PageFieldItemWindow : PageBase
  {
    ExternalData.LeagueItemCategory pageCategory;

    /// <summary>
    /// Stored by Open so SetData can look up that mission's gimmick list.
    /// </summary>
    uint missionId;
    /// <summary>
    /// Cleared and refilled on each SetData, so it holds only the most recently opened mission's
    /// entries.
    /// </summary>
    List<GimmickData> useGimmickDatas = new List<GimmickData>();

    DataPageFieldItemWindow dataItem { get { return cpm.dataPageFieldItemWindow; } }

    public PageFieldItemWindow( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    public override void Start()
    {
      base.Start();

      // Enables the system collider for as long as the item window is open; End disables it again.
      cpm.dataPageCommon.SystemColliderEnable( true );
    }

    public override void End()
    {
      base.End();

      cpm.dataPageCommon.SystemColliderEnable( false );
    }

    public override void Update()
    {
      base.Update();
    }

    //このページを開くアクション
    public override bool isOnTransitMode( global::TransitMode transitMode )
    {
      return ( TransitMode.Common_RoomFieldItemWindow == transitMode );
    }

    //開く
    public void Open( uint _missionId )
    {
      //バックキーのコールバッククリア
      SingleObject<SceneManager>.instance.ClearBackKeyCallback();

      //ミッションIDの保管
      missionId = _missionId;

      // Order matters: SetData must fill useGimmickDatas before SetList hands that list to the
      // infinite list.
      SetData();
      SetDescriptionText();
      SetList();

      //遷移
      mpb.TransitPage( TransitMode.Common_RoomFieldItemWindow );
    }

    //施設データのセットアップ-ミッションデータを見て施設群のデータを有効無効化させる
    void SetData()
    {
      ExternalData ed = SingleObject<ExternalData>.instance;
      List<GimmickData> dataList = ed.GetGimmickDataList();

      // Cleared first so that entries from a previous mission do not remain.
      useGimmickDatas.Clear();



      //リスト化
      if ( ed.mapGimmickListData.ContainsKey( missionId ) )
      {
        // Follows the mission's listed type ids in order. An id with no match in dataList is
        // skipped, and a duplicated id adds the same entry twice.
        foreach ( var data in ed.mapGimmickListData[missionId] )
        {
          // Exists guards the Find call, which returns the first entry with that typeId.
          if ( dataList.Exists( gmcId => gmcId.typeId == data ) )
          {
            //disableを適用
            var get = dataList.Find( gmcId => gmcId.typeId == data );
            // Entries whose enabled flag is false are left out of the list.
            if ( !get.enabled ) { continue; }

            useGimmickDatas.Add( get );
          }
        }
      }
    }


    void SetList()
    {
      // Passes the list built by SetData to the infinite scroll list.
      dataItem.fieldItemList.Initialize( useGimmickDatas );
    }

    //遷移元に応じて、内容を変える
    void SetDescriptionText()
    {
      ExternalData edata = SingleObject<ExternalData>.instance;

      // The current scene's to value is cast through int to TransitMode to choose the text.
      TransitMode transit = (TransitMode)(int)mpb.sm.nowScene.to;
      switch ( transit )
      {
        case TransitMode.Arena_Confirm:
          // The branches shown all load the same language key into the description label.
          dataItem.descriptionText.text = edata.GetLanguageData( "system_1061" );
          break;
        case TransitMode.Tower_Top:
        case TransitMode.Tower_ConfirmTeam:
          dataItem.descriptionText.text = edata.GetLanguageData( "system_1061" );
          break;
        default:
          dataItem.descriptionText.text = edata.GetLanguageData( "system_1061" );
          break;
      }
    }
  }//PageFieldItemWindow

  //フレームウィンドウ
  //----------------------------------------------
  [Serializable]
  public class DataPageFrameWindow : CommonDialogSetting
  {
    public DataPageFrameWindow() : base() { }
  }//DataPageFrameWindow

  [Serializable]
  public partial class PageFrameWindow : PageBase
  {
    public PageFrameWindow( ManagerPageBase mpb, Transform root ) : base( mpb, root ) { }

    DataPageFrameWindow pageFrameWindow { get { return cpm.dataPageFrameWindow; } }

    public override void Start()
    {
      base.Start();

      // The frame window is built on first open and reused afterwards, with cpm's yes and no
      // handlers.
      if ( pageFrameWindow.window == null )
      {
        pageFrameWindow.CreateWindow( cpm.rootPageFrameWindow,
                                      cpm.OnClickFrameWindowYes,
                                      cpm.OnClickFrameWindowNo );
      }

      cpm.dataPageCommon.SystemColliderEnable( true );

      //UI更新
      cpm.StartCoroutine( pageFrameWindow.UpdateUICoroutine() );
    }

    public override void End()
    {
      base.End();

      // End always disables the system collider here.
      cpm.dataPageCommon.SystemColliderEnable( false );
    }

    public override void Update()
    {
      base.Update();

      //開いたとき
      if ( isOnChanged && isOn )
      {

      }

      //トゥイーン完了
      if ( isTweensOnChanged && !isTweensOn() )
      {

      }
    }

    public override bool isOnTransitMode( global::TransitMode transitMode )
    {
      // This page is active only for the Common_FrameWindow transit mode.
      return ( TransitMode.Common_FrameWindow == transitMode );
    }
  }//PageFrameWindow
}//CommonPageManager

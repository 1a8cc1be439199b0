/// <summary>
/// シーンのラベル処理を行うクラス
/// LabelContents.prefabにつける
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class SceneLabelContents : MonoBehaviour
{
  /// <summary>
  /// 挿入位置
  /// </summary>
  public Transform contents;

  /// <summary>
  /// 挿入位置の親
  /// </summary>
  public GameObject BgParent;

  /// <summary>
  /// ボタン背景
  /// </summary>
  public UITexture buttonBg;

  /// <summary>
  /// 戻るボタンコライダー
  /// </summary>
  public Collider buttonCollider;

  /// <summary>
  /// ボタンイベント
  /// </summary>
  public UIEventTrigger trigger;

  /// <summary>
  /// ラベル
  /// </summary>
  public UILabel label;

  /// <summary>
  /// ラベルの背景
  /// </summary>
  public UISprite labelBg;

  /// <summary>
  /// 背景のフレーム
  /// </summary>
  public UISprite bgFrame;

  /// <summary>
  /// 罫線
  /// </summary>
  public UISprite line;

  /// <summary>
  /// サブのラベルの背景
  /// </summary>
  public UISprite subLabelBg;

  /// <summary>
  /// ラベルの裏の白背景
  /// </summary>
  public UISprite labelBgMask;

  /// <summary>
  /// ユニット名
  /// </summary>
  public UILabel unitName;

  /// <summary>
  /// キャラクターサブ名
  /// </summary>
  public UILabel unitSubName;

  /// <summary>
  /// キャラクター番号
  /// </summary>
  public UILabel unitNo;

  /// <summary>
  /// 背景 (キャラクターにつけると名前)
  /// </summary>
  public UISprite unitBg;

  /// <summary>
  /// レアリティのグリッド
  /// </summary>
  public GameObject rareGrid;

  /// <summary>
  /// レアリティグリッドのしたの星画像
  /// </summary>
  public List<UISprite> rareStar = new List<UISprite>();

  /// <summary>
  /// ヘルプボタン[?]
  /// </summary>
  public GameObject helpButton;

  /// <summary>
  /// ヘルプボタンに設定しているTextureStringクラス
  /// </summary>
  public TextureString helpTextureString;

  /// <summary>
  /// 表示をする文字列
  /// </summary>
  [HideInInspector]
  public string text;
  /// <summary>
  /// The language id behind text. It is emptied with text whenever a new scene label is applied,
  /// and stays empty when a character name is shown.
  /// </summary>
  public string lngID;

  /// <summary>
  /// 戻るボタンかどうか
  /// </summary>
  public bool isBackButton;

  /// <summary>
  /// ラベルのデータ
  /// </summary>
  public SceneLabelContentsData labelContentsData;

  /// <summary>
  /// 外部データ
  /// </summary>
  public ExternalData ed
  {
    get { return SingleObject<ExternalData>.instance; }
  }
  public SceneManager sm
  {
    get { return SingleObject<SceneManager>.instance; }
  }

  /// <summary>
  /// The last colour passed to SetLabelBgColor; IsChangeHeaderText compares against it to detect a
  /// colour change.
  /// </summary>
  SceneLabelContentsAsset.LabelColor colorType = SceneLabelContentsAsset.LabelColor.Normal;

  public void Awake()
  {

  }

  public void SetTargetObject(GameObject _target)
  {
  }

  /// <summary>
  /// Clears only the label and lngID, not text or colorType; IsChangeHeaderText then reports a
  /// change for any asset whose language text is non-empty.
  /// </summary>
  public void ResetLabelText()
  {
    label.text = string.Empty;
    lngID = string.Empty;
  }

  /// <summary>
  /// ラベルが更新されたかどうか
  /// </summary>
  /// <param name="_labelContentsData"></param>
  /// <returns></returns>
  public bool IsChangeHeaderText(SceneLabelContentsAsset _labelContentsData)
  {
    // 文字列ではなく名前が入力されている場合は無条件で更新する
    if (!string.IsNullOrEmpty(_labelContentsData.charaName) && !string.IsNullOrEmpty(_labelContentsData.charaSubName))
    {
      // Both names must be non-empty; a character with an empty sub-name falls through to the
      // text, colour and back-button comparisons.
      return true;
    }

    // Any one of label text, colour or back-button state differing from the asset counts as a
    // change.
    if (label.text != ed.GetLanguageData(_labelContentsData.language)
      || colorType != _labelContentsData.color
      || isBackButton != _labelContentsData.isBackButton)
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// ヘッダー部分を表示しない場合の判定
  /// </summary>
  /// <param name="_labelContentsData"></param>
  /// <returns></returns>
  public bool IsDisableHeader(SceneLabelContentsAsset _labelContentsData)
  {
    // テキストが入力されておらず、名前がされてていない場合か
    // 戻るボタンがfalseの場合は、非表示
    if (string.IsNullOrEmpty(_labelContentsData.language)
      && string.IsNullOrEmpty(_labelContentsData.charaName)
      && !_labelContentsData.isBackButton
      )
    {
      // A back button alone is enough to keep the header, even with no text or name.
      return true;
    }

    return false;
  }

  public SceneLabelContentsAsset GetLabelContentsData(TransitMode _mode)
  {
    // A fresh data object is used, so labelContentsData is neither read nor replaced, and a mode
    // without an entry yields null.
    SceneLabelContentsData data = new SceneLabelContentsData();

    SceneLabelContentsAsset mData = data.GetData(_mode);
    if (mData != null)
    {
      return mData;
    }

    return null;
  }

  public void SetSceneLabel(TransitMode _mode)
  {
    // labelContentsData is replaced on every call, even when the mode has no entry.
    labelContentsData = new SceneLabelContentsData();

    SceneLabelContentsAsset mData = labelContentsData.GetData(_mode);

    if (mData != null)
    {
      // 切り替え可能か
      if (!mData.isChange)
      {
        // An asset with isChange false leaves every widget, text and lngID exactly as the previous
        // call set them.
        return;
      }

      text = string.Empty;
      lngID = string.Empty;
     
      // BgParent is shown here and hidden again below when a character name is present.
      BgParent.SetActive(true);

      // 戻るボタンかどうか
      buttonBg.alpha = mData.isBackButton ? 1.0f : 0.0f;
      helpTextureString.enabled = true;

      // ヘルプボタン[?]の表示をしているかどうか
      HelpButtonActive(mData);

      // 戻るボタンのColliderON OFF
      buttonCollider.enabled = mData.isBackButton;

      // Stored for IsChangeHeaderText, which compares it with the next asset's back-button flag.
      isBackButton = mData.isBackButton;

      // キャラクター名がある場合
      if (!string.IsNullOrEmpty(mData.charaName))
      {
        // The character branch never sets text, so the main label gets empty text and alpha 0
        // further down; unitNo shows charaId 12 as No.12.
        unitName.text = mData.charaName;
        unitSubName.text = mData.charaSubName;
        unitNo.text = "No." + mData.charaId;
        unitBg.enabled = true;

        BgParent.SetActive(false);

        /////////////////////////////////////////////////////////////
        // レアリティ表示判定
        /////////////////////////////////////////////////////////////
        Unit unit = null;
        // Takes the first album unit whose albumId equals charaId. With no match, unit stays null
        // and the enabled rarity icon is used, as for a unit without IsDegMixEnabled.
        foreach (var albumUnit in ed.albumUnits.Values)
        {
          if (albumUnit.albumId == mData.charaId)
          {
            unit = albumUnit;
            break;
          }
        }

        string RareIconName = (unit == null || !unit.IsDegMixEnabled) ? GameConfig.RareIconNameEnable : GameConfig.RareIconNameBlazing;
        /////////////////////////////////////////////////////////////

        // レアが設定してあるかどうか
        if (mData.rare >= 90)
        {
          // A rare value of 90 or more hides the whole star row.
          rareGrid.SetActive(false);
        }
        else
        {
          rareGrid.SetActive(true);

          // With maxEvoRare 5, rare 3 and six star sprites, stars 0 to 2 use RareIconName, stars 3
          // and 4 the disabled icon, and star 5 is hidden. Only sprites in the list are touched,
          // so a larger maxEvoRare shows no extra stars.
          for (int i = 0; i < rareStar.Count; i++)
          {
            // 表示する数よりも、該当するインデックスが少ない場合？
            if (i < mData.maxEvoRare)
            {
              rareStar[i].enabled = true;

              if (i < mData.rare)
              {
                rareStar[i].spriteName = RareIconName;
              }
              else
              {
                rareStar[i].spriteName = GameConfig.RareIconNameDisable;
              }
            }
            else
            {
              rareStar[i].enabled = false;
            }
          }
        }

      }
      else
      {
        // キャラクター名がない場合は、非表示
        unitName.text = string.Empty;
        unitSubName.text = string.Empty;
        unitNo.text = string.Empty;
        unitBg.enabled = false;
        rareGrid.SetActive(false);

        // テキストをラベルに設定する
        lngID = mData.language;
        // Only this branch fills text, from the language lookup of the asset's id.
        text = ed.GetLanguageData(lngID);
      }

      // Runs for both branches, so the colour and colorType are updated even for a character
      // header.
      SetLabelBgColor(mData.color);

      label.text = text;

      // Empty text hides the label through alpha; the label object stays active.
      label.alpha = string.IsNullOrEmpty(text) ? 0.0f : 1.0f;

      // 座標を指定する
      label.transform.localPosition = !mData.isBackButton ?
        new Vector3(-45, -20) : new Vector3(75, -20);

      // Moves the whole contents block to the asset's position.
      contents.localPosition = mData.position;
    }
    else
    {
      // With no asset for the mode, only text is cleared; the widgets keep showing the previous
      // header.
      text = string.Empty;
    }
  }

  /// <summary>
  /// ラベル背景の色を指定する
  /// </summary>
  /// <param name="color"></param>
  public void SetLabelBgColor(SceneLabelContentsAsset.LabelColor color)
  {
    // Baseline set before the switch: main background, frame and rule on; sub background and mask
    // off; gradient on with a white outline. Each case overrides only what differs.
    labelBg.enabled = true;
    subLabelBg.enabled = false;
    labelBgMask.enabled = false;
    label.applyGradient = true;

    bgFrame.enabled = true;
    line.enabled = true;
    label.effectColor = Color.white;

    switch (color)
    {
      // White turns labelBg on without setting its colour, so it keeps whatever colour an earlier
      // call left; both white variants drop the gradient and use a black outline.
      case SceneLabelContentsAsset.LabelColor.White:
        labelBg.enabled = true;
        subLabelBg.enabled = true;
        labelBgMask.enabled = true;

        label.applyGradient = false;
        label.effectColor = Color.black;

        break;
      case SceneLabelContentsAsset.LabelColor.White_RedFrame:
        labelBg.enabled = false;
        bgFrame.enabled = false;
        line.enabled = false;
        subLabelBg.enabled = true;
        labelBgMask.enabled = true;

        label.applyGradient = false;
        label.effectColor = Color.black;
        break;
      // Gold, Blue, Red, Yellow and the default set the same background and gradient colours; only
      // Violet sets different ones.
      case SceneLabelContentsAsset.LabelColor.Gold:
        labelBg.color = new Color(255 / 255.0f, 136 / 255.0f, 51 / 255.0f);

        label.gradientTop = new Color(100 / 255.0f, 100 / 255.0f, 100 / 255.0f);
        label.gradientBottom = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f);
        break;
      case SceneLabelContentsAsset.LabelColor.Blue:
        labelBg.color = new Color(255 / 255.0f, 136 / 255.0f, 51 / 255.0f);

        label.gradientTop = new Color(100 / 255.0f, 100 / 255.0f, 100 / 255.0f);
        label.gradientBottom = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f);
        break;
      case SceneLabelContentsAsset.LabelColor.Red:
        labelBg.color = new Color(255 / 255.0f, 136 / 255.0f, 51 / 255.0f);

        label.gradientTop = new Color(100 / 255.0f, 100 / 255.0f, 100 / 255.0f);
        label.gradientBottom = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f);
        break;
      case SceneLabelContentsAsset.LabelColor.Violet:
        labelBg.color = new Color(119 / 255.0f, 68 / 255.0f, 153 / 255.0f);

        label.gradientTop = new Color(198 / 255.0f, 113 / 255.0f, 255 / 255.0f);
        label.gradientBottom = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f);
        break;
      case SceneLabelContentsAsset.LabelColor.Yellow:
        labelBg.color = new Color(255 / 255.0f, 136 / 255.0f, 51 / 255.0f);

        label.gradientTop = new Color(100 / 255.0f, 100 / 255.0f, 100 / 255.0f);
        label.gradientBottom = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f);
        break;
      default:
          labelBg.color = new Color(255 / 255.0f, 136 / 255.0f, 51 / 255.0f);

          label.gradientTop = new Color(100 / 255.0f, 100 / 255.0f, 100 / 255.0f);
          label.gradientBottom = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f);
        break;
    }

    // Saved after the switch so IsChangeHeaderText sees the colour now shown.
    colorType = color;
  }


  /// <summary>
  /// ヘルプボタン[?]の表示
  /// </summary>
  public void HelpButtonActive(SceneLabelContentsAsset sceneLabelContentsAsset)
  {
    // The help state read from the transition data decides the button. A value matched by no case
    // leaves helpButton's active state as it was.
    switch (sm.stm.stpm.HelpButtonState())
    {
      case TransitModeParamData.HelpType.Non:
        helpButton.SetActive(false);
        break;
      case TransitModeParamData.HelpType.Help:
        // The button gets MaintenanceFunc only when both maintenance checks hold; otherwise it
        // gets NotMaintenanceFunc.
        helpButton.SetActive(true);

        // 一時的に[決定]を表示しないようにするメンテチェック
        if (ed.IsLeagueMaintenanceOnlyUseTeam() && ed.IsOnLeagueMaintenancePage())
        {
          ed.MaintenanceFunc(helpButton);
        }
        else
        {
          ed.NotMaintenanceFunc(helpButton);
        }
        break;
      case TransitModeParamData.HelpType.Description:

        // The description id is stored on ExternalData so OnClickHelpButton can open the same
        // description later.
        ed.selectDescriptionIndex = sceneLabelContentsAsset.description_id;

        helpButton.SetActive(true);

        // 一時的に[決定]を表示しないようにするメンテチェック
        if (ed.IsLeagueMaintenanceOnlyUseTeam() && ed.IsOnLeagueMaintenancePage())
        {
          ed.MaintenanceFunc(helpButton);
        }
        else
        {
          ed.NotMaintenanceFunc(helpButton);
        }
        break;
    }
  }

  /// <summary>
  /// ヘルプボタン[?]を押した際の呼出処理
  /// </summary>
  public void OnClickHelpButton()
  {
    // The select sound plays before the switch, so it also plays when the state is neither Help
    // nor Description.
    SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);

    // The state here is read from ed._transitParamHelp, and the Description case opens the index
    // HelpButtonActive last stored.
    switch (ed._transitParamHelp.helpButton_state)
    {
      case TransitModeParamData.HelpType.Help:
        sm.cm.OpenHelpPageDialog();
        break;
      case TransitModeParamData.HelpType.Description:
        sm.tm.OpenDescriptionDialog(ed.selectDescriptionIndex);
        break;
    }
  }

  /// <summary>
  /// 戻るボタン
  /// </summary>
  public void OnClickBackButton()
  {
    // チュートリアル中の処理は行わせない
    if (!ed.isNowTutorialPlay)
      sm.BackAction();
  }
}

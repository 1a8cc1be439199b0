/*
 * Styles the UILabel on the same GameObject from inspector values. Start centres its pivot, copies
 * the depth, then sizes it: with a frame sprite, each non-zero axis becomes the smaller of frame
 * and configured size, shrunk by the margin; without a frame, the configured width and height are
 * used as given. Start ends by applying the grey-out look. ChangeGrayOutMode can later switch
 * between a grey outlined look and a white outlined one whose gradient depends on the button
 * colour type.
 */
using UnityEngine;

public class CommonLabelSetting : MonoBehaviour
{
  /// <summary>
  /// ラベルの色を指定
  /// </summary>
  public CommonButtonSetting.ButtonType labelType;

  /// <summary>
  /// グレーアウトするかどうか
  /// </summary>
  public bool isGray = false;

  /// <summary>
  /// 深さ
  /// </summary>
  public int depth;

  /// <summary>
  /// サイズX
  /// </summary>
  public int width;

  /// <summary>
  /// サイズY
  /// </summary>
  public int height;

  /// <summary>
  /// ボタンテキストかどうか
  /// </summary>
  public bool isButtonLabel = false;

  /// <summary>
  /// ラベルコンポーネント
  /// </summary>
  UILabel label;

  /// <summary>
  /// フレームスプライト
  /// </summary>
  public UISprite frame;

  /// <summary>
  /// マージン
  /// </summary>
  int Margin
  {
    // Negative, so the label sits inside the frame: a frame 200 wide with width 150 gives min(200,
    // 150) - 10 = 140.
    get { return -10; }
  }

  void Start()
  {
    label = GetComponent<UILabel>();
    // Without a label nothing is styled.
    if (label == null) return;
    label.pivot = UIWidget.Pivot.Center;
    label.depth = depth;
    if (frame != null)
    {
      // A label axis that is zero is left alone, and Mathf.Max keeps a fitted axis at 1 or more
      // even when the frame or width is 10 or less.
      if(label.width != 0)
      {
        int frameWidth = Mathf.Min(frame.width, width);
        label.width = Mathf.Max(1, frameWidth + Margin);
      }
      if (label.height != 0)
      {
        int frameHeight = Mathf.Min(frame.height, height);
        label.height = Mathf.Max(1, frameHeight + Margin);
      }
    }
    else
    {
      label.width = width;
      label.height = height;
    }
    
    ChangeGrayOutMode(isGray);
  }

  /// <summary>
  /// グレーアウト処理切り替え
  /// </summary>
  /// <param name="_isGray"></param>
  public void ChangeGrayOutMode(bool _isGray)
  {
    // The flag is stored before the null check, so a call made before Start still takes effect
    // when Start applies isGray.
    isGray = _isGray;
    if (label == null) return;
    if (isGray)
    {
      Color textColor = new Color(0.8f, 0.8f, 0.8f);
      label.color = textColor;
      
      label.effectStyle = UILabel.Effect.Outline8;
      label.effectColor = new Color(0, 0, 0);
      label.effectDistance = new Vector2(1, 1);

      // The grey look fades from the light grey text colour at the top to a mid grey at the
      // bottom.
      label.applyGradient = true;
      label.gradientTop = label.color;
      label.gradientBottom = new Color(128 / 255.0f, 128 / 255.0f, 128 / 255.0f);
    }
    else
    {
      label.color = new Color(1, 1, 1);

      label.effectStyle = UILabel.Effect.Outline8;
      label.effectColor = new Color(0, 0, 0);
      label.effectDistance = new Vector2(2, 2);

      // Button types not listed show no gradient.
      switch (labelType)
      {
        case CommonButtonSetting.ButtonType.beige:
        case CommonButtonSetting.ButtonType.orange:
        case CommonButtonSetting.ButtonType.wineRed:
        case CommonButtonSetting.ButtonType.yellow:
        case CommonButtonSetting.ButtonType.green:
        case CommonButtonSetting.ButtonType.blueGray:
          label.applyGradient = true;
          label.gradientTop = label.color;
          label.gradientBottom = new Color(255 / 255.0f, 224 / 255.0f, 32 / 255.0f);
          break;

        case CommonButtonSetting.ButtonType.panelOn:
        case CommonButtonSetting.ButtonType.panelOff:
          label.applyGradient = false;
          break;

        default:
          label.applyGradient = false;
          break;
      }
    }
    // ボタンラベルの位置調整
    if (isButtonLabel)
      label.transform.localPosition = new Vector3(-4.0f, 6.0f, 0.0f);
  }
}

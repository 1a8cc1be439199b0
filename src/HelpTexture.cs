/*
 * Loads a help image by key and shows it on the UITexture of the same GameObject, resizing the
 * widget to the image's pixel size.
 */
using UnityEngine;

/// <summary>
/// ヘルプテクスチャ
/// </summary>
public class HelpTexture : MonoBehaviour
{

  UITexture uiTexture;


  /// <summary>
  /// 外部データ
  /// </summary>
  public ExternalData ed
  {
    get { return SingleObject<ExternalData>.instance; }
  }

  /// <summary>
  /// テクスチャ取得
  /// </summary>
  /// <param name="_key"></param>
  /// <returns></returns>
  public UITexture GetTexture(string _key)
  {
    // The widget is looked up once and cached. If it or the image is missing, nothing changes and
    // the cached widget, possibly null, is returned.
    if (!uiTexture)
    {
      uiTexture = GetComponent<UITexture>();
    }

    Texture2D helpTexture = ed.rm.GetHelpTexture(_key);

    if (uiTexture && helpTexture)
    {
      uiTexture.mainTexture = helpTexture;
      uiTexture.material = ResourceManager.CreateMaterial(helpTexture);

      uiTexture.width = helpTexture.width;
      uiTexture.height = helpTexture.height;
    }

    return uiTexture;
  }

}

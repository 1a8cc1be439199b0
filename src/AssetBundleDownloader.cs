using UnityEngine;

/// <summary>
/// アセットバンドルのダウンローダー(ResourceManager に付くコンポーネント)
/// </summary>
public class AssetBundleDownloader : MonoBehaviour
{
}

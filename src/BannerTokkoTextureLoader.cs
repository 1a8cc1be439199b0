using UnityEngine;

/// <summary>
/// 特攻バナーのテクスチャ読み込み
/// </summary>
public class BannerTokkoTextureLoader : MonoBehaviour
{
}

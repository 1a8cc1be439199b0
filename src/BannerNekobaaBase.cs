using UnityEngine;

/// <summary>
/// ネコババ限定バナー
/// </summary>
public class BannerNekobaaBase : MonoBehaviour
{
}

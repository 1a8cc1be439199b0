using UnityEngine;

/// <summary>
/// 複数のテクスチャをまとめたアトラス
/// </summary>
public class TextureCombiner : MonoBehaviour
{
}

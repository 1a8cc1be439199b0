using UnityEngine;

/// <summary>
/// テクスチャで表示する文字列
/// </summary>
public class TextureString : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// ユニットアイコンの読み込み
/// </summary>
public class UnitIconLoader : MonoBehaviour
{
}

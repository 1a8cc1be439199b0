using UnityEngine;

/// <summary>
/// 切り替え表示するUI
/// </summary>
public class SwitchingUIBase : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// ユニット詳細のパッシブ表示
/// </summary>
public class UnitDetailPassiveInfo : MonoBehaviour
{
}

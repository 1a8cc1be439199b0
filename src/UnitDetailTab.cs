using UnityEngine;

/// <summary>
/// ユニット詳細のタブ
/// </summary>
public class UnitDetailTab : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// ユニット詳細のステータス表示
/// </summary>
public class UnitDetailStatus : MonoBehaviour
{
}

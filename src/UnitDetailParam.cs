using UnityEngine;

/// <summary>
/// ユニット詳細のパラメータ表示
/// </summary>
public class UnitDetailParam : MonoBehaviour
{
}

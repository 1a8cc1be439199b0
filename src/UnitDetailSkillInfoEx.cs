using UnityEngine;

/// <summary>
/// ユニット詳細のスキル表示
/// </summary>
public class UnitDetailSkillInfoEx : MonoBehaviour
{
}

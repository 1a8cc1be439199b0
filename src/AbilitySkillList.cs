using UnityEngine;

/// <summary>
/// アビリティスキル一覧のアセット
/// </summary>
public class AbilitySkillList : MonoBehaviour
{
}

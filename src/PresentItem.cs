using UnityEngine;

/// <summary>
/// プレゼントアイテムの表示
/// </summary>
public class PresentItem : MonoBehaviour
{
}

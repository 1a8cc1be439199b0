using UnityEngine;

/// <summary>
/// チュートリアル中のタッチ判定
/// </summary>
public class TutorialCollider : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// チュートリアルのカーソル
/// </summary>
public class TutorialCursor : MonoBehaviour
{
}

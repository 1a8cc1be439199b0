using UnityEngine;

/// <summary>
/// チュートリアルのフォーカス枠
/// </summary>
public class TutorialFocus : MonoBehaviour
{
}

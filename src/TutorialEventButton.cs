using UnityEngine;

/// <summary>
/// チュートリアル中に押せるボタン
/// </summary>
public class TutorialEventButton : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// ストーリー再生
/// </summary>
public class StoryManager : MonoBehaviour
{
}

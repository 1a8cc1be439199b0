using UnityEngine;

/// <summary>
/// 覚醒演出
/// </summary>
public class BlazingUXManager : MonoBehaviour
{
}

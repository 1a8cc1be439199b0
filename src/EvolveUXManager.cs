using UnityEngine;

/// <summary>
/// 進化演出
/// </summary>
public class EvolveUXManager : MonoBehaviour
{
}

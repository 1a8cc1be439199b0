using UnityEngine;

/// <summary>
/// ユニットカードのパーティクル
/// </summary>
public class UnitParticle : MonoBehaviour
{
}

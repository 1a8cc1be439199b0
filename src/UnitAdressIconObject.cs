using UnityEngine;

/// <summary>
/// ユニットの拠点アイコンオブジェクト.
/// </summary>
public class UnitAdressIconObject : MonoBehaviour 
{
}

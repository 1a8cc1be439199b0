using UnityEngine;

/// <summary>
/// Marks a root of the map images, which the map managers find and place over the field.
/// </summary>
public class MapRoot : MonoBehaviour
{
}

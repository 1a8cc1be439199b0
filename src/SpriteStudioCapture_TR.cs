/*
 * Empty component that requires a Camera on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SpriteStudioCapture_TR : MonoBehaviour
{
}

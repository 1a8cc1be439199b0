using UnityEngine;
public abstract class TrailEffect : MonoBehaviour {}

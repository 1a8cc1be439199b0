using UnityEngine;
public class PolyLine : MonoBehaviour { public enum ArrowType { Friend } }

using UnityEngine;
public class CutInLabel : MonoBehaviour {}

using UnityEngine;
public class BattleMultiStamp : MonoBehaviour {}

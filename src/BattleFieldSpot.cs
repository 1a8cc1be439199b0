using UnityEngine;
public class BattleFieldSpot : MonoBehaviour {}

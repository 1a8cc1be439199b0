using UnityEngine;
public class BattleMultiStampMenu : MonoBehaviour {}

using UnityEngine;
public class BattleViewerSetting : MonoBehaviour {}

using UnityEngine;
public class BattleVSGaugeModule {}

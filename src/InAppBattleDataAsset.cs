using UnityEngine;
public static class InAppBattleDataAsset {}

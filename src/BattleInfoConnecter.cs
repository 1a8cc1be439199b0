using UnityEngine;
public class BattleInfoConnecter { public struct ConnectInfo {} public struct NextInfo {} }

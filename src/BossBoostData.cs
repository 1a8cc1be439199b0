using UnityEngine;
public class BossBoostData {}

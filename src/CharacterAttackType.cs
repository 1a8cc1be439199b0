using UnityEngine;
public class CharacterAttackType { public enum CauseType { Attack } }

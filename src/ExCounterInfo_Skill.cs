using UnityEngine;
public class ExCounterInfo_Skill {}

using UnityEngine;
public class ExCounterInfo_Secret {}

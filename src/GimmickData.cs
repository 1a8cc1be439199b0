using UnityEngine;
public class GimmickData {}

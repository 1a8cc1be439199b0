using UnityEngine;
public class SumiSplash {}

using UnityEngine;
public static class ProgressNextLoadMap {}

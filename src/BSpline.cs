using UnityEngine;
public class BSpline {}

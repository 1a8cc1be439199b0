using UnityEngine;
public class ProgressStartLoad {}

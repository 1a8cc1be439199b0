using UnityEngine;
public class MultiStampData {}

using UnityEngine;
public class DeployMarker {}

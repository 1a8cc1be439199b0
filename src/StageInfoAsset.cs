/*
 * MonoBehaviour holding the stage list assets that StageInfo copies into StageList objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class StageInfoAsset : MonoBehaviour
{
	public List<StageListAsset> stages = new List<StageListAsset>();
}

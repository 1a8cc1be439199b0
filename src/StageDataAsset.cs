/*
 * Holds one StageData; Clone copies the component and swaps in data.Clone().
 */
using UnityEngine;
using System;

[Serializable]
public class StageDataAsset : MonoBehaviour
{
	public StageData data;

	public StageDataAsset Clone()
	{
		StageDataAsset clone = (StageDataAsset)this.MemberwiseClone();
		clone.data = data.Clone();
		return clone;
	}
}

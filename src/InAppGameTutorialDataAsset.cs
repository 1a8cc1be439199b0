/*
 * Inspector slot for the tutorial asset that InAppGameTutorialData reads.
 */
using UnityEngine;

[System.Serializable]
public class InAppGameTutorialDataAsset
{
	[SerializeField]
	public TutorialDataAsset	tutorialDataAsset;
}

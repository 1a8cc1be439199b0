/*
 * Tutorial id copied from an asset's tutorialDataAsset. It stays 0 when that reference tests
 * false.
 */
using UnityEngine;

public class InAppGameTutorialData
{
	public int	tutorialId;

	public InAppGameTutorialData()
	{
	}

	public InAppGameTutorialData( InAppGameTutorialDataAsset asset )
	{
		if( asset.tutorialDataAsset )
			tutorialId = asset.tutorialDataAsset.tutorialId;
	}
}

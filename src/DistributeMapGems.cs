/*
 * Keeps a list of DistributeGems and returns the first entry matching both wave index and index,
 * or null.
 */
using System.Collections.Generic;

public class DistributeMapGems
{

	public List<DistributeGems> gems = new List<DistributeGems>();

	public DistributeGems Search(int waveIndex, int index)
	{
		foreach (DistributeGems gem in gems)
		{
			if (gem.waveIndex == waveIndex && gem.index == index)
			{
				return gem;
			}
		}
		return null;
	}
}

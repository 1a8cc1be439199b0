/*
 * Keeps a list of DistributeEggs and returns the first entry whose wave index and index both
 * match, or null when none does.
 */
using System.Collections.Generic;

public class DistributeMapEggs
{

	public List<DistributeEggs> eggs = new List<DistributeEggs>();

	public DistributeEggs Search(int waveIndex, int index)
	{
		foreach (DistributeEggs egg in eggs)
		{
			if (egg.waveIndex == waveIndex && egg.index == index)
			{
				return egg;
			}
		}

		return null;
	}
}

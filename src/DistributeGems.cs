/// <summary>
/// Pairs a wave index and an index with a rarity; DistributeMapGems.Search matches only the first
/// two.
/// </summary>
public class DistributeGems
{

	public int waveIndex;

	public int index;

	public int rarity;

	public DistributeGems(int waveIndex, int index, int rarity)
	{
		this.waveIndex = waveIndex;
		this.index = index;
		this.rarity = rarity;
	}
}

/// <summary>
/// Pairs a wave index with an index; DistributeMapEggs matches on both.
/// </summary>
public class DistributeEggs
{

	public int waveIndex;

	public int index;

	public DistributeEggs(int waveIndex, int index)
	{
		this.waveIndex = waveIndex;
		this.index = index;
	}
}

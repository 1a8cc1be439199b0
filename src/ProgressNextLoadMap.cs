/// <summary>
/// Steps of loading the next map, in order, for the loading progress (9 steps).
/// </summary>
public enum ProgressNextLoadMap
{
	LoadMap,
	MarkerMng,
	BGM,
	Unit,
	BackUnit,
	MapManager,
	LoadAll,
	Setting,
}

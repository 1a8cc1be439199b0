/// <summary>
/// Steps of the battle's first load, for the loading progress (19 steps).
/// </summary>
public enum ProgressStartLoad
{
}

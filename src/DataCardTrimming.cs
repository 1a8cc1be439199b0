/// <summary>
/// カードのトリミング情報
/// </summary>
[System.Serializable]
public class DataCardTrimming
{
}

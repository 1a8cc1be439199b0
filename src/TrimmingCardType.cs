/// <summary>
/// Card trimming contexts with explicit values; Max follows CharaDetail and equals 3.
/// </summary>
public enum TrimmingCardType
{
    HomeTop = 0,
    Gasha = 1,
    CharaDetail = 2,
    Max
}

/// <summary>
/// 旅団のチーム
/// </summary>
public class BrigadeTeam
{
    public int teamIndex;
    public bool isChangePosition;

    /// <summary>
    /// チーム番号。チームインデックスは0始まりの配列の位置であり、チーム番号とは意味合いが異なる。
    /// </summary>
    public int teamNo
    {
        // Team number counts from 1, so index 0 is team 1.
        get { return teamIndex + 1; }
    }

    public BrigadeTeam()
    {
    }

    /// <summary>
    /// New teams made from an index start marked as having moved position.
    /// </summary>
    public BrigadeTeam(int _teamIndex)
    {
        teamIndex = _teamIndex;
        isChangePosition = true;
    }
}

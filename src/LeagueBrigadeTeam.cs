/// <summary>
/// Holds a zero-based team index and the isChangePosition flag. teamNo gives the one-based number,
/// so index 0 is team 1, and the index constructor sets the flag to true.
/// </summary>
public class LeagueBrigadeTeam
{
    public int teamIndex;
    public bool isChangePosition;

    public LeagueBrigadeTeam()
    {
    }

    public LeagueBrigadeTeam(int _teamIndex)
    {
        this.teamIndex = _teamIndex;
        this.isChangePosition = true;
    }

    public int teamNo
    {
        get
        {
            return this.teamIndex + 1;
        }
    }
}

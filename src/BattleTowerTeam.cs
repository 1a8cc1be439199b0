/// <summary>
/// バトルタワーでチーム編成する際のチームを管理するクラス
/// </summary>
public class BattleTowerTeam {
	/// チームのインデックス
	public int teamIndex;

	/// <summary>
	/// Leaves teamIndex at 0.
	/// </summary>
	public BattleTowerTeam() {}

	public BattleTowerTeam( int _teamIndex ) {
		teamIndex = _teamIndex;
	}

	/// チームNO
	public int teamNo {
		// One-based: teamIndex 0 gives teamNo 1.
		get { return teamIndex + 1; }
	}
}

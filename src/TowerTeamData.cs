/// <summary>
/// Holds one tower team: a team number and six member character numbers, where 0 marks an empty
/// slot. Construction and Initialize both zero every field, and ValidTeam is true when any member
/// slot is non-zero.
/// </summary>
[System.Serializable]
public class TowerTeamData {
	//チームNO
	public uint teamNo = 0;

	//キャラ登録No
	public ulong member1CharaNo = 0;
	public ulong member2CharaNo = 0;
	public ulong member3CharaNo = 0;
	public ulong member4CharaNo = 0;
	public ulong member5CharaNo = 0;
	public ulong member6CharaNo = 0;

	public TowerTeamData(){
		Initialize();
	}

	public void Initialize(){
		teamNo = 0;
		member1CharaNo = 0;
		member2CharaNo = 0;
		member3CharaNo = 0;
		member4CharaNo = 0;
		member5CharaNo = 0;
		member6CharaNo = 0;
	}

	public bool ValidTeam(){
		return member1CharaNo > 0 || member2CharaNo > 0 || member3CharaNo > 0 || member4CharaNo > 0 || member5CharaNo > 0 || member6CharaNo > 0;
	}

}

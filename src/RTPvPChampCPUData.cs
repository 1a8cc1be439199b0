/// <summary>
/// リーグCPU対戦相手: a computer opponent with its six characters
/// </summary>
[System.Serializable]
public class RTPvPChampCPUData
{
	public ulong id;
	public string userName = string.Empty;
	public uint rank;
	public uint titleId;
	public uint titlePoint;
	// チュートリアル戦用
	public bool isPractuceGame;
	public uint[] chara_id = new uint[GameConfig.LEAGUE_BRIGADE_UNIT_MAX];
	public uint[] chara_level = new uint[GameConfig.LEAGUE_BRIGADE_UNIT_MAX];
	public uint[] chara_luck = new uint[GameConfig.LEAGUE_BRIGADE_UNIT_MAX];
}

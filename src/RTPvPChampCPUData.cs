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
	public uint[] chara_id = new uint[6];
	public uint[] chara_level = new uint[6];
	public uint[] chara_luck = new uint[6];
}

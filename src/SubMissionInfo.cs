/// <summary>
/// サブミッション情報: its condition (state is a GameConfig.SubMissionConditionType, compared
/// with value by sign) and reward
/// </summary>
[System.Serializable]
public class SubMissionInfo
{
	public int id;
	public string langSubMissionNameId = string.Empty;
	public int state;
	public int sign;
	public int value;
	// 条件の対象 (所属・属性): flag i stands for type i+1
	public bool[] limited = new bool[0];
	public SubMissionReward subMissionReward = new SubMissionReward();
}

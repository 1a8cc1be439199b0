/// <summary>
/// 助っ人キャラ: a helper the game offers on a stage in place of a friend
/// </summary>
[System.Serializable]
public class AssistantCharacter
{
	public int stageId;
	public string playerName = string.Empty;
	public uint rank;
	public uint title_id;
	public uint chara_id;
	public uint chara_level;
	public uint ability_count;
	public uint luck;
	public uint plus_s;
	public uint plus_a;
	public uint plus_sp;
	public ushort exlimit_count;
	public ushort friend_point;
	public bool isDebug;
}

/// <summary>
/// ギミック説明データ: the name, text and icon shown for a gimmick type.
/// </summary>
public class GimmickData
{
	public int typeId;
	public bool enabled;
	public string titleLangId = string.Empty;
	public string textLangId = string.Empty;
	public uint imageId;
}

using System.Collections.Generic;

/// <summary>
/// 表示済みヘルプ番号: the sub pages seen of one help page
/// </summary>
[System.Serializable]
public class PlayHelpNumbers
{
	public int key;
	public List<int> value = new List<int>();

	public PlayHelpNumbers(int _key, int _subIdx)
	{
		key = _key;
		value.Add(_subIdx);
	}
}

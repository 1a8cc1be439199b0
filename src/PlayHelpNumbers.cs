/// <summary>
/// 表示済みヘルプ番号
/// </summary>
[System.Serializable]
public class PlayHelpNumbers
{
}

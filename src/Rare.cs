/// <summary>
/// レアリティの値(低い順)
/// </summary>
public static class Rare
{
	/// <summary>
	/// Values increase with rarity, so a plain integer comparison orders them.
	/// </summary>
	public const int N = 1;
	public const int R = 2;
	public const int SR = 3;
	public const int SSR = 4;
	public const int EM_AMDIS = 5;
	public const int R6 = 6;
}

/// <summary>
/// UIの定義
/// </summary>
public static class UtDefine
{
	// パネル1枚分の深度の幅
	public const int PanelDepth = 10;
}

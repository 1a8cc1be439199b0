/// <summary>
/// アセットバンドルリソースの定義
/// </summary>
public class ABR
{
	/// <summary>
	/// Image ids of the common background textures (ids below 1000 are boot textures, 1000 and
	/// up download textures; 1001 is the default unit detail background).
	/// </summary>
	public enum TextureId
	{
		BgTitle = 1,
		BgNotes = 2,
		BgCommon = 1001,
		BgArena = 1002,
		BgTower = 1003,
		BgLeague = 1004,
		BgGachaResult = 1005,
		BgBattleResult = 1006,
	}
}

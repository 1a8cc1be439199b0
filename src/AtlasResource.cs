/// <summary>
/// アトラスの定義
/// </summary>
public class AtlasResource
{
	/// <summary>
	/// Atlas ids (AtlasSpriteData.atlasId).
	/// </summary>
	public enum AtlasList
	{
		ATLAS_BOOT,
		ATLAS_TITLE,
		ATLAS_TITLE_METRIC_SELECT,
		ATLAS_NOW_LOADING,
		ATLAS_HOME,
		ATLAS_GASHA,
		ATLAS_FRIEND,
		ATLAS_ARENA,
		ATLAS_BATTLE_COMMON,
		ATLAS_STORY_PLAYER,
	}
}

using UnityEngine;

/// <summary>
/// 特攻バナーのテクスチャ読み込み: the banner image of a stage category, or of a league
/// </summary>
public class BannerTokkoTextureLoader : LanguageUtil
{
	public TextureString textureString;
	public UITexture texture;

	/// <summary>
	/// The category's number fills the name, so Story gives "img_tokkou_banner_00001" when it is 1.
	/// </summary>
	public void Initialize(GameConfig.StageCategory _stageCategory, int _depth)
	{
		Load(string.Format("img_tokkou_banner_{0:D5}", (int)_stageCategory), _depth);
	}

	public void InitializeLeague(int _leagueId, int _depth)
	{
		Load(string.Format("img_league_banner_{0:D5}", _leagueId), _depth);
	}

	private void Load(string _fileName, int _depth)
	{
		if (textureString == null)
		{
			textureString = gameObject.AddComponent<TextureString>();
		}
		if (texture == null)
		{
			texture = gameObject.AddComponent<UITexture>();
		}
		texture.depth = _depth;
		textureString.fileName = _fileName;
		textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
	}
}

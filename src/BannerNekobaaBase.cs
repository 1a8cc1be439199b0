using UnityEngine;

/// <summary>
/// ネコババ限定ショップのバナー: the banner image of the limited shop's event
/// </summary>
public class BannerNekobaaBase : LanguageUtil
{
	public TextureString textureString;
	public UITexture texture;

	/// <summary>
	/// The shop's banner id fills the name, e.g. 7 gives "img_nekobaa_banner_00007"; the stage
	/// category is that of the shop's mission stage.
	/// </summary>
	public void SetNekoBaaLimitedBannerData(GameConfig.StageCategory _stageCategory, NekobaaPageManager.PageInfoData _pageInfoData)
	{
		if (_pageInfoData == null || _pageInfoData.limitedInfo == null)
		{
			return;
		}
		if (textureString == null)
		{
			textureString = gameObject.AddComponent<TextureString>();
		}
		if (texture == null)
		{
			texture = gameObject.AddComponent<UITexture>();
		}
		textureString.fileName = string.Format("img_nekobaa_banner_{0:D5}", _pageInfoData.limitedInfo.banner_id);
		textureString.SetTexture(ResourceManager.ShaderFormat.RGBA);
	}
}

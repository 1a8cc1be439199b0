/*
 * Puts a tower banner on a UITexture, either from a numbered image file through TextureString or
 * from the downloaded tower-mission cache keyed by stage id.
 */
using UnityEngine;

public class BannerTowerStageBase : LanguageUtil
{
    public TextureString textureString;
    public UITexture texture;
    
    public void Initialize( uint _imageId )
    {
        if ( textureString == null ) {
            textureString = gameObject.AddComponent<TextureString>();
        }

        if ( texture == null ) {
            texture = gameObject.AddComponent<UITexture>();
        }

        // The id is padded to five digits, so 12 gives "img_tower_banner_00012".
        textureString.fileName = string.Format( "img_tower_banner_{0:D5}", _imageId );
        textureString.SetTexture( ResourceManager.ShaderFormat.RGBA );
    }

    public void InitializeBanner( int _stageId )
    {
        if( texture == null ) {
            texture = gameObject.AddComponent<UITexture>();
        }

        string langIdFormat = ed.playerParamInfo.useDownLoadTowerBannerFormat;
        string key = string.Format( langIdFormat, _stageId );

        // An uncached key leaves the widget's texture and its size unchanged.
        if( ed.towerMissionBanners.IsCache ( key ) == false ) {
            return;
        }

        Texture2D tex = ed.towerMissionBanners[key];
        texture.mainTexture = tex;
        texture.material = ResourceManager.CreateMaterial( tex );

        texture.width = 540;
        texture.height = 137;
    }
}

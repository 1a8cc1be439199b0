/*
 * Puts an event banner on a UITexture in one of two ways. Initialize loads a numbered image file
 * through TextureString. InitializeBanner takes a downloaded texture from the event-mission cache,
 * keyed by stage id, and grays it when the stage is not open.
 */
using UnityEngine;

public class BannerEventStageBase : LanguageUtil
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

        // D5 pads the id to five digits, so an id of 42 gives "img_event_banner_00042".
        textureString.fileName = string.Format( "img_event_banner_{0:D5}", _imageId );
        textureString.SetTexture( ResourceManager.ShaderFormat.RGBA );
    }

    public void InitializeBanner( int _stageId )
    {
        if( texture == null ) {
            texture = gameObject.AddComponent<UITexture>();
        }

        string langIdFormat = ed.playerParamInfo.useDownLoadBannerFormat;
        string key = string.Format( langIdFormat, _stageId );
        
        // An uncached key leaves the widget's texture, size and color unchanged.
        if( ed.eventMissionBanners.IsCache ( key ) == false ) {
            return;
        }

        Texture2D tex = ed.eventMissionBanners[key];
        texture.mainTexture = tex;
        texture.material = ResourceManager.CreateMaterial( tex );

        texture.width = 512;
        texture.height = 130;

        if( ed.IsOpenStage( (uint)_stageId ) == false ) {
            texture.color = Color.gray;
        }
        else {
            texture.color = Color.white;
        }
    }
}

/*
 * Puts league banner art on a UITexture. Initialize loads a numbered image file through
 * TextureString, and one overload takes a season type and uses its numeric value. The two
 * InitializeBanner overloads take a downloaded texture from the league banner cache, size it, pin
 * its top edge and remove any box collider. Components are added when the fields are null, and an
 * uncached key returns before any layout change.
 */
using UnityEngine;

public class BannerLeagueStageBase : LanguageUtil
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

        // The id is padded to five digits, so 7 gives "img_league_banner_00007".
        textureString.fileName = string.Format( "img_league_banner_{0:D5}", _imageId );
        textureString.SetTexture( ResourceManager.ShaderFormat.RGBA );
    }

    public void Initialize( RTPvPChampSeasonData.SeasonType _seasonType )
    {
        Initialize( (uint)_seasonType );
    }

    public void InitializeBanner( int _stageId )
    {
        if( texture == null ) {
            texture = gameObject.AddComponent<UITexture>();
        }

        string langIdFormat = ed.playerParamInfo.useDownLoadLeagueBannerFormat;
        // The stage id is filled into the downloaded-banner format string taken from player
        // parameters.
        string key = string.Format( langIdFormat, _stageId );

        if( ed.leagueBanners.IsCache ( key ) == false ) {
            return;
        }

        Texture2D tex = ed.leagueBanners[key];
        texture.mainTexture = tex;
        texture.material = ResourceManager.CreateMaterial( tex );

        texture.width = 1000;
        texture.height = 567;
        // With a top pivot, the y of localPosition sets where the banner's top edge sits instead
        // of its center.
        texture.pivot = UIWidget.Pivot.Top;
        transform.localPosition = new Vector3( 0f, 45f );

        // Without its collider, the object is no longer hit by NGUI's input raycasts.
        if ( GetComponent <BoxCollider > () ) {
            Destroy ( GetComponent <BoxCollider > () );
        }
    }

    public void InitializeBanner( RTPvPChampSeasonData.SeasonType _seasonType, int _depth )
    {
        if( texture == null ) {
            texture = gameObject.AddComponent<UITexture>();
        }

        string langIdFormat = ed.playerParamInfo.useDownLoadLeagueBannerFormat;
        // The season type's integer value fills the same format that the other overload fills with
        // a stage id.
        string key = string.Format( langIdFormat, ( int ) _seasonType );

        if( ed.leagueBanners.IsCache ( key ) == false ) {
            return;
        }

        Texture2D tex = ed.leagueBanners[key];
        texture.mainTexture = tex;
        texture.material = ResourceManager.CreateMaterial( tex );

        texture.width = 884;
        texture.height = 503;
        texture.pivot = UIWidget.Pivot.Top;
        // This overload is smaller at 884 by 503, sets draw depth from the caller and sits at y
        // 390.
        texture.depth = _depth;
        transform.localPosition = new Vector3( 0f, 390f );

        if ( GetComponent <BoxCollider > () ) {
            Destroy ( GetComponent <BoxCollider > () );
        }
    }
}

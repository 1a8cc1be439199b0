/*
 * Shows one home banner from the banner texture cache at the texture's own size and forwards input
 * from it. Initialize must run before the click, press and drag handlers, because it stores the
 * banner data and the swap list that they read.
 */
using UnityEngine;

public class BannerEventHomeBase : MonoBehaviour
{
    public int index;
    public UITexture uiTexture;
    public UISprite frame;
    public UISprite bg;

    public Net.BannerData data;

    public HomeBannerSwapListAdviser bannerSwap;

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
    public UIManager um { get { return SingleObject<UIManager>.instance; } }

    public void Initialize( Net.BannerData _bannerData, int _index, HomeBannerSwapListAdviser swapList ) 
    {
        data = _bannerData;
        bannerSwap = swapList;

        // The banner data and swap list are stored before this check, so they are set even when an
        // uncached banner destroys its object and leaves index unchanged.
        if( ed.banners.IsCache( data.banner_id ) == true )
        {
            index = _index;

            Texture2D tmpTex = ed.banners[data.banner_id];
            uiTexture.mainTexture = tmpTex;
            uiTexture.material = ResourceManager.CreateMaterial( tmpTex );
            uiTexture.width = tmpTex.width;
            uiTexture.height = tmpTex.height;

            uiTexture.transform.localPosition = new Vector3( -6f, 8f );

            // UIDragScrollView passes drags that start on this banner to the surrounding scroll
            // view.
            gameObject.AddComponent<UIDragScrollView>();
        }
        else
        {
            DestroyObject( gameObject );
        }
    }
    
    void Update()
    {
    }

    public void OnClickHomeBanner()
    {
        um.OnClickHomeBanner( data );
    }

    public void OnclickHomeEventBanner()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(
            AudioManager.SE_Type.SE_SELECT,
            SingleObject<ExternalData>.instance.getSEVolume,
            false );
    }

	public void OnPress ( bool isDown ) {
		// bannerSwap is null before Initialize runs or when null was passed in, and then press and
		// drag input is ignored.
		if ( bannerSwap != null ) {
			bannerSwap.OnPress ( isDown );
		}
	}

	public void OnDrag ( Vector2 delta ) {
		if ( bannerSwap != null ) {
			// The drag delta is not forwarded; the swap list is only told that a drag happened.
			bannerSwap.Drag ();
		}
	}
}

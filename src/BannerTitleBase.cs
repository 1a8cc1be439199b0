/*
 * Shows one title-screen banner at 374 by 87 in a horizontal scrolling list and scales and dims
 * only its texture by scroll distance. Initialize must run first: it sets the texture, reference
 * offset and adviser. SetRate then supplies the rate that Update scales by, and clicks pass the
 * banner data to the UI manager.
 */
using UnityEngine;

public class BannerTitleBase : MonoBehaviour
{
    public int index;
    public UITexture uiTexture;
    public Net.BannerData data;

    private TitleBannerRollListAdviser rollListAdviser;
    public float maxInv;
    private float range;
    private Vector3 _pos;
    private float _from;
    private float _rate;
    private Transform _transform;

    private UIDragScrollView view;

    public bool isInitialize { get; private set; }

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
    public UIManager um { get { return SingleObject<UIManager>.instance; } }

    public void Initialize( TitleBannerRollListAdviser _rollListAdviser, Net.BannerData _bannerData, int _index )
    {
        data = _bannerData;

        if( ed.banners.IsCache( data.banner_id ) == true )
        {
            index = _index;

            Texture2D tmpTex = ed.banners[data.banner_id];
            uiTexture.mainTexture = tmpTex;
            uiTexture.material = ResourceManager.CreateMaterial( tmpTex );
            uiTexture.width = 374;
            uiTexture.height = 87;

            gameObject.AddComponent<UIDragScrollView>();
        }
        else
        {
            // The destroy is deferred to the end of the frame, so the setup below still runs for
            // an uncached banner.
            DestroyObject( gameObject );
        }

        _transform = transform;

        rollListAdviser = _rollListAdviser;
        
        range = rollListAdviser.itemSize;

        _from = rollListAdviser.transform.localPosition.x - index * rollListAdviser.itemSize;

        isInitialize = true;
    }
    
    public void SetRate( int num )
    {
        _rate = 1f / ( range * num );
    }

    void Update()
    {
        if ( !isInitialize ) {
            return;
        }
        
        float val;

        var pos = rollListAdviser.scrollView.localPosition;

        // Before SetRate the rate is 0, so val stays 0 and the banner keeps full size.
        val = ( pos.x - _from ) * _rate;

        var sin = Mathf.Sin( val * Mathf.PI );

        var scl = 1f - Mathf.Abs( sin * 0.4f );

        // The scale follows 1 minus 0.4 times the magnitude of sin(val·π), floored at 0.7; val 0.5
        // would give 0.6 and is clamped.
        _transform.localScale = scl < 0.7f ? new Vector3( 0.7f, 0.7f, 1f ) : new Vector3( scl, scl, 1f );

        // Only the texture is tinted; below scale 0.85 it turns gray.
        uiTexture.color = scl < 0.85f ? Color.gray : Color.white;
    }

    public void OnClickHomeBanner()
    {
        um.OnClickHomeBanner( data );
    }
}

/*
 * Shows one home banner at 490 by 110 in a horizontal scrolling list and each frame scales and
 * dims it by how far the scroll view has moved from this banner's reference point. Initialize sets
 * the texture and reference values and marks the banner ready. SetRate supplies the rate that
 * Update scales by, and clicks pass the banner data to the UI manager.
 */
using UnityEngine;

public class BannerHomeBase : MonoBehaviour
{
    public int index;
    public UITexture uiTexture;
    public UISprite frame;
    public UISprite bg;

    public Net.BannerData data;

    private HomeBannerRollListAdviser rollListAdviser;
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

    public void Initialize( HomeBannerRollListAdviser _rollListAdviser, Net.BannerData _bannerData, int _index )
    {
        data = _bannerData;

        if( ed.banners.IsCache( data.banner_id ) == true )
        {
            index = _index;

            Texture2D tmpTex = ed.banners[data.banner_id];
            uiTexture.mainTexture = tmpTex;
            uiTexture.material = ResourceManager.CreateMaterial( tmpTex );
            uiTexture.width = 490;
            uiTexture.height = 110;

            gameObject.AddComponent<UIDragScrollView>();
        }
        else
        {
            // DestroyObject takes effect at the end of the frame, so the setup below still runs
            // for an uncached banner while index keeps its previous value.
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
        // Nothing is scaled or tinted until Initialize has stored the adviser and reference
        // values.
        if ( !isInitialize ) {
            return;
        }
        
        float val;

        var pos = rollListAdviser.scrollView.localPosition;

        // val is the scroll offset from this banner's reference point in units of num item widths;
        // before SetRate the rate is 0, so val stays 0 and the banner stays at full size.
        val = ( pos.x - _from ) * _rate;

        var sin = Mathf.Sin( val * Mathf.PI );

        // At val 0 the scale is 1, at val 0.5 it is 0.6 and gets clamped to 0.7 below, and it is
        // back to 1 at val 1.
        var scl = 1f - Mathf.Abs( sin * 0.4f );

        _transform.localScale = scl < 0.7f ? new Vector3( 0.7f, 0.7f, 1f ) : new Vector3( scl, scl, 1f );
        // Below 0.85, which is when the sine's magnitude exceeds 0.375, the texture, frame and
        // background all turn gray together.
        uiTexture.color = scl < 0.85f ? Color.gray : Color.white;
        frame.color = scl < 0.85f ? Color.gray : Color.white;
        bg.color = scl < 0.85f ? Color.gray : Color.white;
    }

    public void OnClickHomeBanner()
    {
        um.OnClickHomeBanner( data );
    }
}

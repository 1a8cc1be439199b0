/*
 * Shows one gacha banner at a fixed 264 by 85 size, with an optional category title, and reports
 * clicks to a callback as its list index. Initialize uses the cached banner texture, or a blank
 * placeholder when none is cached. It then sizes the background and frame around the texture and
 * records scroll reference values from the roll list adviser. SetRate turns the adviser's item
 * size and a count into a rate; until it is called the rate stays zero.
 */
using UnityEngine;
using System;

public class BannerGashaBase : MonoBehaviour
{
    public int index;
    public UITexture uiTexture;
    public Net.BannerData data;

    public UILabel title;
    public UISprite titleBG;

    public UISprite frame;
    public UISprite bg;

    private GashaBannerRollListAdviser rollListAdviser;
    public float maxInv;
    private float range;
    private Vector3 _pos;
    private float _from;
    private float _rate;
    private Transform _transform;

    private UIDragScrollView view;

    /// <summary>
    /// Receives the banner's index on click; while it is null, clicks do nothing.
    /// </summary>
    public Action<int> callback;

    public bool isInitialize { get; private set; }
    
    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
    public UIManager um { get { return SingleObject<UIManager>.instance; } }
    
    public void Initialize( GashaBannerRollListAdviser _rollListAdviser, uint _gashaType, Net.BannerData _bannerData, int _index, Action<int> _callback )
    {
        data = _bannerData;
        this.callback = _callback;
        
        if( ed.banners.IsCache( data.banner_id ) == true ) {
            index = _index;

            Texture2D tmpTex = ed.banners[data.banner_id];
            uiTexture.mainTexture = tmpTex;
            uiTexture.material = ResourceManager.CreateMaterial( tmpTex );
            uiTexture.width = 264;
            uiTexture.height = 85;

            // The gacha type indexes the category name list, and the title shows only when the
            // type is in range and its entry is non-empty. For example, type 3 with a three-entry
            // list hides the title.
            if ( (int)_gashaType < ed.playerParamInfo.GashaCategoryNameLangId.Count &&
                 string.IsNullOrEmpty( ed.playerParamInfo.GashaCategoryNameLangId[(int)_gashaType] ) == false ) {
                
                titleBG.gameObject.SetActive( true );

                this.title.text =
                    ed.GetLanguageData( ed.playerParamInfo.GashaCategoryNameLangId[(int)_gashaType] );
            }
            else {
                titleBG.gameObject.SetActive( false );
                
                this.title.text = string.Empty;
            }
            
            gameObject.AddComponent<UIDragScrollView>();
        }

        else {
            // Unlike the home and title banners, an uncached banner keeps its object and draws a
            // blank 64 by 64 texture at the same 264 by 85 size.
            index = _index;

            var tmpTex = new Texture2D( 64, 64 );
            uiTexture.mainTexture = tmpTex;
            uiTexture.material = ResourceManager.CreateMaterial( tmpTex );
            uiTexture.width = 264;
            uiTexture.height = 85;

            titleBG.gameObject.SetActive( false );
            this.title.text = string.Empty;

            gameObject.AddComponent<UIDragScrollView>();
        }

        // The background is padded 9 units on each side, and the frame 17 horizontally and 16
        // vertically, so 264 by 85 gives a 282 by 103 background and a 298 by 117 frame.
        bg.width = uiTexture.width + 18;
        bg.height = uiTexture.height + 18;
        frame.width = uiTexture.width + 34;
        frame.height = uiTexture.height + 32;

        _transform = transform;

        rollListAdviser = _rollListAdviser;

        range = rollListAdviser.itemSize;

        // The reference x is the adviser's x shifted left by index item widths; an adviser at 0
        // with itemSize 300 and index 2 gives -600.
        _from = rollListAdviser.transform.localPosition.x - index * rollListAdviser.itemSize;

        isInitialize = true;
    }

    public void SetRate( int num )
    {
        // The rate is the inverse of num item widths: itemSize 300 and num 4 give 1/1200, and num
        // 0 gives float infinity.
        _rate = 1f / ( range * num );
    }
    
    void Update()
    {
    }

    public void SetGashaBannerFrame( bool _enabled )
    {
        // Only the frame sprite's rendering is toggled; the banner stays clickable.
        frame.enabled = _enabled;
    }

    public void OnClickGashaBanner()
    {
        if ( callback != null ) {
            callback.Invoke( index );
        }
    }
}

/*
 * Base for stage banners drawn from one shared texture atlas. A subclass assigns textureCombiner,
 * and Initialize then picks the atlas material and UV rectangle for an image id and resets the
 * color to white.
 */
using UnityEngine;

public class BannerStageBase : MonoBehaviour
{
    public UITexture texture;
    
    /// <summary>
    /// Must be assigned before Initialize or SetUV runs, since they read it.
    /// </summary>
    protected TextureCombiner textureCombiner;

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    public virtual void Initialize( uint _imageId )
    {
        SetUV( _imageId );

        SetColor( Color.white );
    }
    
    public void SetColor( Color _color )
    {
        texture.color = _color;
    }

    public void SetDepth( int _depth )
    {
        texture.depth = _depth;
    }

    protected void SetMaterial( uint _imageId )
    {
        texture.material = textureCombiner.GetMaterial( _imageId );
    }

    protected void SetUV( uint _imageId )
    {
        if ( !texture ) {
            return;
        }
        // An id of 0 returns before any material or UV change, so the alpha line below only runs
        // with ids of 1 or more.
        if ( _imageId < 1 ) {
            return;
        }

        SetMaterial( _imageId );
        
        texture.alpha = ( _imageId < 1 ) ? 0 : 1;

        Vector2 barUV = textureCombiner.GetUV( _imageId );
        int barInfoWidth = textureCombiner.contentsWidth;
        int barInfoHeight = textureCombiner.contentsHeight;
        float dWidth = textureCombiner.atlasInvWidth;
        float dHeight = textureCombiner.atlasInvHeight;

        // The rect starts at the combiner's UV, and its size is content pixels times the inverse
        // atlas size; a 256-pixel content width in a 1024 atlas gives 0.25.
        texture.uvRect = new Rect( barUV.x, barUV.y, barInfoWidth * dWidth, barInfoHeight * dHeight );
    }
}

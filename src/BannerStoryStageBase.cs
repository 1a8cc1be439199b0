/*
 * Story stage banner that draws from the story atlas at depth 20.
 */
using UnityEngine;

public class BannerStoryStageBase : BannerStageBase
{
    public void Initialize( uint _imageId )
    {
        textureCombiner = ed.rm.stageBannerStoryTextureCombiner;
        base.Initialize( _imageId );

        SetDepth( 20 );
    }
}

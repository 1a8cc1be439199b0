/*
 * Points the banner at the story texture combiner, then runs base initialization.
 */
using UnityEngine;

/// <summary>
/// 特攻キャラステージ用バナー
/// </summary>
public class TCharaStageBanner : BannerStageBase
{
    public void Initialize(uint _imageId) {
        textureCombiner = ed.rm.stageBannerStoryTextureCombiner;

        base.Initialize(_imageId);
    }
}

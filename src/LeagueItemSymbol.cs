/*
 * Builds a 64×64 texture symbol from the gimmick symbol combiner at a given depth, and tints it
 * white when enabled or gray when disabled.
 */
using UnityEngine;

public class LeagueItemSymbol : TextureCombinerCommon
{
    public void Initialize(uint _imageId, int depth)
    {
        texture = gameObject.AddComponent<UITexture>();
        texture.width = 64;
        texture.height = 64;
        textureCombiner = ed.rm.gimmickSymbolTextureCombiner;
        base.Initialize(_imageId);
        SetDepth(depth);
    }

    public void SetEnable(bool isEnable)
    {
        SetColor(isEnable ? Color.white : Color.gray);
    }
}

/*
 * Creates a 64 by 64 UITexture icon for a gimmick image id through the base class's texture
 * combiner at a given depth, and tints it grey when disabled.
 */
using UnityEngine;

public class GimmickSymbol : TextureCombinerCommon
{
    public GimmickData gimmickData;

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

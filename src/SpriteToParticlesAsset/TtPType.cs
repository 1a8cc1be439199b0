/*
 * Effect kinds Add, Blur and Alpha, each with its own parameter enum; the Add and Alpha parameter
 * enums share names but are distinct types.
 */
namespace SpriteToParticlesAsset
{
    public enum TtPType             { Add, Blur, Alpha, }
    public enum TtPAddParameter     { TextureName, TrailTextureName, }
    public enum TtPAlphaParameter   { TextureName, TrailTextureName, }
    public enum TtPBlurParameter    { Distortion, TrailTextureName, }
}

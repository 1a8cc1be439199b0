/*
 * Parameterless void callback, a separate type from SpriteToParticlesAsset.SimpleEvent despite the
 * same shape.
 */
namespace SpriteParticleEmitter
{
    public delegate void SimpleEvent();
}

/*
 * Material slots, 0 for particle and 1 for trail, usable as array indices.
 */
namespace SpriteToParticlesAsset
{
    internal enum MaterialIndex        { Particle = 0, Trail = 1, }
}

/*
 * Imports only the needed Unity types through aliases, renaming ParticleSystemTextureMode to
 * TextureMode. Declares the sprite mode, the render system choice and a parameterless event
 * delegate. SpriteMode numbers Dynamic 0 and Static 1, so default(SpriteMode) is Dynamic.
 */
using Color = UnityEngine.Color;
using Material = UnityEngine.Material;
using Quaternion = UnityEngine.Quaternion;
using ParticleSystemSimulationSpace = UnityEngine.ParticleSystemSimulationSpace;
using ParticleSystemScalingMode = UnityEngine.ParticleSystemScalingMode;
using ParticleSystemStopAction = UnityEngine.ParticleSystemStopAction;
using ParticleSystemCullingMode = UnityEngine.ParticleSystemCullingMode;
using ParticleSystemRenderMode = UnityEngine.ParticleSystemRenderMode;
using LineAlignment = UnityEngine.LineAlignment;
using TextureMode = UnityEngine.ParticleSystemTextureMode;

namespace SpriteToParticlesAsset
{
    /// <summary>
    /// 作成する素材の種類
    /// </summary>
    public enum SpriteMode
    {
        /// <summary>
        /// 何もしない = Particleのみを作成する
        /// </summary>
        Static = 1,
        /// <summary>
        /// ビルボード処理を加える = Particleを作成する際にParticleRenderer用のスクリプトを付加する
        /// </summary>
        Dynamic = 0,
    }

    public enum RenderSystemUsing
    {
        SpriteRenderer,
        ImageRenderer,
        TextureRenderer,
    }

    /// <summary>
    /// Same shape as SpriteParticleEmitter.SimpleEvent but a separate type, so one cannot be
    /// assigned to the other without wrapping.
    /// </summary>
    public delegate void SimpleEvent();
}

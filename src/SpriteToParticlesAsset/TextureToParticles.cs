/*
 * Turns the pixels of a UITexture's texture into particles on a ParticleSystem. Initialize finds
 * the texture renderer and the particle system and takes over the system's looping and
 * play-on-awake settings. In Static mode it then calls CacheTexture, which reads the pixels once
 * and keeps a position and a color for every visible pixel that passes the optional color filter,
 * in two parallel arrays. Each frame Update turns EmissionRate into a whole number of particles
 * and passes it to Emit, which draws random entries from those arrays, while EmitAll fires every
 * entry once. Static emission stays off until caching succeeds and sets hasCachingEnded.
 */
namespace SpriteToParticlesAsset
{
    using System.Collections.Generic;
    using UnityEngine;
    using Stopwatch = System.Diagnostics.Stopwatch;
    using FormerlySerializedAsAttribute = UnityEngine.Serialization.FormerlySerializedAsAttribute;

    /// <summary>
    /// Main class used to extract pixel from sprites and transform them into particles
    /// </summary>
    [ExecuteInEditMode]
    public class TextureToParticles : MonoBehaviour
    {
        [Tooltip("Should log warnings and errors?")]
        public bool verboseDebug = false;

        /// <summary>
        /// Source of the texture, transform and flip state in TextureRenderer mode; Initialize
        /// looks for a UITexture on this GameObject when it is unset.
        /// </summary>
        [Tooltip("Must be provided by other GameObject's TextureRenderer.")]
        public UITexture textureRenderer;

        /// <summary>
        /// When set, it supplies both the pixel data and the compression shift that CacheTexture
        /// uses, instead of the renderer's texture; when null, the full texture is read with a
        /// shift of 0.
        /// </summary>
        public TtPCard ttpCard;

        public int renderQueueOffset = 0;

        [Tooltip("Weather the system is being used for Sprite or Image component. ")]
        public RenderSystemUsing renderSystemUsing = RenderSystemUsing.TextureRenderer;

        [Tooltip("Weather the system is using static or dynamic mode.")]
        public SpriteMode spriteMode = SpriteMode.Static;

        /// <summary>
        /// How big each sprite pixel is going to be when depicted
        /// </summary>
        public float pixelsPerUnit = 1.0f;

        [Tooltip("Start emitting as soon as able. (On static emission activating this will force CacheOnAwake)")]
        public bool PlayOnAwake = true;

        [Tooltip("Particles to emit per second")]
        public float EmissionRate = 1000.0f;

        [Tooltip("If none is provided the script will look for one in this game object.")]
        public ParticleSystem particlesSystem;

        [Tooltip("Should new particles override ParticleSystem's startColor and use the color in the pixel they're emitting from?")]
        public bool UsePixelSourceColor = false;

        [Tooltip("Emit from sprite border. " +
                 "Fast will work on the x axis only. " +
                 "Precise works on both x and y axis but is more performance heavy. " +
                 "(Border emission only works in dynamic mode currently)")]
        public BorderEmission borderEmission = BorderEmission.Off;

        [Tooltip("Activating this will make the Emitter only emit from selected color")]
        public bool UseEmissionFromColor = false;

        [Tooltip("Emission will take this color as only source position")]
        public Color EmitFromColor = Color.white;

        [Tooltip("In conjunction with EmitFromColor. Defines how much can it deviate from red spectrum for selected color.")]
        [Range(0.01F, 1.0F)]
        public float RedTolerance = 0.05f;

        [Tooltip("In conjunction with EmitFromColor. Defines how much can it deviate from green spectrum for selected color.")]
        [Range(0.0F, 1.0F)]
        public float GreenTolerance = 0.05f;

        [Tooltip("In conjunction with EmitFromColor. Defines how much can it deviate from blue spectrum for selected color.")]
        [Range(0.0F, 1.0F)]
        public float BlueTolerance = 0.05f;

        [Tooltip("Should the system cache sprites data? (Refer to manual for further explanation)")]
        public bool CacheSprites = true;

        /// <summary>
        /// This is the size of the window in size which the system is depicting the sprite. This could be set for example
        /// in smaller than the sprite in which case the sprite would look cut, or in a bigger size than the sprite itself.
        /// </summary>
        private float wMult = 100f;

        /// <summary>
        /// This is the size of the window in size which the system is depicting the sprite. This could be set for example
        /// in smaller than the sprite in which case the sprite would look cut, or in a bigger size than the sprite itself.
        /// </summary>
        private float hMult = 100f;

        [Tooltip("This will save memory size when dealing with same sprite being loaded repeatedly by different GameObjects.")]
        public bool useSpritesSharingPool = false;

        [Tooltip("Should the system cache on Awake method? " +
                 "- Static emission needs to be cached first, if this property is not checked the CacheSprite() method should be " +
                 "called by code. (Refer to manual for further explanation)")]
        public bool CacheOnAwake = true;

        [Tooltip("Weather use BetweenFrames precision or not. (Refer to manual for further explanation)")]
        public bool useBetweenFramesPrecision = false;

        /// <summary>
        /// Copied from the main module in Initialize. The static emitters read this copy, so a
        /// later change to the particle system's simulation space takes effect only after
        /// Reinitialize.
        /// </summary>
        private ParticleSystemSimulationSpace SimulationSpace = ParticleSystemSimulationSpace.Local;

        /// <summary>
        /// Gates Update's emission. Initialize sets it when PlayOnAwake is on, and Play sets it;
        /// Pause, Stop, Reinitialize and a failed GetTexture clear it.
        /// </summary>
        private bool isPlaying = false;

        public UIParticleRenderer uiParticleSystem;

        /// <summary>
        /// Module that defines different properties present in Particles
        /// </summary>
        private ParticleSystem.MainModule mainModule;

        /// <summary>
        /// Fractional carry between frames. With a positive rate Update leaves it between 0 and 1,
        /// so low rates still emit over several frames.
        /// </summary>
        private float ParticlesToEmitThisFrame = 0f;

        [Tooltip("Should the transform match target Renderer GameObject Position? (For Image Component(UI) StP Object must have same parent as the Renderer Image component Transform)")]
        [FormerlySerializedAs("matchImageRendererPostionData")]
        public bool matchTargetGOPostionData = false;

        [Tooltip("Should the transform match target Renderer Renderer Scale? (For Image Component(UI) StP Object must have same parent as the Image component Transform. For Sprite Component it will match local scale data)")]
        [FormerlySerializedAs("matchImageRendererScale")]
        public bool matchTargetGOScale = false;

        /// <summary>
        /// Used for frames precision, particles' position within a frame get calculated by smooth lerping between current position and position of last frame
        /// </summary>
        private Vector3 lastTransformPosition;

        private Transform textureTransformReference;

        private RectTransform targetRectTransform;

        /// <summary>
        /// The RectTransform in this GameObject that's the parent of the ParticleSystem, needed to calculate parent 
        /// world position/scale and emit particles from there.
        /// </summary>
        private RectTransform currentRectTransform;

        /// <summary>
        /// Saved positionOffsets in StaticMode used for OnRectTransformDimensionsChange event.
        /// </summary>
        Vector2 offsetXY;

        /// <summary>
        /// True only after a CacheTexture run that cached at least one particle. CacheTexture
        /// clears it first, so a failed or empty rebuild leaves static emission off.
        /// </summary>
        bool hasCachingEnded = false;

        /// <summary>
        /// Number of cached entries; after a successful CacheTexture it equals the length of both
        /// cache arrays.
        /// </summary>
        int particlesCacheCount = 0;

        /// <summary>
        /// Note: StartSize of the system can have random values, this can cause unexpected behaviours on telation to the particle position,
        /// to solve this issue Static mode will only reflect the size corresponding to the average value
        /// </summary>
        float particleStartSize;
        /// <summary>
        /// Parallel to particleInitColorCache: the same index describes the same pixel. Positions
        /// are relative to the texture centre unless they were cached with relativeToParent.
        /// </summary>
        Vector3[] particleInitPositionsCache;
        Color[] particleInitColorCache;

        /// <summary>
        /// One-shot flag that HackUnityCrash2017 consumes on the first Emit call;
        /// ForceNextUseOfHack sets it again.
        /// </summary>
        private bool forceHack = true;

        #region events

        /// <summary>
        /// Raised before OnAvailableToPlay, and only when CacheTexture finishes with at least one
        /// particle.
        /// </summary>
        public event SimpleEvent OnCacheEnded;

        /// <summary>
        /// Summarize of all Events available ToPlay in Static or NonStatic mode.
        /// </summary>
        public event SimpleEvent OnAvailableToPlay;

        #endregion

        #region MonoBehaviour

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        /// <summary>
        /// Notification received just before destroying this component/gameObject.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (particlesSystem == null)
                return;

            var particlesSystemRenderer = particlesSystem.GetComponent<ParticleSystemRenderer>();

            if (!particlesSystemRenderer)
            {
                if (!particlesSystemRenderer.material)
                {
                    DestroyImmediate(particlesSystemRenderer.material);
                    particlesSystemRenderer.material = null;
                }

                if (!particlesSystemRenderer.trailMaterial)
                {
                    DestroyImmediate(particlesSystemRenderer.trailMaterial);
                    particlesSystemRenderer.trailMaterial = null;
                }
            }
        }

        /// <summary>
        /// Discards any previous cache before looking up components, so a Reinitialize never emits
        /// from old data.
        /// </summary>
        protected virtual void Initialize()
        {
            particleInitPositionsCache = null;
            particleInitColorCache = null;

            if (renderSystemUsing == RenderSystemUsing.TextureRenderer)
            {
                if (!textureRenderer)
                {
                    if (verboseDebug)
                        Debug.LogWarning("Texture Renderer not defined, trying to find in same GameObject. ");

                    // If no UITexture is found, textureTransformReference stays unset and the
                    // block below is skipped.
                    textureRenderer = GetComponent<UITexture>();

                    if (!textureRenderer && verboseDebug)
                        Debug.LogWarning("Texture Renderer not found");
                }

                if (textureRenderer)
                {
                    // The texture's transform is the reference for position, rotation and scale in
                    // CacheTexture and the static emitters. It also seeds lastTransformPosition,
                    // so the first between-frames lerp starts at the current position.
                    textureTransformReference = textureRenderer.gameObject.transform;
                    lastTransformPosition = textureTransformReference.position;
                }
            }

            if (!particlesSystem)
            {
                // A missing system leaves isPlaying false and returns before the main module is
                // read, so nothing is cached or emitted.
                particlesSystem = GetComponent<ParticleSystem>();

                if (!particlesSystem)
                {
                    if (verboseDebug)
                        Debug.LogError("No particle system found. Static Sprite Emission won't work. ");

                    isPlaying = false;
                    return;
                }
            }

            mainModule = particlesSystem.main;
            // The system is stopped and its own looping and play-on-awake are turned off, so
            // particles come only from this component's Emit calls.
            mainModule.loop = false;
            mainModule.playOnAwake = false;
            particlesSystem.Stop();

            SimulationSpace = mainModule.simulationSpace;

            // If the system plays on awake, it needs to be played and cleared to registry it -
            // - otherwise the first burst gets fires on all particles at once
            if (PlayOnAwake)
            {
                isPlaying = true;
                particlesSystem.Emit(1);
                particlesSystem.Clear();
            }

            // Raises the particle cap to at least one second of emission; for example, an
            // EmissionRate of 1000.5 gives a maxParticles of 1001.
            if (mainModule.maxParticles < EmissionRate)
                mainModule.maxParticles = Mathf.CeilToInt(EmissionRate);

            if (spriteMode == SpriteMode.Static)
            {
                // Static play needs a cache, so PlayOnAwake forces CacheOnAwake. The cache is
                // built in texture-local coordinates, with relativeToParent false.
                if (PlayOnAwake)
                    CacheOnAwake = true;

                if (CacheOnAwake)
                    CacheTexture(false);
            }
        }

        /// <summary>
        /// If using the system in dynamic, every frame the particle system will check for new
        /// particles in Sprite that need to be emitted. Every particle will be emitted from the
        /// respective pixel position. If set to Static, the Sprite data will only be generated on
        /// Awake or when called CacheSprites(), after which particles will be emitted in respect of
        /// this cached values without needing to read the texture again.
        /// </summary>
        public void Update()
        {
            // Static mode also waits for a successful cache.
            bool isAbleToPlay = isPlaying;
            if (spriteMode == SpriteMode.Static)
                isAbleToPlay = isPlaying && hasCachingEnded;

            if (!isAbleToPlay)
                return;

            if (renderSystemUsing == RenderSystemUsing.TextureRenderer)
                HandlePosition();

            // Getting number of particles to be emitted
            ParticlesToEmitThisFrame += EmissionRate * Time.deltaTime;

            // Only the whole part is emitted and the rest is carried over. At 1000 per second and
            // 0.0167 s, 16.7 accumulates, 16 particles are emitted and 0.7 is kept for the next
            // frame.
            int ParticlesToEmitThisFrameInt = (int)ParticlesToEmitThisFrame;
            if (ParticlesToEmitThisFrameInt > 0)
                Emit(ParticlesToEmitThisFrameInt);

            ParticlesToEmitThisFrame -= ParticlesToEmitThisFrameInt;

            // Recorded after Emit, so next frame's between-frames lerp runs from this position to
            // the new one.
            if (renderSystemUsing == RenderSystemUsing.TextureRenderer)
            {
                if (!textureTransformReference)
                    textureTransformReference = textureRenderer.transform;

                lastTransformPosition = textureTransformReference.position;
            }
        }

        /// <summary>
        /// Clean Materials and textures if Texture Renderer is null.
        /// </summary>
        private void LateUpdate()
        {
            // Runs after Update every frame. When the renderer's texture is removed, emission
            // stops and the particles already alive are cleared.
            if (renderSystemUsing == RenderSystemUsing.TextureRenderer && textureRenderer && textureRenderer.mainTexture == null)
            {
                Stop();
                Clear();
            }
        }

        #endregion

        /// <summary>
        /// Main method of the system. Responsible for emitting the particles that will depict the
        /// sprite in the system. Dynamic emission will read current texture color data, get position
        /// to be emitted in, calculate estimated size of emission, and fire the emission; all while the
        /// coordinates of each particle is the same from last emission, so particles don't dislocate.
        /// </summary>
        /// <param name="emitCount">Number of particles to emit.</param>
        public void Emit(int emitCount)
        {
            // Runs HackUnityCrash2017 on every call; only Static mode emits here, and other modes
            // do nothing further.
            HackUnityCrash2017();

            if (spriteMode == SpriteMode.Static)
            {
                EmitStatic(emitCount);
            }
        }

        /// <summary>
        /// Emits all particles from the cached list.
        /// </summary>
        /// <param name="hideSprite">If it should hide the sprite - warning, if you're destroying the sprite renderer GameObject, shouldn't hide the sprite.</param>
        public void EmitAll(bool hideSprite = true)
        {
            // The sprite is hidden first so that the burst of particles replaces the visible
            // image; RestoreSprite undoes this.
            if (hideSprite && renderSystemUsing == RenderSystemUsing.TextureRenderer)
                textureRenderer.enabled = false;

            if (spriteMode == SpriteMode.Static)
            {
                EmitAllStatic();
            }
        }

        /// <summary>
        /// Shows the sprite again after it has been hidden by EmitAll.
        /// </summary>
        public void RestoreSprite()
        {
            if (renderSystemUsing == RenderSystemUsing.TextureRenderer)
                textureRenderer.enabled = true;
        }

        /// <summary>
        /// particlesSystem.Play is called only on the change from not playing to playing; the
        /// particles themselves come from Update.
        /// </summary>
        public void Play()
        {
            if (!isPlaying)
                particlesSystem.Play();

            isPlaying = true;
        }

        /// <summary>
        /// Pauses the system only on the change from playing to not playing, and clears the flag,
        /// so Update stops emitting.
        /// </summary>
        public void Pause()
        {
            if (isPlaying)
                particlesSystem.Pause();

            isPlaying = false;
        }

        /// <summary>
        /// Only clears the flag. Update stops emitting, but the system is not stopped, so particles
        /// already alive keep simulating.
        /// </summary>
        public void Stop()
        {
            isPlaying = false;
        }

        public void Clear()
        {
            if (particlesSystem != null)
                particlesSystem.Clear();
        }

        public bool IsPlaying()
        {
            return isPlaying;
        }

        /// <summary>
        /// Dynamic mode is always available; Static mode becomes available only once caching has
        /// succeeded.
        /// </summary>
        public bool IsAvailableToPlay()
        {
            return spriteMode != SpriteMode.Static || hasCachingEnded;
        }

        public void ClearCachedSprites()
        {
        }

        /// <summary>
        /// Copies the texture's world position onto this transform, and writes its world (lossy)
        /// scale as this object's local scale, so the scale matches exactly only when this object's
        /// parent has unit scale.
        /// </summary>
        private void HandlePosition()
        {
            if (matchTargetGOPostionData && textureRenderer != null)
                transform.position = textureRenderer.transform.position;

            if (matchTargetGOScale && textureRenderer != null)
                transform.localScale = textureRenderer.transform.lossyScale;
        }

        /// <summary>
        /// Static emission mode needs to cache colors and positions of particles to emit them without having to constantly
        /// read the sprite. CacheSprite() method should be called when wished to cache such data. In the case of Static mode, 
        /// if the scripts is created on Sprite with CacheOnAwake turned on, it's not needed to call this method manually (recomended).
        /// </summary>
        public void CacheTexture(bool relativeToParent = false)
        {
            // Relies on Initialize having found a particle system, because GetParticleStartSize
            // reads the main module that Initialize stored.
            if (!particlesSystem)
                return;

            // Initialize all caching requisites, will need to calculate all this data again to get the
            // coordinates and colors of every particle in the sprite
            hasCachingEnded = false;
            particlesCacheCount = 0;

            // An early return below leaves hasCachingEnded false and the count at 0, so static
            // emission stays off until a later call succeeds.
            UITexture Texture = GetTexture();
            if (!Texture)
                return;

            if (!Texture.mainTexture)
                return;

            #region TimingMessure - this is used to measure the time the method took to execute.

            Stopwatch sw = new Stopwatch();
            sw.Start();

            #endregion

            // Target color for the optional EmitFromColor filter; alpha is not compared.
            float tRed = EmitFromColor.r;
            float tGreen = EmitFromColor.g;
            float tBlue = EmitFromColor.b;

            // How much of the sprite is represented by each particle - calculating using given PixelsPerUnit
            float pixelsPerUnit = this.pixelsPerUnit;

            // Sizes come from the main texture, not from the displayed widget, so positions are
            // texture pixels scaled by 1 / pixelsPerUnit.
            float width = Texture.mainTexture.width;
            float height = Texture.mainTexture.height;

            int texWidth = (int)width;

            // Offset from the pivot point that will instantiate particles in order to depict them like the sprite does
            // E.g.: center of a sprite that has width 1, position - X = 0.5.
            float halfPixelsPerUnit = (1f / pixelsPerUnit) / 2;

            // Particle system start size is influenced by the scale rate between one pixel (particleStartSize) and the -
            // - whole sprite width, so this value is needed so the system is consistent
            particleStartSize = GetParticleStartSize(pixelsPerUnit);

            // In order to calculate the correct position to cache the data, it's needed to calculate the half size depicted -
            // - by the system based on the sprite width, given the PixelsPerUnit rate. This is needed to center the sprite in -
            // - in the position of the system as it's normal behavior when having a sprite attached to a gameobject, so -
            // - it's easier to match graphics in the same position if the graphic component and the VFX are being used to represent -
            // - the same gameobject
            float halfWidth = (width / pixelsPerUnit) * 0.5f;
            float halfHeight = (height / pixelsPerUnit) * 0.5f;

            // Setting up border variables
            uint compression = GetTextureCompression();
            // The compression value is a right shift: 1 halves each axis, so 256 wide becomes 128
            // columns, and 2 quarters it. Each kept column maps back to every 2^compression-th
            // source pixel below.
            int borderWidth = (texWidth >> (int)compression); // shifting 1 right is halving it
            int borderHeight = ((int)height >> (int)compression);

            // Getting all pixels from texture
            var Colors = GetTextureColorsData(Texture);
            float redTolerance = RedTolerance;
            float greenTolerance = GreenTolerance;
            float blueTolerance = BlueTolerance;
            // One iteration per sampled pixel, row by row, starting from the bottom row, which is
            // the order GetPixels returns.
            int loopTimes = borderWidth * borderHeight;

            // Matching to parent for a graphic component.
            Vector3 parentPosition = Vector3.zero;
            Quaternion parentRotation = Quaternion.identity;
            Vector3 parentScale = Vector3.one;
            bool flippedX = false;
            bool flippedY = false;

            // The parent transform and flip are read only for the texture renderer; in other modes
            // the defaults leave positions unchanged.
            if (renderSystemUsing == RenderSystemUsing.TextureRenderer)
            {
                parentPosition = textureTransformReference.position;
                parentRotation = textureTransformReference.rotation;
                parentScale = textureTransformReference.lossyScale;
                flippedX = textureRenderer.flip == UIBasicSprite.Flip.Horizontally || textureRenderer.flip == UIBasicSprite.Flip.Both;
                flippedY = textureRenderer.flip == UIBasicSprite.Flip.Vertically || textureRenderer.flip == UIBasicSprite.Flip.Both;
            }

            List<Color> particleInitColorCacheLocal = new List<Color>();
            List<Vector3> particleInitPositionsCacheLocal = new List<Vector3>();

            if (renderSystemUsing == RenderSystemUsing.TextureRenderer)
            {
                for (int i = 0; i < loopTimes; ++i)
                {
                    // The Min clamps keep the column and row inside the sampled grid. colorIndex
                    // assumes the pixel array has a row stride of borderWidth, and indices past
                    // its end are skipped.
                    int width0 = Mathf.Min(i % borderWidth, borderWidth - 1);
                    int height0 = Mathf.Min((int)(i / borderWidth), (int)borderHeight - 1);
                    int colorIndex = height0 * borderWidth + width0;

                    if (colorIndex >= Colors.Length)
                        continue;

                    Color pixelColor = Colors[colorIndex];

                    // Check for the exclusive color EmitFromColor tolerance
                    if ((pixelColor.a <= 0) || (UseEmissionFromColor &&
                        (!UnityEngine.Assertions.Comparers.FloatComparer.AreEqual(tRed, pixelColor.r, redTolerance) ||
                        !UnityEngine.Assertions.Comparers.FloatComparer.AreEqual(tGreen, pixelColor.g, greenTolerance) ||
                        !UnityEngine.Assertions.Comparers.FloatComparer.AreEqual(tBlue, pixelColor.b, blueTolerance))))
                    {
                        continue;
                    }

                    // Find the position of particle in accordance with given texture pixel and pixels per unit
                    float x = (width0 << (int)compression) / pixelsPerUnit - halfWidth + halfPixelsPerUnit;
                    float y = (height0 << (int)compression) / pixelsPerUnit - halfHeight + halfPixelsPerUnit;

                    // Flipping mirrors about the centre: the expression reduces to x = -x, so
                    // column 0 moves from -1.5 to 1.5.
                    if (flippedX)
                        x = ((width / pixelsPerUnit) - x) - (halfWidth * 2.0f);
                    if (flippedY)
                        y = ((height / pixelsPerUnit) - y) - (halfHeight * 2.0f);

                    Vector3 particlePosition;
                    // With relativeToParent, the texture transform's scale, rotation and position
                    // are baked into the cache as world coordinates. Otherwise positions stay
                    // texture-local, and the emitters apply the transform when they fire.
                    if (relativeToParent)
                    {
                        particlePosition = (parentRotation * new Vector3(x * parentScale.x, y * parentScale.y, 0.0f)) + parentPosition;
                    }
                    else
                    {
                        particlePosition = new Vector3(x, y, 0.0f);
                    }

                    particleInitPositionsCacheLocal.Add(particlePosition);
                    particleInitColorCacheLocal.Add(pixelColor);

                    ++particlesCacheCount;
                }
            }

            #region TimingMessure

            sw.Stop();

            #endregion

            // The arrays are assigned even when they are empty, so a filter that matches nothing
            // replaces any previous cache with empty arrays.
            particleInitPositionsCache = particleInitPositionsCacheLocal.ToArray();
            particleInitColorCache = particleInitColorCacheLocal.ToArray();

            // In the case the color searched was not found, return message, since
            // when it's static there are no more checks in place for colors
            if (particlesCacheCount <= 0)
            {
                if (verboseDebug)
                    Debug.LogWarning("Caching particle emission went wrong. This is most probably because couldn't find wanted color in sprite");

                return;
            }

            // Erasing lists for memory deallocation and garbage collecting
            Colors = null;
            particleInitPositionsCacheLocal.Clear();
            particleInitPositionsCacheLocal = null;
            particleInitColorCacheLocal.Clear();
            particleInitColorCacheLocal = null;
            // Forces a full garbage collection to reclaim the pixel array and the lists at once,
            // at the cost of a pause on this frame.
            System.GC.Collect();

            // Set before the events are raised, so handlers can already emit or query
            // IsAvailableToPlay.
            hasCachingEnded = true;

            // Invoke CacheEnded and AvailableToPlayEvents
            if (OnCacheEnded != null)
                OnCacheEnded();

            if (OnAvailableToPlay != null)
                OnAvailableToPlay();
        }

        /// <summary>
        /// Copies layout from targetRectTransform onto currentRectTransform, and both must already
        /// be assigned. Pivot, rotation and size are always copied; position and anchors only with
        /// matchTargetGOPostionData, and local scale only with matchTargetGOScale.
        /// </summary>
        private void ProcessPositionAndScaleStatic()
        {
            if (matchTargetGOPostionData)
            {
                currentRectTransform.position = new Vector3(targetRectTransform.position.x, targetRectTransform.position.y, targetRectTransform.position.z);
            }

            currentRectTransform.pivot = targetRectTransform.pivot;
            if (matchTargetGOPostionData)
            {
                currentRectTransform.anchoredPosition = targetRectTransform.anchoredPosition;
                currentRectTransform.anchorMin = targetRectTransform.anchorMin;
                currentRectTransform.anchorMax = targetRectTransform.anchorMax;
                currentRectTransform.offsetMin = targetRectTransform.offsetMin;
                currentRectTransform.offsetMax = targetRectTransform.offsetMax;
            }
            if (matchTargetGOScale)
            {
                currentRectTransform.localScale = targetRectTransform.localScale;
            }
            currentRectTransform.rotation = targetRectTransform.rotation;

            currentRectTransform.sizeDelta = new Vector2(targetRectTransform.rect.width, targetRectTransform.rect.height);

            // For a 100 by 100 rect, a centred pivot gives (0, 0) and pivot (0, 0) gives (50,
            // -50); the result is kept in offsetXY.
            offsetXY = new Vector2((1.0f - currentRectTransform.pivot.x) * currentRectTransform.rect.width - currentRectTransform.rect.width / 2.0f, (1.0f - currentRectTransform.pivot.y) * -currentRectTransform.rect.height + currentRectTransform.rect.height / 2.0f);

            var texture = GetTexture();
            if (!texture)
                return;

            // Size of the rect relative to the texture's pixel size; for example, a 200-wide rect
            // over a 100-wide texture gives a wMult of 2.
            wMult = currentRectTransform.rect.width / texture.width;
            hMult = currentRectTransform.rect.height / texture.height;
        }

        /// <summary>
        /// Method call for static mode. It will emit the particles that have been cached in an array of color(given color data)
        /// and an array of position, being particleSetPosition the position data array, in every position indicated by a firing
        /// particle in firingPositions array: e.g. particlesSetPositions[0 - 10] = [ {10,0}, {1, 2}, ...] and firingPositions[0] = 1,
        /// the second particle to be emitted will be positioned in {1, 2}, it's x and y coordinates. The color of particle will
        /// take particlesSetColors[0] as data, same index as the firing particle.
        /// <param name="emitCount">Number of particles to emit. It will emit given amount of particles with random -
        /// positions and color.</param>
        /// </summary>
        private void EmitStatic(int emitCount)
        {
            // Reads the cache and textureTransformReference, so it needs a completed CacheTexture
            // and a texture renderer found by Initialize.
            if (!hasCachingEnded)
                return;

            // Fields are copied into locals once, before the loop, so the per-particle work
            // touches only locals.
            int localParticlesCacheCount = particlesCacheCount;
            float localParticleStartSize = particleStartSize;
            if (particlesCacheCount <= 0)
                return;

            Vector3 localParentPosition = textureTransformReference.position;
            Quaternion localParentRotation = textureTransformReference.rotation;
            Vector3 localParentScale = textureTransformReference.lossyScale;

            Vector3 thisFrameParentPosition = localParentPosition;

            var localSimulationSpace = SimulationSpace;

            Color[] localInitColorCache = particleInitColorCache;

            Vector3[] localInitPositionsCache = particleInitPositionsCache;

            Vector3 localPos = Vector3.zero;

            for (int i = 0; i < emitCount; ++i)
            {
                // Select random particle to emit - from range 0 to particles cached count
                int particleIndexToEmit = Random.Range(0, localParticlesCacheCount);

                // If precision of frame rate is activated, the parent position is reposition according to its movement with its last position
                if (useBetweenFramesPrecision)
                {
                    // lastTransformPosition still holds last frame's position, so each particle
                    // starts at a random point along this frame's movement instead of all starting
                    // at the current position.
                    float lastLerpRate = Random.Range(0f, 1f);
                    thisFrameParentPosition = Vector3.Lerp(lastTransformPosition, localParentPosition, lastLerpRate);
                }

                ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();

                // Assign color and override normal particle system behaviour
                if (UsePixelSourceColor)
                {
                    // Without UsePixelSourceColor this field is left unset, and the system's own
                    // start color stays in effect.
                    emitParams.startColor = localInitColorCache[particleIndexToEmit];
                }

                // Start size always overrides the system's own, using the value computed during
                // caching.
                emitParams.startSize = localParticleStartSize;

                // Firing and emitting particle in given position, plus taking into acount particleSystem position precalculations
                Vector3 initPos = localInitPositionsCache[particleIndexToEmit];
                // In World space the cached offset is scaled, rotated and moved by the texture
                // transform. For example, a cached (1.5, 0) with lossy scale 2, no rotation and
                // the parent at (10, 0) emits at (13, 0); the cached z is dropped.
                if (localSimulationSpace == ParticleSystemSimulationSpace.World)
                {
                    localPos.x = initPos.x * localParentScale.x;
                    localPos.y = initPos.y * localParentScale.y;
                    emitParams.position = (localParentRotation * localPos) + thisFrameParentPosition;

                    particlesSystem.Emit(emitParams, 1);
                }
                else
                {
                    // In Local space the cached offset is used as it is, and the particle system's
                    // own transform places it.
                    emitParams.position = localInitPositionsCache[particleIndexToEmit];

                    particlesSystem.Emit(emitParams, 1);
                }
            }
        }

        /// <summary>
        /// Follows the same per-particle rules as EmitStatic, but walks the cache in order, so each
        /// cached pixel fires exactly once. For example, 500 cached entries emit 500 particles in
        /// one call, whatever the EmissionRate.
        /// </summary>
        private void EmitAllStatic()
        {
            if (!hasCachingEnded)
                return;

            int localParticlesCacheCount = particlesCacheCount;
            float localParticleStartSize = particleStartSize;

            if (particlesCacheCount <= 0)
                return;

            Vector3 localParentPosition = textureTransformReference.position;
            Quaternion localParentRotation = textureTransformReference.rotation;
            Vector3 localParentScale = textureTransformReference.lossyScale;

            Vector3 thisFrameParentPosition = localParentPosition;

            var localSimulationSpace = SimulationSpace;

            Color[] localInitColorCache = particleInitColorCache;

            Vector3[] localInitPositionsCache = particleInitPositionsCache;

            Vector3 localPos = Vector3.zero;

            for (int i = 0; i < localParticlesCacheCount; ++i)
            {
                // If precision of frame rate is activated, the parent position is reposition according to its movement with its last position
                if (useBetweenFramesPrecision)
                {
                    float lastLerpRate = Random.Range(0f, 1f);
                    thisFrameParentPosition = Vector3.Lerp(lastTransformPosition, localParentPosition, lastLerpRate);
                }

                ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();

                // Assign color and override normal particle system behaviour
                if (UsePixelSourceColor)
                {
                    emitParams.startColor = localInitColorCache[i];
                }

                emitParams.startSize = localParticleStartSize;

                // Firing and emitting particle in given position, plus taking into acount particleSystem position precalculations
                Vector3 initPos = localInitPositionsCache[i];
                if (localSimulationSpace == ParticleSystemSimulationSpace.World)
                {
                    localPos.x = initPos.x * localParentScale.x;
                    localPos.y = initPos.y * localParentScale.y;
                    emitParams.position = (localParentRotation * localPos) + thisFrameParentPosition;

                    particlesSystem.Emit(emitParams, 1);
                }
                else
                {
                    emitParams.position = localInitPositionsCache[i];

                    particlesSystem.Emit(emitParams, 1);
                }
            }
        }

        /// <summary>
        /// Returns the texture renderer used as emission source, or null if none is available.
        /// </summary>
        public UITexture GetTexture()
        {
            UITexture texture;
            if (renderSystemUsing == RenderSystemUsing.TextureRenderer)
            {
                if (!textureRenderer)
                {
                    if (verboseDebug)
                        Debug.LogError("textureRenderer is null in game object " + name);

                    return null;
                }

                texture = textureRenderer;
            }
            else
            {
                // Any other render system has no texture source here, so null is returned and
                // CacheTexture skips caching.
                if (verboseDebug)
                    Debug.LogError("textureRenderer is null in game object " + name);

                return null;
            }

            if (!texture)
            {
                if (verboseDebug)
                    Debug.LogError("Texture is null in game object " + name);

                isPlaying = false;
                return null;
            }

            return texture;
        }

        /// <summary>
        /// For the texture renderer, the result is one pixel's size in units times the main
        /// module's constant start size; for example, pixelsPerUnit 100 and a start size of 1 give
        /// 0.01. Other modes use the constant unchanged.
        /// </summary>
        private float GetParticleStartSize(float PixelsPerUnit)
        {
            float startSize;
            if (renderSystemUsing == RenderSystemUsing.TextureRenderer)
            {
                startSize = 1f / PixelsPerUnit;
                startSize *= mainModule.startSize.constant;
            }
            else
            {
                startSize = mainModule.startSize.constant;
            }

            return startSize;
        }

        /// <summary>
        /// 0 means no shift, so every pixel is sampled.
        /// </summary>
        private uint GetTextureCompression()
        {
            if (ttpCard != null)
                return ttpCard.CardCompression;

            return 0u;
        }

        /// <summary>
        /// Without a card, the whole top mip level of the main texture is read, which requires it
        /// to be a readable Texture2D.
        /// </summary>
        private Color[] GetTextureColorsData(UITexture texture)
        {
            Color[] colors;
            if (ttpCard != null)
            {
                colors = ttpCard.GetPixels();
            }
            else
            {
                Texture2D texture2D = texture.mainTexture as Texture2D;
                colors = texture2D.GetPixels(0, 0, texture2D.width, texture2D.height);
            }

            return colors;
        }

        /// <summary>
        /// If the system is not stopped, one particle is emitted and cleared at once, then the flag
        /// is cleared so later calls skip this step until it is set again.
        /// </summary>
        private void HackUnityCrash2017()
        {
            if (forceHack && !particlesSystem.isStopped)
            {
                particlesSystem.Emit(1);
                particlesSystem.Clear();
                forceHack = false;
            }
        }

        private void ForceNextUseOfHack()
        {
            forceHack = true;
        }

        /// <summary>
        /// Clears the live particles and the playing flag, then repeats the whole Initialize
        /// sequence, including recaching in Static mode.
        /// </summary>
        public void Reinitialize()
        {
            if (particlesSystem)
                particlesSystem.Clear();

            isPlaying = false;
            Initialize();
        }

        public enum BorderEmission
        {
            Off = 0,
            Fast = 1,
            Precise = 2,
        }
    }
}

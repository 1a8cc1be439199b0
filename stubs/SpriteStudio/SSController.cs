// Stands in for SpriteStudioForUnity's SSController and SSPart (the runtime beside SSTRPlayer.cs; SSTRData is src's own):
// the parts and textures are kept and read back, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace SpriteStudioForUnity
{
    /// <summary>The root of a sprite: its parts, its textures by slot and the user-data event of its SSTRPlayer.</summary>
    public class SSController : MonoBehaviour
    {
        public List<SSPart> partList = new List<SSPart>();
        public System.Action<string> OnStringEvent;
        public float depth;
        public bool show = true;
        readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

        public Transform cachedTransform { get { return transform; } }
        public GameObject cachedGameObject { get { return gameObject; } }
        public SSTRPlayer cachedSSTRPlayer { get { return GetComponent<SSTRPlayer>(); } }

        public void SetTexture(int index, Texture texture) { textures[index] = texture; }

        public bool IsTexture(int index)
        {
            Texture texture;
            return textures.TryGetValue(index, out texture) && texture != null;
        }

        public void SetLayer(int layer) { gameObject.SetLayerRecursively(layer); }

        // Drawing only: the renderer is not rebuilt.
        public Vector3 setOffset { set { } }
        public void SetColorAndAddition(Vector4 color, Vector4 addition) { }
        public void SetTextureUV(int index, int part, Vector2 offset) { }
        public void SetTextureScale(int index, Vector2 scale) { }
        public void SetRenderQueue(int renderQueue) { }
        public void SetSortingOrder(int sortingOrder) { }
        public void PartsInit() { }

        /// <summary>The child sprite plays in step with this one (the given parts would be drawn with it; nothing is drawn).</summary>
        public void AttachPartPlay(SSController child, SSPart[] parts = null)
        {
            child.cachedSSTRPlayer.SetSyncParent(cachedSSTRPlayer);
        }

        /// <summary>Would release the sprite's meshes and materials; the stand-in holds none.</summary>
        public void Free() { }
    }

    /// <summary>One part (bone) of a sprite.</summary>
    public class SSPart : MonoBehaviour
    {
        public float getOpacity = 1f;
        public bool isMeshEnable = true;

        public Transform cachedTransform { get { return transform; } }
        public GameObject cachedGameObject { get { return gameObject; } }
    }
}

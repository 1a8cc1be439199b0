// Stands in for Unity's uGUI base (UI.Graphic, VertexHelper, UIVertex, EventSystems.UIBehaviour,
// ICanvasRaycastFilter): state holders; nothing is drawn, so a dirty graphic is not rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public struct UIVertex
    {
        public Vector3 position;
        internal Color32 color;
        internal Vector2 uv0;
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        protected Graphic() { }
        /// <summary>
        /// A plain property here, where Unity's setter marks the graphic's vertices dirty when the
        /// colour changes.
        /// </summary>
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        protected bool useLegacyMeshGeneration { get; set; } = true;
        public virtual void SetAllDirty() { }
        /// <summary>
        /// Adds no vertices in this stub, where Unity's Graphic fills the helper with a quad over
        /// its rect in its colour.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in indices) stream.Add(verts[i]);
        }
    }
}

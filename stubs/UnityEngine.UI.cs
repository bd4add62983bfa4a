/*
 * Stand-in for Unity's UI (namespace UnityEngine.UI), which cannot run here: the members that the
 * game's scripts call. Nothing is drawn; a Graphic marked dirty rebuilds its quad, four vertices of
 * its rect in its colour, through the mesh effects on its object, and keeps the result in mesh.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        internal bool dirty = true;

        // Not part of Unity: the vertices of the last rebuild, for host/'s show.
        public UIVertex[] mesh { get; private set; }
        public RectTransform rectTransform => (RectTransform)transform;
        public void SetVerticesDirty() => dirty = true;

        internal void Rebuild()
        {
            dirty = false;
            Rect r = rectTransform.rect;
            var vh = new VertexHelper();
            foreach (var (x, y) in new[] { (r.x, r.y), (r.x, r.y + r.height), (r.x + r.width, r.y + r.height), (r.x + r.width, r.y) })
                vh.AddVert(new UIVertex { position = new Vector3(x, y, 0), color = color });
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
                Engine.Guard(() => effect.ModifyMesh(vh));
            mesh = vh.vertices.ToArray();
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Image image => GetComponent<Image>();
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        protected Graphic graphic => GetComponent<Graphic>();
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        internal readonly List<UIVertex> vertices = new List<UIVertex>();
        public int currentVertCount => vertices.Count;
        public void AddVert(UIVertex v) => vertices.Add(v);
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;
    }
}

// Stand-in for Unity's UnityEngine components (renderers, TextMesh, colliders, Canvas, CanvasGroup) and
// RectOffset: plain objects holding their state; only the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Sorting layers by name and id; a name gets its id on first use, "Default" is 0.
    static class SortingLayers
    {
        static readonly List<string> names = new List<string> { "Default" };

        /// <summary>
        /// An unknown name is added as a new layer with the next id, so the first new name gets 1;
        /// Unity does not create sorting layers at run time.
        /// </summary>
        public static int NameToID(string name)
        {
            int id = names.IndexOf(name ?? "Default");
            if (id >= 0) return id;
            names.Add(name);
            return names.Count - 1;
        }

        public static string IDToName(int id) => id >= 0 && id < names.Count ? names[id] : "Default";
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public int sortingLayerID { get; set; }

        public string sortingLayerName
        {
            get => SortingLayers.IDToName(sortingLayerID);
            set => sortingLayerID = SortingLayers.NameToID(value);
        }

        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;

        public Color color { get; set; } = Color.white;
    }

    public class Collider : Component
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
                return new Bounds(transform.position, new Vector3(2f * r, 2f * r, 0f));
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        // Layout is not computed by the stand-in, so there is nothing to bring up to date.
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float alphaField = 1f;

        public float alpha
        {
            get => alphaField;
            set => alphaField = Mathf.Clamp01(value);
        }

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;
    }

    [Serializable]
    public class RectOffset
    {
        [SerializeField] int m_Top;

        public int top { get => m_Top; set => m_Top = value; }
    }
}

// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, Image, Text, GraphicRaycaster); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;

        [SerializeField] private Material m_Material;

        /// <summary>Stand-in flag: this graphic covers the whole screen (a popup's full-screen background).</summary>
        public bool stretch;

        [field: SerializeField] public virtual Color color { get; set; } = Color.white;

        /// <summary>The material set, else the shared default UI material.</summary>
        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set => m_Material = value; }

        public virtual Material defaultMaterial => s_DefaultMaterial ?? (s_DefaultMaterial = new Material { name = "Default UI Material" });
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>(true);
    }

    public class Image : Graphic
    {
        [SerializeField] private float m_FillAmount = 1f;

        [field: SerializeField] public Sprite sprite { get; set; }

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null) return;
            rectTransform.m_AnchorMax = rectTransform.m_AnchorMin;
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }

        [field: SerializeField] public HorizontalWrapMode horizontalOverflow { get; set; }
        [field: SerializeField] public VerticalWrapMode verticalOverflow { get; set; }
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}

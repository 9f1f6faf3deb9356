// Stand-in for Unity's UnityEngine.UI graphics (Graphic, MaskableGraphic, Image, Text): plain components
// holding their state; only the members the game calls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public virtual bool raycastTarget
        {
            get => m_RaycastTarget;
            set => m_RaycastTarget = value;
        }

        public RectTransform rectTransform => (RectTransform)transform;

        public Canvas canvas => GetComponentInParent<Canvas>();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        // The sprite's pixel size, at one canvas unit a pixel (Unity's 100 pixels per unit on both sides).
        public void SetNativeSize()
        {
            if (sprite == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? string.Empty;
        }
    }
}

/*
 * Wraps one hat entry of a scrolling shop list, exposing its sprite, a uniform scale and its
 * sibling order. Init must run first, because Scale and the order methods use the transform it
 * caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class HatShopScrollElement : MonoBehaviour
{
    [SerializeField]
    private Image image;

    private RectTransform rectTransform;
    private Transform myTransform;

    public void Init()
    {
        this.rectTransform = GetComponent<RectTransform>();
        this.myTransform = transform;
    }

    public Sprite Sprite
    {
        get
        {
            return this.image.sprite;
        }

        set
        {
            this.image.sprite = value;
        }
    }

    public float Scale
    {
        get
        {
            // Reads only the x axis; the setter writes the same value to all three axes.
            return this.myTransform.localScale.x;
        }

        set
        {
            this.myTransform.localScale = new Vector3(value, value, value);
        }
    }
    
    /// <summary>
    /// In a UI hierarchy, later siblings draw over earlier ones, so these calls move the entry
    /// behind or in front of the others.
    /// </summary>
    public void SetAsFirstInOrder()
    {
        this.myTransform.SetAsFirstSibling();
    }

    public void SetAsLastInOrder()
    {
        this.myTransform.SetAsLastSibling();
    }
}

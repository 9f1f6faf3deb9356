/*
 * Holds one promotional button's data: image, texts, click action and click-registration hooks. It
 * can turn the texture into a UI sprite and remove a clickable collider from a GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    public class DordevelButton
    {
        public Texture2D Texture;

        public string Text;

        public string Text2;

        public string CallToActionText;

        public Action Action;

        public Action<GameObject> RegisterIconAsClickable;

        public Action<GameObject> RegisterLabelAsClickable;

        public void UnregisterFromClickable(GameObject go)
        {
            // Only a BoxCollider2D is removed. DestroyImmediate takes effect at once instead of at
            // the end of the frame.
            BoxCollider2D component = go.GetComponent<BoxCollider2D>();
            if (component != null)
            {
                UnityEngine.Object.DestroyImmediate(component);
            }
        }

        public Sprite GetSprite()
        {
            // The sprite covers the whole texture with its pivot at (0.5, 0.5), the centre. For
            // example, a 128×64 texture gives a 128×64 rect pivoting at its middle. Texture must
            // be set before this is called.
            Rect rect = new Rect(0f, 0f, this.Texture.width, this.Texture.height);
            Vector2 pivot = Vector2.one;
            pivot /= 2f;
            return Sprite.Create(Texture, rect, pivot);
        }
    }
}

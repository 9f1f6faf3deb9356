/*
 * SetOffer fills the panel's image and text from the caller; Close hides the panel by deactivating
 * its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfferScript : MonoBehaviour
{
    public Image CatImage;
    public Text CatText;

    public void SetOffer(Sprite catSprite, string catText)
    {
        CatImage.sprite = catSprite;
        CatText.text = catText;
    }

    public void Close() {
        gameObject.SetActive(false);
    }
}

// The hat shop popup prefab, as the Unity prefab file would hold it: made by Popups.Make (window, yes
// and no buttons) with the cats scroll and the hats scroll (each with its element prefab and its
// previous and next buttons), the chosen mark, the choose button and the buy button with its price
// and money icons, both bound to HatShopPopup.TakeHat.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class HatShopPrefab
    {
        public static GameObject Make()
        {
            return Popups.Make<HatShopPopup>("HatShopPopup", popup =>
            {
                GameObject window = popup.transform.Find("Window").gameObject;
                Button buy = Ui.Button(window, "BuyButton", popup.TakeHat);
                popup.Set("catsScrollRect", Scroll(window, "CatsScroll", 170f, -300f))
                    .Set("hatsScrollRect", Scroll(window, "HatsScroll", 230f, 300f))
                    .Set("chosenMark", SceneKit.Child(window, "ChosenMark", typeof(Image)))
                    .Set("chooseButton", Ui.Button(window, "ChooseButton", popup.TakeHat).gameObject)
                    .Set("buyButton", buy.gameObject).Set("priceText", buy.GetComponentInChildren<Text>())
                    .Set("coinIcon", SceneKit.Child(buy.gameObject, "CoinIcon", typeof(Image)))
                    .Set("diamondIcon", SceneKit.Child(buy.gameObject, "DiamondIcon", typeof(Image)));
            });
        }

        /// <summary>A scroll of pictures a step apart, at the given height of the window, with its
        /// previous and next buttons beside it.</summary>
        static HatShopScrollRect Scroll(GameObject window, string name, float step, float y)
        {
            GameObject go = SceneKit.Child(window, name, typeof(HatShopScrollRect));
            ((RectTransform)go.transform).anchoredPosition = new Vector2(0f, y);
            var scroll = go.GetComponent<HatShopScrollRect>().Set("step", step).Set("elementPrefab", SceneKit.Prefab(name + "Element",
                e => e.AddComponent<HatShopScrollElement>().Set("image", e.AddComponent<Image>())));
            ((RectTransform)Ui.Button(window, name + "Prev", scroll.Prev).transform).anchoredPosition = new Vector2(-450f, y);
            ((RectTransform)Ui.Button(window, name + "Next", scroll.Next).transform).anchoredPosition = new Vector2(450f, y);
            return scroll;
        }
    }
}

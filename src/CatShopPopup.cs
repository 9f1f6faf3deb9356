/*
 * Cat shop popup that slides in like other falling popups and lists one CatShopElem per opened cat
 * in the current universe. Init builds that list and scrolls it, and each element's TryBuyEvent
 * goes to TryBuyHandler. TryBuyHandler checks region capacity, then pays through a rewarded ad,
 * coins or diamonds. A successful buy goes through CatBoughtHandler, which spawns the cat and,
 * outside the tutorial, shows a bubble from the element toward pointToJump. When money runs short,
 * the shop closes and a no-money popup opens that can reopen it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Dordevel;

public class CatShopPopup : FallAnimationPopup
{
    [Header("Settings of popup window")]
    GOStack<Bubble> bubbleCatStack;

    [SerializeField]
    private GameObject pointToJump;
    [SerializeField]
    private GameObject bubbleCatPrefab;    
    [SerializeField]
    private Transform parentForCatsShopElems;
    [SerializeField]
    private GameObject catShopElemPrefab;

    private List<CatShopElem> shopElements;

    private RectTransform scrollPanel;

    private static float lastYPositionOfScrollPanel;

    public GameObject GetBuyForCoinsButtonInTheFirstElement()
    {
        // Assumes Init has created at least one element.
        return shopElements[0].GetBuyForCoinsButton();
    }
	protected override void Init()
	{
        base.Init();
        scrollPanel = parentForCatsShopElems.GetComponent<RectTransform>();

        bubbleCatStack = new GOStack<Bubble>();
        // The bubble stack gets the bubble prefab, the popup window as parent and a size argument
        // of 5; CatBoughtHandler takes bubbles from it with Get.
        bubbleCatStack.Init(bubbleCatPrefab, PopupWindowRectTransform.transform, 5);

        int maxLastPassedCat = PlayerData.PlayerProgressData.GetCountOpenedCats(); //Кол-во открытых кошек
        int allCountCatsInUniverse = CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse); //Общее кол-во котов в локации
        // The element count is at least 1 and at most the universe's cat count: 0 opened cats
        // still yields one element, and 40 opened in a universe of 30 yields 30.
        int catCounts = Mathf.Clamp(maxLastPassedCat, 1, allCountCatsInUniverse); //Сколько котов нужно установить в магазин

        shopElements = new List<CatShopElem>(allCountCatsInUniverse);
        
        ShowCatElements(catCounts);
        bubbleCatStack.Reset();


        // Scroll offset from the opened count: with 10 opened cats, cell height 200, spacing 20
        // and top padding 30 it is (10 - 6) * 220 + 30 = 910. It uses the unclamped opened count
        // and the first element's height, so that element must exist.
        float indexOfCell = (maxLastPassedCat - 6) * (shopElements[0].GetComponent<LayoutElement>().preferredHeight + scrollPanel.GetComponent<VerticalLayoutGroup>().spacing) + scrollPanel.GetComponent<VerticalLayoutGroup>().padding.top;

        scrollPanel.anchoredPosition = scrollPanel.anchoredPosition.SetY(indexOfCell);
    }

    private void ShowCatElements(int count)
    {
        for (int i = 0; i < count; i++)
        {
            var item = Instantiate(catShopElemPrefab, parentForCatsShopElems).GetComponent<CatShopElem>();
			item.transform.localScale = Vector3.one;
            item.TryBuyEvent += TryBuyHandler;
			// The second argument is true only for the element fifth from the end, for example
			// index 3 when count is 8.
			item.Init(i, i == count - 5);
            shopElements.Add(item);
        }
    }

    private void TryBuyHandler(CatShopElem elem, TypeMoney typeMoney)
    {
        CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, elem.GetIdCat);

        // Occupied slots in the cat's region: capsules count only toward region 0, and cats
        // already in the region are added.
        int freeSlotInRegion = catInfo.IdRegion == 0 ? PlayerData.PlayerResourcesData.GetCountCapsules : 0;

        freeSlotInRegion += PlayerData.PlayerResourcesData.GetCountCatsByRegion(catInfo.IdRegion);

        // Outside the tutorial a full region stops the purchase, opening the no-room popup and
        // closing the shop; with a limit of 12, for example, 3 capsules plus 9 cats in region 0
        // block it.
        if (freeSlotInRegion >= Constants.MaxNumberOfObjectsInRegion && !TutorialController.Instance.IsTutorialActive())
        {

            GuiController.Instance.OpenNoRoomPopup(elem.GetIdCat);
            Close();
            return;
        }

        var catShowElem = elem;

        switch (typeMoney)
        {
            case TypeMoney.Free:

                // The free cat is granted only in the rewarded-ad callback, through
                // CatBoughtHandler alone, without recording a purchase or refreshing the element.
                DordevelLocator.getPlugin().ShowRewardedVideoAd(()=>{
                Analitics.AdsShowFreeCat(elem.GetIdCat);
                CatBoughtHandler(catShowElem);
                },null);
                break;
            case TypeMoney.Coin:
                // RemoveMoney reports whether the coins were taken; only then is the cat created,
                // the purchase recorded and the element and attention markers refreshed.
                if (PlayerData.PlayerResourcesData.RemoveMoney(catShowElem.GetCoinsPrice, TypeMoney.Coin, true))
                {
                    CatBoughtHandler(catShowElem);
                    PlayerData.PlayerProgressData.CatWasBought(catShowElem.GetIdCat, TypeMoney.Coin);
                    GuiController.Instance.MainGameWindow.RefreshAttentions();
                    catShowElem.Refresh();
                    // Analytics reads the bought count after CatWasBought has been called.
                    Analitics.TryBuyCat(TypeMoney.Coin, catShowElem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(catShowElem.GetIdCat, TypeMoney.Coin), true);                
                }
                else
                {
                    Analitics.TryBuyCat(TypeMoney.Coin, catShowElem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(catShowElem.GetIdCat, TypeMoney.Coin), false);
                    CallNoCoinsPopup();
                }
                    
                break;
            case TypeMoney.Diamond:
                // Same flow as the coin case, with the diamond price cast to ulong for
                // RemoveMoney.
                if (PlayerData.PlayerResourcesData.RemoveMoney((ulong)catShowElem.GetDiamondPrice, TypeMoney.Diamond, true))
                {
                    CatBoughtHandler(catShowElem);
                    PlayerData.PlayerProgressData.CatWasBought(catShowElem.GetIdCat, TypeMoney.Diamond);
                    GuiController.Instance.MainGameWindow.RefreshAttentions();
                    catShowElem.Refresh();
                    Analitics.TryBuyCat(TypeMoney.Diamond, catShowElem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(catShowElem.GetIdCat, TypeMoney.Diamond), true);
                }
                else
                {
                    Analitics.TryBuyCat(TypeMoney.Diamond, catShowElem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(catShowElem.GetIdCat, TypeMoney.Diamond), false);
                    CallNoDiamondsPopup();
                }
                break;
        }
    }
    private void CatBoughtHandler(CatShopElem elem)
    {
        // The cat is created at a random point of the life zone even during the tutorial; only the
        // bubble is skipped there.
        GameController.Instance.CreateCat(elem.GetIdCat, CatsLifeZone.GetRandomVector2, true, true);
        if (!TutorialController.Instance.IsTutorialActive())
        {
            var bubbleCat = bubbleCatStack.Get();
            var pointOfCat =  elem.GetPositionOfCatImage;

            bubbleCat.ShowAt(pointOfCat, Vector3.one, elem.GetSpriteOfCat, pointToJump);
        }
    }

    private void CallNoCoinsPopup()
    {
        // The shop closes before the no-coins popup opens, and either answer in that popup reopens
        // the shop.
        Close();
        Action returnToCatsShopCallback = () =>
        {
            GuiController.Instance.OpenCatsShopPopup();
        };

        //если нет монет, открываем попап нехватки монет, закрывая текущий
        var popup = GuiController.Instance.OpenNoCoinsPopup();
        popup.NoEvent += returnToCatsShopCallback;
        popup.YesEvent += returnToCatsShopCallback;
    }

    private void CallNoDiamondsPopup()
    {
        Close();
        Action returnToCatsShopCallback = () =>
        {
            GuiController.Instance.OpenCatsShopPopup();
        };

        var popup = GuiController.Instance.OpenNoDiamondsPopup();
        // Unlike the coin case, only the No answer reopens the shop.
        popup.NoEvent += returnToCatsShopCallback;
    }
    public override void Close()
    {
        base.Close();
        // Stores the scroll offset in a static field shared by every shop instance, after the
        // close animation has started.
        lastYPositionOfScrollPanel = scrollPanel.anchoredPosition.y;
    }
}

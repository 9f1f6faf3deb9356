/*
 * Turns a TypePopup value into a live popup. GetPopupPrefab maps the value to a serialized prefab,
 * and OpenPopup instantiates that prefab under popupsParent, resets its local transform, hooks its
 * ClosedEvent and calls Init. ClosedPopupHandler disposes and destroys the instance when it
 * closes. GuiController.OpenPopup adds its own tracking on top of the popup returned here.
 */
using UnityEngine;

public class GuiPopupController : MonoBehaviour
{
	/// <summary>
	/// Parent of every popup instantiated here; it is also passed to each popup's Init.
	/// </summary>
	[SerializeField]
	RectTransform popupsParent;
	[SerializeField] GameObject lockRegionPopupPrefab;
	[SerializeField] GameObject magnetPopupPrefab;
	[SerializeField] GameObject noCoinsPopupPrefab;
	[SerializeField] GameObject noDiamondsPopupPrefab;
    [SerializeField] GameObject newCatPopupPrefab;
	[SerializeField] GameObject failRestartGamePopupPrefab;
	[SerializeField] GameObject successRestartGamePopupPrefab;
	[SerializeField] GameObject settingsPopupPrefab;
	[SerializeField] GameObject rateUsPopupPrefab;
	[SerializeField] GameObject doubleCoinsPopupPrefab;
	[SerializeField] GameObject wikiPopupPrefab;
	[SerializeField] GameObject wikiDetailPopupPrefab;
	[SerializeField] GameObject upgradePopupPrefab;
	[SerializeField] GameObject catsShopPopupPrefab;
	[SerializeField] GameObject noRoomPopupPrefab;
	[SerializeField] GameObject storePopupPrefab;
	[SerializeField] GameObject takeDiamondGoodsPopupPrefab;
	[SerializeField] GameObject noGoodsInformationPopupPrefab;
	[SerializeField] GameObject hatShopPopupPrefab;
	[SerializeField] GameObject startCollectPopupPrefab;
	[SerializeField] GameObject progressPlanetPopupPrefab;
	[SerializeField] GameObject offerPurchasePopupPrefab;
	[SerializeField] GameObject doubleCoinsForAdsPopupPrefab;
	[SerializeField] GameObject newPlanetPopupPrefab;
	[SerializeField] GameObject timeUpgradeBoughtPopup;
	[SerializeField] GameObject kittyBankUpgradeBoughtPopup;
	[SerializeField] GameObject kittyLevelUpgradeBoughtPopup;
	[SerializeField] GameObject useMagnetTimeUpgradeBoughtPopup;
	[SerializeField] GameObject kittyLaboratoryLevelUpgradeBoughtPopup;

	/// <summary>
	/// A new TypePopup needs both a case here and a serialized prefab field. An unmapped value
	/// returns null, and Instantiate then throws because the object to copy is null.
	/// </summary>
	GameObject GetPopupPrefab(TypePopup popup)
	{
		switch (popup) {
		case TypePopup.LockRegion:
			return lockRegionPopupPrefab;
		case TypePopup.Magnet:
			return magnetPopupPrefab;
		case TypePopup.NoCoins:
			return noCoinsPopupPrefab;
		case TypePopup.NoDiamonds:
			return noDiamondsPopupPrefab;
        case TypePopup.NewCat:
            return newCatPopupPrefab;
		case TypePopup.FailRestartGame:
			return failRestartGamePopupPrefab;
		case TypePopup.SuccessRestartGame:
			return successRestartGamePopupPrefab;
		case TypePopup.Settings:
			return settingsPopupPrefab;
		case TypePopup.RateUs:
			return rateUsPopupPrefab;
		case TypePopup.DoubleCoins:
			return doubleCoinsPopupPrefab;
		case TypePopup.Wiki:
			return wikiPopupPrefab;
		case TypePopup.WikiDetail:
			return wikiDetailPopupPrefab;
		case TypePopup.Upgrade:
			return upgradePopupPrefab;
		case TypePopup.CatsShop:
			return catsShopPopupPrefab;
		case TypePopup.NoRoom:
			return noRoomPopupPrefab;
		case TypePopup.StoreDiamonds:
			return storePopupPrefab;
		case TypePopup.TakeDiamondGoods:
			return takeDiamondGoodsPopupPrefab;
		case TypePopup.NoGoodsInformation:
			return noGoodsInformationPopupPrefab;
		case TypePopup.HatShop:
			return hatShopPopupPrefab;
		case TypePopup.StartCollect:
			return startCollectPopupPrefab;
		case TypePopup.ProgressPlanet:
			return progressPlanetPopupPrefab;
		case TypePopup.OfferPurchase:
			return offerPurchasePopupPrefab;
		case TypePopup.DoubleCoinsForAds:
			return doubleCoinsForAdsPopupPrefab;
		case TypePopup.NewPlanetPopup:
				return newPlanetPopupPrefab;
		case TypePopup.TimeUpgradeBoughtPopup:
				return timeUpgradeBoughtPopup;
		case TypePopup.KittyBankUpgradeBoughtPopup:
				return kittyBankUpgradeBoughtPopup;
		case TypePopup.KittyLevelUpgradeBoughtPopup:
				return kittyLevelUpgradeBoughtPopup;
		case TypePopup.UseMagnetTimeUpgradeBoughtPopup:
				return useMagnetTimeUpgradeBoughtPopup;
		case TypePopup.KittyLaboratoryLevelUpgradeBoughtPopup:
				return kittyLaboratoryLevelUpgradeBoughtPopup;
		default:
			return null;
		}
	}

	public BasePopup OpenPopup(TypePopup popup)
	{
		GameObject popupPrefab = GetPopupPrefab(popup);
		GameObject popupObject = (GameObject)Instantiate(popupPrefab, popupsParent);
		// Local position and scale are reset so the prefab's saved transform does not offset or
		// scale it under the parent.
		popupObject.transform.localPosition= Vector3.zero;
		popupObject.transform.localScale=Vector3.one;
		// Assumes the prefab's root object carries a BasePopup component.
		BasePopup popupScript = popupObject.GetComponent<BasePopup>();
		// Subscribed before Init and before any caller's handlers, so disposal and destruction run
		// first when the popup closes.
		popupScript.ClosedEvent += ClosedPopupHandler;
		popupScript.Init(popupsParent);
		return popupScript;
	}

	/// <summary>
	/// Dispose runs before Destroy. Destroy takes effect only at the end of the frame, so handlers
	/// later in ClosedEvent still get a live object.
	/// </summary>
	void ClosedPopupHandler(BasePopup popupObject)
	{
        popupObject.Dispose();
        Destroy(popupObject.gameObject);
	}
}

/*
 * Shop entry bound to one StoreGoodsKey. It fills price and text from StoreController, then buys
 * through the store, or through a rewarded video for free goods. The static IsPurchaseProcess flag
 * is shared by all entries, so only one purchase runs at a time, and BuyProcedureEndHandler clears
 * it. Whether buying is allowed is read from which buy button is currently active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoreElem : MonoBehaviour
{
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text description;
	[SerializeField]
	private Image ico;
	[SerializeField]
	private Text price;
	[SerializeField]
	private GameObject buttonBuyAvailable;
	[SerializeField]
	private GameObject buttonBuyUnavailable;
	[SerializeField]
	private Text moneyVisual;
	[SerializeField]
	private StoreGoodsKey keyOfGoods;
	[SerializeField]
	private SoundName failBuySound;
	[SerializeField]
	private StoreDiamondPopup storeDiamondPopup;

	private StoreItems.StoreItem item;

	private bool canTakeFreeDiamond;

	public static bool IsPurchaseProcess
	{
		get;
		private set;
	}

	public void Init()
	{
		this.item = StoreItems.Get(this.keyOfGoods);
		// Free goods skip the text setup, and FixedUpdate drives their buttons from rewarded video
		// availability.
		if (this.item.Product == TypeProduct.Free)
		{
			return;
		}
		this.title.text = this.description.text = this.price.text = "???";
		this.moneyVisual.text = this.item.CountGoods.ToString();
		this.ResizeImage();
		this.buttonBuyAvailable.SetActive(false);
		this.buttonBuyUnavailable.SetActive(true);
		// On a rooted device only the text is filled and the buy button stays unavailable, so
		// TryBuy goes to FailBuy. Before the store is ready, ReInit reruns Init once InitedEvent
		// is raised.
		if (StoreController.Instance.IsInitialized())
		{
			if (PlayerData.Root)
			{
				this.RefreshText();
			}
			else
			{
				this.Refresh();
			}
		}
		else
		{
			StoreController.Instance.InitedEvent += new Action(this.ReInit);
		}
	}

	public void TryBuy()
	{
		if (StoreElem.IsPurchaseProcess)
		{
			return;
		}
		if (this.buttonBuyAvailable.activeInHierarchy)
		{
			if (this.storeDiamondPopup != null)
			{
				this.storeDiamondPopup.Close();
			}
			this.Buy();
		}
		else
		{
			this.FailBuy();
		}
	}

	private void Buy()
	{
		StoreElem.IsPurchaseProcess = true;
		// The handler is subscribed on both paths, and for free goods the ad's second callback
		// also clears the flag directly.
		StoreController.Instance.BuyProcedureEndEvent += new Action(StoreElem.BuyProcedureEndHandler);
		if (this.item.Product != TypeProduct.Free)
		{
			StoreController.Instance.BuyGoods(this.item.Key);
		}
		else
		{
			Dordevel.DordevelLocator.getPlugin().ShowRewardedVideoAd(delegate
			{
				StoreController.Instance.BuyComplite(this.item.Key);
			}, delegate
			{
				StoreElem.BuyProcedureEndHandler();
			});
		}
	}

	private void FailBuy()
	{
		if (this.item.Product == TypeProduct.Free)
		{
			return;
		}
		SoundController.Play2D(this.failBuySound);
		// Rooted devices get the "rooted_device" key and all other devices get "Unavailable_Info".
		GuiController.Instance.OpenNoGoodsInformation((!PlayerData.Root) ? "Unavailable_Info" : "rooted_device");
	}

	private void ReInit()
	{
		StoreController.Instance.InitedEvent -= new Action(this.ReInit);
		this.Init();
	}

	private void OnDestroy()
	{
		StoreController.Instance.InitedEvent -= new Action(this.ReInit);
		this.item = null;
	}

	private void ResizeImage()
	{
		Vector2 size = this.ico.sprite.textureRect.size;
		// Keeps the height and matches the width to the sprite's aspect ratio, so a 200×100 sprite
		// at height 80 gets width 160.
		this.ico.rectTransform.sizeDelta = new Vector2(size.x / size.y * this.ico.rectTransform.sizeDelta.y, this.ico.rectTransform.sizeDelta.y);
	}

	private void Refresh()
	{
		this.RefreshPrice();
		this.RefreshText();
	}

	private void RefreshPrice()
	{
		this.buttonBuyAvailable.SetActive(true);
		this.buttonBuyUnavailable.SetActive(false);
		// Removes only the first "RUB", so "99 RUB" becomes "99 ".
		this.price.text = new System.Text.RegularExpressions.Regex("RUB").Replace(StoreController.Instance.GetProductLocalizedPriceById(this.item.Key), string.Empty, 1);
	}

	private void RefreshText()
	{
		this.title.text = StoreController.Instance.GetProductLocalizedTitleById(this.item.Key);
		this.description.text = StoreController.Instance.GetProductLocalizedDescriptionById(this.item.Key);
	}

	private static void BuyProcedureEndHandler()
	{
		StoreController.Instance.BuyProcedureEndEvent -= new Action(StoreElem.BuyProcedureEndHandler);
		StoreElem.IsPurchaseProcess = false;
	}

	private void FixedUpdate()
	{
		// Analytics fires once per entry, the first time a video is found loaded, because
		// canTakeFreeDiamond is never cleared.
		if (this.item == null || this.item.Product != TypeProduct.Free)
		{
			return;
		}
		bool isRewardedVideoLoaded = Dordevel.DordevelLocator.getPlugin().IsRewardedVideoLoaded;
		this.buttonBuyUnavailable.SetActive(!isRewardedVideoLoaded);
		this.buttonBuyAvailable.SetActive(isRewardedVideoLoaded);
		if (!isRewardedVideoLoaded)
		{
			return;
		}
		if (this.canTakeFreeDiamond)
		{
			return;
		}
		Analitics.AdsRequestFreeDiamond();
		this.canTakeFreeDiamond = true;
	}
}

/*
 * Wiki grid cell for one cat. Init shows the placeholder sprite for an unopened cat or the cat's
 * sprite from the current universe, plus a marker for an opened cat not yet seen in the wiki. A
 * click runs the stored callback and then opens the detail popup for that cat.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WikiCatButtonScript : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
	[SerializeField]
	private Image catImage;

	[SerializeField]
	private Sprite defaultCatSprite;

	[SerializeField]
	private Transform importantIco;

	private int idCat;

	private Action callBack;

	public void Init(int idCat, bool isOpened, Action callBack)
	{
		this.callBack = callBack;
		this.idCat = idCat;
		this.catImage.sprite = ((!isOpened) ? this.defaultCatSprite : CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat).CatSprite);
		this.importantIco.gameObject.SetActive(isOpened && !PlayerData.PlayerProgressData.IsCatShowedInWiki(idCat));
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (this.callBack != null)
		{
			this.callBack();
		}
		GuiController.Instance.OpenWikiDetailPopup(this.idCat);
	}
}

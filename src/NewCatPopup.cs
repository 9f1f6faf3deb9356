/*
 * Fills a falling popup with one cat of the current universe: its sprite, plus its name and
 * description translated through Localizator, with SystemLanguage.Unknown passed as the language.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class NewCatPopup : FallAnimationPopup
{
    [Header("Settings of popup window")]
    [SerializeField] private Image catImage;
    [SerializeField] private Text nameText;
    [SerializeField] private Text descriptionText;

    public void SetCatInfo(int idCat)
    {
        var catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);

        catImage.sprite = catInfo.CatSprite;
        nameText.text = Localizator.Translate(catInfo.Name, SystemLanguage.Unknown);
        descriptionText.text = Localizator.Translate(catInfo.Description, SystemLanguage.Unknown);
    }
}

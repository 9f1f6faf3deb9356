/*
 * Falling popup that shows the sprite of one cat, looked up by id in the current universe when
 * SetCatId is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoRoomPopup : FallAnimationPopup
{
    [Header("Settings of popup window")]
    [SerializeField] private Image catImage;

    public void SetCatId(int idCat)
    {
        catImage.sprite = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat).CatSprite;
    }
}

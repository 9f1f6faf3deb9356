/*
 * Shows one cat at a fixed local position. Init stores its id and position, and Refresh looks the
 * id up in the current universe to set the sprite and scale, so Refresh must follow Init and is
 * what updates the look after the universe changes.
 */
using UnityEngine;

public class BubbleCat : MonoBehaviour
{
    [SerializeField] private SpriteRenderer catSprite;

    private int idCat;
    private Vector3 position;

    public void Init(Vector3 position, int idCat)
    {
        this.idCat = idCat;
        this.position = position;

        transform.localPosition = position;
    }

    public void Refresh()
    {
        var catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);

        catSprite.sprite = catInfo.CatSprite;
        transform.localScale = Vector3.one * catInfo.ScaleFactor;
    }

    public int GetId()
    {
        return idCat;
    }

    public Vector3 GetPos()
    {
        return position;
    }
}

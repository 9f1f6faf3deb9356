/*
 * Shows one cat's card from the current universe, with placeholders for cats not yet opened, and
 * slides it in from the side the user is moving toward. A cat counts as opened when its index is
 * below the clamped opened count. The static lastIdCat survives between popup instances and drives
 * both the slide direction and NextCat/PrevCat, so SetCat must run before either arrow is used.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class WikiDetailPopup : ScaleGrowUpAnimationPopup
{
    private static int lastIdCat = -1;
    [Header("Settings of popup window")]
    [SerializeField] private Text nameText;
    [SerializeField] private Image catImage;
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private Text Text;
    [SerializeField] private Text metersText;
    [SerializeField] private Text descriptionText;
    [SerializeField] private GameObject leftButton;
    [SerializeField] private GameObject rightButton;
    [SerializeField] private Sprite defaultCatSprite;
    
    private CatDBItem[] cats;
    private int openedCats;
    
    private Sequence sequence;

    private Vector3 baseImagePosition;

    protected override void Init()
    {
        base.Init();

        rectTransform.gameObject.SetActive(false);
        cats = CatsAndUniversesDB.GetAllCatInfos(PlayerData.PlayerProgressData.GetActualUniverse);
        // Clamping keeps openedCats between 0 and the number of cats in this universe.
        openedCats = Mathf.Clamp(PlayerData.PlayerProgressData.GetCountOpenedCats(), 0, cats.Length);
        baseImagePosition = rectTransform.anchoredPosition;
    }

    public void SetCat(int idCat)
    {
        bool isOpened = idCat < openedCats;

        if (isOpened)
        {
            PlayerData.PlayerProgressData.SetCatAsShowedInWiki(idCat);
        }
        
        // catInfo stays null for locked cats; every field below checks isOpened before reading it.
        var catInfo = isOpened ? CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat) : null;

        nameText.text = !isOpened ? "???" : Localizator.Translate(catInfo.Name, SystemLanguage.Unknown);
        catImage.sprite = !isOpened ? defaultCatSprite : catInfo.CatSprite;
        Text.text = !isOpened ? "?" : GameHelper.FormatPrice(catInfo.CoinPerSecond);
        metersText.text = !isOpened ? "?" : $"{catInfo.Meters}m";
        descriptionText.text = !isOpened ? "???" : Localizator.Translate(catInfo.Description, SystemLanguage.Unknown);
        
        catImage.color = catImage.color.SetAlpha(0f);
        
        rectTransform.gameObject.SetActive(true);
        
        ResetSequence();

        // Moving to a lower or equal id starts the card at x -200, otherwise at 200. Going from 3
        // to 4 starts at 200, and the card then slides to x 0 over 0.2 seconds.
        rectTransform.anchoredPosition = baseImagePosition.SetX((idCat <= lastIdCat) ? -200 : 200);
        
        sequence = DOTween.Sequence();
        
        sequence.Append(rectTransform.DOAnchorPosX(0, 0.2f));
        sequence.Join(catImage.DOFade(1, 0.2f));
        
        // The arrows are hidden at the two ends, which keeps NextCat and PrevCat inside the array.
        leftButton.SetActive(!(idCat == 0));
        rightButton.SetActive(!(idCat == cats.Length - 1));
        
        lastIdCat = idCat;
    }


    private void ResetSequence()
    {
        if (sequence != null)
            sequence.Kill();

        sequence = null;
    }

    public void NextCat()
    {
        SetCat(lastIdCat + 1);
    }
    
    public void PrevCat()
    {
        SetCat(lastIdCat - 1);
    }
}

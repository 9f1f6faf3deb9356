/*
 * Manages the row of region buttons, the separate lock-progress button and a glow marker, all on
 * one canvas group. Buttons are addressed by region index. The same index picks sprites from
 * regionIcons and lockedRegionIcons, so those arrays must be at least as long as regionButtons.
 * Clickability and visibility act on the whole canvas group, not on single buttons. Lock progress
 * is read from player data each time UpdateLockState runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RegionButtonsController : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private LockRegionProgressButton lockButton;
    [SerializeField] private GameObject restartGameButton;
    [SerializeField] private Transform glow;
    [SerializeField] private RectTransform glowRect;

    private Tween glowingTween;

    [SerializeField]
    private Sprite[] regionIcons = new Sprite[5]; // разблокированные иконки регионов

    [SerializeField]
    private Sprite[] lockedRegionIcons = new Sprite[5]; // заблокированные иконки регионов

    [SerializeField]
    private GameObject[] regionButtons = new GameObject[5];

    public void ShowButtons(int numberOfButtons)
    {
        // Activates the first numberOfButtons entries and hides the rest; a count above the array
        // length shows all of them.
        for (int i = 0; i < regionButtons.Length; i++)
        {
            regionButtons[i].SetActive(i < numberOfButtons ? true : false);
        }
    }

    private Image GetImage(GameObject go)
    {
        // The icon sits on the button's first child, while the button's own Image is its
        // background.
        return go.transform.GetChild(0).GetComponent<Image>();
    }
    public void ShowButtonsExcept(int excludedRegion)
    {
        // With excludedRegion 2 and five buttons, 0 and 1 get unlocked icons and are clickable,
        // and 2 is hidden. Buttons 3 and 4 get locked icons, are disabled and have transparent
        // backgrounds.
        for (int i = 0; i < regionButtons.Length; i++)
        {
            if (i != excludedRegion)
            {
                regionButtons[i].SetActive(true);
                if (i > excludedRegion)
                {
                    GetImage(regionButtons[i]).sprite = lockedRegionIcons[i];
                    regionButtons[i].GetComponent<Button>().interactable = false;
                    regionButtons[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                }
                else
                {
                    GetImage(regionButtons[i]).sprite = regionIcons[i];
                    regionButtons[i].GetComponent<Button>().interactable = true;
                    regionButtons[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }
            else
            {
                regionButtons[i].SetActive(false);
            }
        }
    }

    public void SetButtonClickability(bool value)
    {
        canvasGroup.blocksRaycasts = value;
    }


    public void SetButtonsVisibility(bool val)
    {
        if (val)
        {
            canvasGroup.alpha = 1;
        }
        else
        {
            canvasGroup.alpha = 0;
        }
    }

    public LockRegionProgressButton GetLockedButton()
    {
        return lockButton;
    }

    public void ShowLockButton(int idLockedRegion)
    {
        // An id of -1 means there is no locked region: the button is hidden and its sprites and
        // progress are left untouched.
        lockButton.gameObject.SetActive(idLockedRegion != -1 ? true : false);

        if (idLockedRegion == -1)
        {
            return;
        }

        lockButton.SetRegionSprite(regionIcons[idLockedRegion]);
        lockButton.SetLockedRegionSprite(lockedRegionIcons[idLockedRegion]);

        UpdateLockState();
    }

    public void UpdateLockState()
    {
        float countOpenCats = 0;

        int amountOpenedRegions = PlayerData.PlayerProgressData.GetCountOpenedRegions;


        // Progress is the sum of 2^Id - 1 over every cat in the opened regions, divided by
        // 2^(opened regions × CatsInEachRegion) - 1.
        float maxCountCats = Mathf.Pow(2, amountOpenedRegions * Constants.CatsInEachRegion) - 1;
        for (int i = 0; i < amountOpenedRegions; ++i)
        {
            var cats = PlayerData.PlayerResourcesData.GetCatsInRegion(i);
            for (int j = 0; j < cats.Length; ++j)
            {
                countOpenCats += Mathf.Pow(2, cats[j].Id) - 1;
            }
        }

        lockButton.SetProgress(countOpenCats / maxCountCats);
    }

    public void SetActiveRegionButton(int idRegionButton, bool withAnim = true)
    {
        // Completing the running glow tween first leaves the glow at its final scale before it is
        // compared or moved.
        if (glowingTween != null)    
            glowingTween.Kill(true);

        Vector3 pos = glow.position;
        // Only x is compared, so a button at the glow's current horizontal position leaves
        // everything unchanged.
        if (Mathf.Abs(pos.x - regionButtons[idRegionButton].transform.position.x) < 0.01)
            return;
        
        glow.position = regionButtons[idRegionButton].transform.position;
        // The y offset is set after the world move, so it replaces the button's vertical position.
        glowRect.anchoredPosition = glowRect.anchoredPosition.SetY(-55f);
        glow.localScale = Vector3.one;

        if (withAnim == false)
            return;

        // The animated path starts at 0.1 and grows to 0.92, while the non-animated path leaves
        // the scale at 1.
        glow.localScale *= 0.1f;
        glowingTween = glow.DOScale(0.92f, .5f).SetEase(Ease.OutBack).OnComplete(()=>{glowingTween = null;});
    }

    public void ShowRestartGameButton(bool value)
    {
        restartGameButton.SetActive(value);
    }

    public bool CanClickOnButton
    {
        get => canvasGroup.blocksRaycasts;
        set => canvasGroup.blocksRaycasts = value;
    }

    public GameObject[] GetButtons()
    {
        return regionButtons;
    }
}

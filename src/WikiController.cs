/*
 * Builds the cat collection grid from prefab buttons and drives a detail panel for one cat at a
 * time. Init allocates one slot per entry in Cat.CatCoins and spawns the buttons once. OnEnable
 * then destroys and respawns them, so the grid reflects BaseProfile.instance.catsOpened each time
 * the screen opens. Show(int) fills and animates the detail panel, and the arrows and Share all
 * read the shared _currentCat index.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
public class WikiController : MonoBehaviour
{
    public ShareController Sharer;
    public GameController Game;
    public GameObject CatPrefab;
    public GameObject CatParent;
    public GameObject InfoCat;
    public GameObject Collection;
    public Text CollectionText;
    /// <summary>
    /// One button per cat, indexed like Cat.CatCoins; the array is allocated by Init, and ReSpawn
    /// and Show rely on it.
    /// </summary>
    GameObject[] buttons;
    public Text Values;
    public Text Desc;
    public Text Title;
    public Text CountCatsOpen;
    public Image Background;
    public Image Icon;
    public RectTransform Panel;
    public Sprite QuestionSprite;
    public GameObject LeftArrow;
    public GameObject RightArrow;
    public GameObject ShareButton;
    /// <summary>
    /// Index of the cat shown in the detail panel; Show compares a new id with it to pick the slide
    /// direction.
    /// </summary>
    int _currentCat = 0;
    /// <summary>
    /// The running icon animation, kept so it can be killed before the next one starts.
    /// </summary>
    Sequence _IconFade;
    public bool ButtonsInit = false;

    void OnEnable()
    {
        ReSpawn();
    }

	public void Init()
	{
		// Guard so repeated Init calls neither reallocate the array nor spawn a second set of
		// buttons.
		if (!ButtonsInit)
		{
            buttons = new GameObject[Cat.CatCoins.Length];

			ButtonsInit = true;
			SpawnButtons();
		}
	}

    /// <summary>
    /// -1 means no cat to highlight; any other index keeps that button's attention marker visible.
    /// </summary>
    public void ReSpawn(int CatAttention = -1)
    {
        // Old buttons are destroyed first because SpawnButtons overwrites every slot without
        // checking it.
        for(int i = 0; i < Cat.CatCoins.Length; ++i)
        {
            Destroy(buttons[i]);
        }
        if(CatAttention == -1)
        {
            SpawnButtons();
        }
        else
        {
            SpawnButtons(CatAttention);
        }
    }
	/// <summary>
	/// initial spawn buttons
	/// </summary>
	public void SpawnButtons()
    {
		for (int i = 0; i < Cat.CatCoins.Length; i++)
        {
            buttons[i] = Instantiate(CatPrefab, CatParent.transform, false);
            // catsOpened is an index, so cats 0 through catsOpened count as unlocked; locked
            // buttons keep the prefab's sprite.
            if (i <= BaseProfile.instance.catsOpened)
            {
				buttons[i].GetComponent<Button>().image.sprite = Game.CatSprites[i];
            }
            buttons[i].GetComponent<CatButtonModel>().Number = i;
            // The first child acts as the attention marker, and this overload hides it on every
            // button.
            buttons[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        CollectionText.text = Localizator.s("collection").ToUpper();
        // The count is catsOpened + 1 because index 0 is already one cat, e.g. catsOpened 4 shows
        // 5/25.
        CountCatsOpen.text = Localizator.s("open").ToUpper() + " " + (BaseProfile.instance.catsOpened  + 1) +"/25";
    }
    /// <summary>
    /// Spawn buttons with showing new cat
    /// </summary>
    public void SpawnButtons(int catAttention)
	{
		for (int i = 0; i < Cat.CatCoins.Length; i++)
		{
			buttons[i] = Instantiate(CatPrefab, CatParent.transform, false);
			if (i <= BaseProfile.instance.catsOpened)
			{
				buttons[i].GetComponent<Button>().image.sprite = Game.CatSprites[i];
			}
			buttons[i].GetComponent<CatButtonModel>().Number = i;
			// Only the button matching catAttention keeps its marker.
			if (catAttention != i)
			{
                buttons[i].transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		CollectionText.text = Localizator.s("collection").ToUpper();
		CountCatsOpen.text = Localizator.s("open").ToUpper() + " " + (BaseProfile.instance.catsOpened + 1) + "/25";
	}

	void Show()
    {
        Background.color = new Color(0, 0, 0, 0);
        Background.DOFade(0.5f, 0.5f);

        Panel.anchoredPosition = new Vector2(0f, 700f);
        Panel.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.OutBack).Play();
    }
    public void Show(int id)
    {
        // The offset is positive when moving to a higher index, negative for a lower one, and zero
        // when reopening the same cat; the icon starts at this x and slides to 0.
        int direction = id > _currentCat ? 200 : -200;
        if (id == _currentCat)
        {
            direction = 0;
        }
        _currentCat = id;
        if (_currentCat <= BaseProfile.instance.catsOpened)
        {
       
            Title.text = Localizator.s(Game.CatSprites[_currentCat].name).ToUpper();
            Desc.text = Localizator.s("desc_" + Game.CatSprites[_currentCat].name);
            // Size grows in tiers of six: z cubed plus 0.1 per position within the tier, rounded
            // to two decimals. For example, index 8 gives z 2, so 8 + 0.2 = 8.2 m, and index 0
            // gives 1 m.
            int z = _currentCat / 6 + 1;
            Values.text = string.Format("{0}\n{1} m", GameController.FormatPrice(Cat.CatCoins[_currentCat]), Mathf.RoundToInt((z * z * z + (_currentCat % 6) * 0.1f) * 100) / 100f);
            Icon.sprite = Game.CatSprites[_currentCat];
        }
        else
        {
            Title.text = "???";
            Desc.text = "???";
            Values.text = "?\n?";
            Icon.sprite = QuestionSprite;
        }

        // Killing the previous sequence stops an older tween from still changing the icon while
        // the player pages quickly.
        if (_IconFade != null)
            _IconFade.Kill();
        Icon.color = new Color(1, 1, 1, 0);
        Icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(direction, 164);
        _IconFade = DOTween.Sequence();

        // The fade lasts 1s, while the joined slide starts with it and ends after 0.5s.
        _IconFade.Append(Icon.DOColor(Color.white, 1f));
        _IconFade.Join(Icon.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 164), 0.5f));
        _IconFade.Play();
        LeftArrow.SetActive(_currentCat > 0);
        RightArrow.SetActive(_currentCat < Cat.CatCoins.Length - 1);
        InfoCat.SetActive(true);
        Collection.SetActive(false);

        // The global attention marker is hidden only once no button in the grid still shows its
        // own marker.
        bool value = false;
        for(int i = 0; i < buttons.Length; ++i)
        {
            if(buttons[i].transform.GetChild(0).gameObject.activeSelf == true)
            {
                value = true;
                break;
            }
        }
        if(value == false)
        {
            Game.WikiAttention.SetActive(false);
        }
    }
    public void OnRightArrow()
    {
        if (_currentCat < Cat.CatCoins.Length - 1)
        {
            Show(_currentCat + 1);
        }
        
    }
    public void OnLeftArrow()
    {
        if (_currentCat > 0)
        {
            Show(_currentCat - 1);
        }
    }
    public void Close()
    {
        Game.Blur.enabled = false;
        gameObject.SetActive(false);
    }
    public void CloseInfoCat()
    {
        InfoCat.SetActive(false);
        Collection.SetActive(true);
    }
    public void Share()
    {
        string str = Localizator.s(Game.CatSprites[_currentCat].name);
        Sharer.ShareWithTexture(string.Format(Localizator.s("share_text"), str), TextureFromSprite(Game.CatSprites[_currentCat]));

    }
    private static Texture2D TextureFromSprite(Sprite sprite)
    {
        // A sprite narrower than its texture is cut from a larger sheet, so its pixels are copied
        // into a new texture of the sprite's size; otherwise the sprite's own texture is returned.
        if (sprite.rect.width != sprite.texture.width)
        {
            Texture2D newText = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                            (int)sprite.textureRect.y,
                                                            (int)sprite.textureRect.width,
                                                            (int)sprite.textureRect.height);
            newText.SetPixels(newColors);
            newText.Apply();
            return newText;
        }
        else
            return sprite.texture;
    }
}

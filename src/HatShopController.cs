/*
 * Drives a shop screen where the player picks a hat for each unlocked cat level. Initialize builds
 * two horizontal carousels, cats and hats, from sprite arrays, positions them on the saved
 * selection and subscribes to swipe events, and DeleteScrolls tears them down again. Swipes in the
 * lower half of the screen step the cat index and swipes in the upper half step the hat index.
 * After each swipe, the Buy, Choose or Chosen button is picked from the ownership data in
 * BaseProfile. BuyHat and ChooseHat write the choice back to BaseProfile and repaint hats on live
 * cats, while tutorial mode limits which swipes are accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Random = UnityEngine.Random;

public class HatShopController : MonoBehaviour
{
	public GameObject MoneyPanel;
	public PopupController Popup;
	public GameObject CloseButton;
	public GameController GameController;
	public GameObject CatPrefab;
	public GameObject CatScroll;
	public GameObject CatScrollPrefab;
	public GameObject HatScroll;
	public GameObject HatScrollPrefab;
	public Button Choose;
	public Button Choosen;
	public Button Buy;
	public GameObject CoinText;
	public GameObject CoinImage;
	public GameObject CrystalText;
	public GameObject CrystalImage;
	public Button OrganicButton;
	public Button RobotButton;
	public Sprite ButtonActive;
	public Sprite ButtonDisable;
	public Image CatSprite;
	public Sprite[] OrganicHatSprites;
	/// <summary>
	/// Sprites of the unlocked organic cats, the first _cats entries of GameController.CatSprites;
	/// Initialize rebuilds this array.
	/// </summary>
	private Sprite[] _organicCats;
	public Sprite[] RobotHatSprites;
	/// <summary>
	/// Sprites after the first 17 of GameController.CatSprites, one for each unlocked cat beyond
	/// 17.
	/// </summary>
	private Sprite[] _robotCats;

	/// <summary>
	/// Index of the cat shown in the cat carousel, kept within 0 to _organicCats.Length - 1 by
	/// wrap-around on swipe; it is also the cat level passed to BaseProfile.
	/// </summary>
	private int _currentOrganicCatSprite;
	private int _currentRobotCatSprite;
	/// <summary>
	/// Index of the highlighted hat into OrganicHatSprites, _organicHats and Price; it wraps around
	/// on swipe.
	/// </summary>
	private int _currentOrganicHatSprite;
	private int _currentRobotHatSprite;
	/// <summary>
	/// Index of the saved hat, found while the hat carousel is built; Initialize shifts the strip
	/// by 230 per unit of this value.
	/// </summary>
	private int _countHat;
	/// <summary>
	/// Cat strip x after Initialize; with fewer than 4 cats, wrapping tweens to plus or minus this
	/// value instead of rotating children.
	/// </summary>
	private float _maxCatScrollPosX;
	private float _maxHatScrollPosX;
	/// <summary>
	/// Flipped by SwipeCatType; swipes are handled only while it is true.
	/// </summary>
	private bool _currentOrganic;
	/// <summary>
	/// Set while a 0.3 s carousel tween runs and cleared by SetActiveCatAnim or SetActiveHatAnim
	/// after the same delay, so swipes made during a tween are ignored.
	/// </summary>
	private bool _catAnim;
	private bool _hatAnim;
	/// <summary>
	/// Hat carousel items in creation order, so an index matches OrganicHatSprites even after the
	/// children are reordered as siblings.
	/// </summary>
	public GameObject[] _organicHats;
	private int _cats;
	/// <summary>
	/// Tutorial gates: _firstTutorStep false blocks hat swipes, _lastTutorStep false blocks cat
	/// swipes and right hat swipes, and _buyTutor true blocks every swipe until BuyHat runs.
	/// </summary>
	private bool _firstTutorStep;
	private bool _lastTutorStep;
	private bool _buyTutor;

	/// <summary>
	/// Shows the money panel and resets the buy-step gate; in tutorial mode, Invoke starts Tutor by
	/// name 0.3 s later.
	/// </summary>
	private void OnEnable()
	{
		MoneyPanel.SetActive(true);
		_buyTutor = false;
		if (GameController.isTutor)
		{
			Invoke("Tutor", 0.3f);
		}
		Amplitude.Instance.logEvent("hat_shop_open", 
		new Dictionary<string, object> {
			{"money", BaseProfile.instance.coins},
			{ "ch", BaseProfile.instance.crystalls }});
	}

	private void OnDisable()
	{
		MoneyPanel.SetActive(false);
	}

	/// <summary>
	/// First tutorial step: sets the gates so only cat swipes pass, and loops the pointer between
	/// cat carousel children 1 and 3 as a swipe hint. The close button stays hidden until BuyHat
	/// ends the tutorial.
	/// </summary>
	private void Tutor()
	{
		_firstTutorStep = false;
		_lastTutorStep = true;
		GameController.Tutorial.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		GameController.Tutorial.Hide();
		GameController.CloseLab();

		GameController.Tutorial.StopCycleMove();
		GameController.Tutorial.CycleMove(CatScroll.transform.GetChild(1).position, CatScroll.transform.GetChild(3).position);
		CloseButton.SetActive(false);
		Amplitude.Instance.logEvent("tutorial_hat_shop_cat_select");
	}

	/// <summary>
	/// Last tutorial step: grants one crystal, blocks all swipes through _buyTutor, and moves the
	/// pointer to the Buy button, where it blinks on arrival.
	/// </summary>
	private void TutorStepBuy()
	{
		_buyTutor = true;
		BaseProfile.instance.crystalls += 1;
		Vector2 tempPos = Buy.transform.position;
		GameController.Tutorial.StopCycleMove();
		GameController.Tutorial.Hide();
		GameController.CloseLab();
		GameController.Tutorial.Move(tempPos, (() =>
		{
			Amplitude.Instance.logEvent("tutorial_hat_shop_buy_button_show");
			GameController.Tutorial.Blink();
		}));
	}

	/// <summary>
	/// Hat prices indexed by hat. Values under 100 are shown and paid as crystals and larger ones
	/// as coins; the array must have an entry for every index of OrganicHatSprites.
	/// </summary>
	private readonly static int[] Price =
	{
		1, 1, 20000, 3, 50000, 250000, 5, 5, 50000, 8, 8, 8, 5000000, 8, 40000000, 10, 300000000, 500000000, 12, 12
	};

	/// <summary>
	/// Builds both carousels and restores the saved hat. Pair each call with DeleteScrolls, since
	/// every call adds another swipe subscription and more carousel children.
	/// </summary>
	public void Initialize()
	{
		_firstTutorStep = true;
		_lastTutorStep = true;
		_organicHats = new GameObject[OrganicHatSprites.Length];
		_currentOrganic = true;
		_cats = 0;
		int robotCatCounts = 0;
		// Unlocked cats number catsOpened + 1; up to 17 count as organic and the rest as robot.
		// For example, catsOpened 4 gives 5 organic and 0 robot, and catsOpened 20 gives 17
		// organic and 4 robot.
		if (BaseProfile.instance.catsOpened + 1 >= 17)
		{
			_cats = 17;
		}
		else
		{
			_cats = BaseProfile.instance.catsOpened + 1;
		}
		if (BaseProfile.instance.catsOpened + 1 > 17)
		{
			robotCatCounts = BaseProfile.instance.catsOpened + 1 - 17;
		}
		else
		{
			robotCatCounts = 0;
		}
		var temp = GameController.CatSprites.Take(_cats);
		_organicCats = temp.ToArray();
		// The carousel starts on cat 0 and shows that cat's saved hat.
		_currentOrganicHatSprite = BaseProfile.instance.GetOrganicHatForCat(0);
		_currentOrganicCatSprite = 0;
		_currentRobotHatSprite = BaseProfile.instance.RobotHat;
		var temp2 = GameController.CatSprites.Skip(17).Take(robotCatCounts);
		_robotCats = temp2.ToArray();
		foreach (var VARIABLE in _organicCats)
		{
			GameObject gameObject = Instantiate(CatScrollPrefab, CatScroll.transform);
			gameObject.GetComponent<Image>().sprite = VARIABLE;
			// Each cat item shifts the strip right by 85, half of the 170 step that swipes use.
			CatScroll.GetComponent<RectTransform>().anchoredPosition += new Vector2(85, 0);
		}

		// With 4 or more cats, the last two items move to the front so the strip can loop, and the
		// 340 shift makes up for the move. Five cats give 5 * 85 - 340 - 85 = 0.
		if (_cats >= 4)
		{
			CatScroll.transform.GetChild(CatScroll.transform.childCount - 1).SetAsFirstSibling();
			CatScroll.transform.GetChild(CatScroll.transform.childCount - 1).SetAsFirstSibling();
			CatScroll.GetComponent<RectTransform>().anchoredPosition -= new Vector2(170 * 2, 0);
		}
		CatScroll.GetComponent<RectTransform>().anchoredPosition -= new Vector2(85, 0);
		_maxCatScrollPosX = CatScroll.GetComponent<RectTransform>().anchoredPosition.x;
		
		int j = 0;
		int tempHat = 0;
		bool isOpen = false;
		// Creates one hat item per sprite and enlarges the one that matches the saved hat to 1.4;
		// _countHat records its index.
		foreach (var VARIABLE in OrganicHatSprites)
		{
			GameObject gameObject = Instantiate(HatScrollPrefab, HatScroll.transform);
			gameObject.GetComponent<Image>().sprite = VARIABLE;
			HatScroll.GetComponent<RectTransform>().anchoredPosition += new Vector2(115, 0);
			_organicHats[j] = gameObject;
			j++;
			if (tempHat == _currentOrganicHatSprite)
			{
				isOpen = true;
			}

			if (isOpen)
			{
				gameObject.GetComponent<Transform>().localScale = new Vector3(1.4f, 1.4f, 1);
				isOpen = false;
				_countHat = tempHat;
			}

			tempHat++;

		}
		// Moves the last two hats to the front, as with the cats, so the hat strip can rotate
		// without end.
		HatScroll.transform.GetChild(HatScroll.transform.childCount - 1).SetAsFirstSibling();
		HatScroll.transform.GetChild(HatScroll.transform.childCount - 1).SetAsFirstSibling();
		HatScroll.GetComponent<RectTransform>().anchoredPosition -= new Vector2(115 * 5, 0);
		_maxHatScrollPosX = HatScroll.GetComponent<RectTransform>().anchoredPosition.x;
		SwipeManager.OnSwipeDetected += SwipeManager_OnSwipeDetected;
		_catAnim = _hatAnim = false;
		// If cat 0 does not own hat 0, marks hat 0 as bought for all 17 organic cats, so the first
		// hat costs nothing.
		if (BaseProfile.instance.HatsBought(0, 0) == 0)
		{
			for (int i = 0; i < 17; i++)
			{
				BaseProfile.instance.HatBuy(i, 0);
			}
		}

		// Scrolls to the saved hat; the button starts as Chosen because that hat is the cat's
		// saved one.
		HatScroll.GetComponent<RectTransform>().anchoredPosition -= new Vector2(230 * _countHat, 0);
		SetButtonChoosen();
	}

	/// <summary>
	/// Undoes Initialize: clears both carousels, resets their positions and unsubscribes from
	/// swipes. Destroy is deferred to the end of the frame, so childCount stays constant while the
	/// loops run. Reads _organicCats[0], so Initialize must have run first.
	/// </summary>
	public void DeleteScrolls()
	{
		for(int i = 0; i < CatScroll.transform.childCount; i++)
			Destroy(CatScroll.transform.GetChild(i).gameObject);
		for (int i = 0; i < HatScroll.transform.childCount; i++)
			Destroy(HatScroll.transform.GetChild(i).gameObject);
		CatScroll.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		HatScroll.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		CatSprite.sprite = _organicCats[0];
		SwipeManager.OnSwipeDetected -= SwipeManager_OnSwipeDetected;
	}

	/// <summary>
	/// Routes each swipe by its direction and by the screen half where the press started: the lower
	/// half scrolls cats and the upper half scrolls hats. A right swipe steps to the previous item
	/// and a left swipe to the next, both wrapping around. After any swipe, the action button is
	/// refreshed for the current cat and hat.
	/// </summary>
	void SwipeManager_OnSwipeDetected(Swipe swipeDirection, Vector2 firstPressPos)
	{
		if (_currentOrganic)
		{
			if (swipeDirection == Swipe.Right && firstPressPos.y < Screen.height / 2 && !_catAnim && _lastTutorStep && !_buyTutor)
			{
				// Looping strip: the last item moves to the front and the strip jumps left 170 to
				// keep the picture still, then tweens right 170, so the visible order never runs
				// out.
				if (_cats >= 4)
				{
					CatScroll.transform.GetChild(CatScroll.transform.childCount - 1).SetAsFirstSibling();
					CatScroll.GetComponent<RectTransform>().anchoredPosition -= new Vector2(170, 0);
				}
				_currentOrganicCatSprite--;
				if (_cats >= 4)
				{
					if (_currentOrganicCatSprite < 0)
					{
						_currentOrganicCatSprite = _organicCats.Length - 1;
					}

					CatScroll.GetComponent<RectTransform>().DOAnchorPos(CatScroll.GetComponent<RectTransform>().anchoredPosition + new Vector2(170, 0), 0.3f);
					_catAnim = true;
					Invoke("SetActiveCatAnim", 0.3f);
				}
				else 
				{
					// Short strip without rotation: wrapping from index 0 to the last cat tweens
					// to the far end at -_maxCatScrollPosX instead of taking one step.
					if (_currentOrganicCatSprite < 0)
					{
						_currentOrganicCatSprite = _organicCats.Length - 1;
						CatScroll.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-_maxCatScrollPosX, 0), 0.3f);
						_catAnim = true;
						Invoke("SetActiveCatAnim", 0.3f);
					}
					else
					{
						CatScroll.GetComponent<RectTransform>().DOAnchorPos(CatScroll.GetComponent<RectTransform>().anchoredPosition + new Vector2(170, 0), 0.3f);
						_catAnim = true;
						Invoke("SetActiveCatAnim", 0.3f);
					}
				}
				CatSprite.sprite = _organicCats[_currentOrganicCatSprite];
				//////////////////////////TUTOR
				if (GameController.isTutor)
				{
					GameController.Tutorial.StopCycleMove();
					GameController.Tutorial.CycleMove(HatScroll
					                                  .transform.GetChild(3).position, HatScroll
					                                                                   .transform.GetChild(1)
					                                                                   .position);
					_firstTutorStep = true;
					_lastTutorStep = false;
					Amplitude.Instance.logEvent("tutorial_hat_shop_hat_select");
				}
			}
			else if (swipeDirection == Swipe.Left && firstPressPos.y < Screen.height / 2 && !_catAnim && _lastTutorStep && !_buyTutor)
			{
				// Mirror of the right swipe: the first item moves to the end and the strip jumps
				// right 170 before tweening back left.
				if (_cats >= 4)
				{
					CatScroll.transform.GetChild(0).SetAsLastSibling();
					CatScroll.GetComponent<RectTransform>().anchoredPosition += new Vector2(170, 0);
				}
				_currentOrganicCatSprite++;
				if (_cats >= 4)
				{
					if (_currentOrganicCatSprite == _organicCats.Length)
					{
						_currentOrganicCatSprite = 0;
					}
					CatScroll.GetComponent<RectTransform>().DOAnchorPos(CatScroll.GetComponent<RectTransform>().anchoredPosition - new Vector2(170, 0), 0.3f);
					_catAnim = true;
					Invoke("SetActiveCatAnim", 0.3f);
				}
				else
				{
					if (_currentOrganicCatSprite == _organicCats.Length)
					{
						_currentOrganicCatSprite = 0;
						CatScroll.GetComponent<RectTransform>().DOAnchorPos(new Vector2(_maxCatScrollPosX, 0), 0.3f);
						_catAnim = true;
						Invoke("SetActiveCatAnim", 0.3f);
					}
					else
					{
						CatScroll.GetComponent<RectTransform>().DOAnchorPos(CatScroll.GetComponent<RectTransform>().anchoredPosition - new Vector2(170, 0), 0.3f);
						_catAnim = true;
						Invoke("SetActiveCatAnim", 0.3f);
					}
				}
				if (GameController.isTutor)
				{
					GameController.Tutorial.StopCycleMove();
					GameController.Tutorial.CycleMove(HatScroll
					                                  .transform.GetChild(3).position, HatScroll
					                                                                   .transform.GetChild(1)
					                                                                   .position);
					_firstTutorStep = true;
					_lastTutorStep = false;
					Amplitude.Instance.logEvent("tutorial_hat_shop_hat_select");
				}
				CatSprite.sprite = _organicCats[_currentOrganicCatSprite];
			}
			else if (swipeDirection == Swipe.Right && firstPressPos.y > Screen.height / 2 && !_hatAnim && _firstTutorStep && _lastTutorStep && !_buyTutor)
			{
				_hatAnim = true;
				HatScroll.transform.GetChild(HatScroll.transform.childCount - 1).SetAsFirstSibling();
				HatScroll.GetComponent<RectTransform>().anchoredPosition -= new Vector2(230, 0);
				_organicHats[_currentOrganicHatSprite].GetComponent<Transform>().DOScale(new Vector3(1, 1, 1), 0.3f);
				_currentOrganicHatSprite--;
				if (_currentOrganicHatSprite < 0)
				{
					_currentOrganicHatSprite = OrganicHatSprites.Length - 1;
				}

				HatScroll.GetComponent<RectTransform>().DOAnchorPos(HatScroll.GetComponent<RectTransform>().anchoredPosition + new Vector2(230, 0), 0.3f);

				_organicHats[_currentOrganicHatSprite].GetComponent<Transform>().DOScale(_currentOrganicCatSprite != 5 ? new Vector3(1.4f, 1.4f, 1) : new Vector3(1.6f, 1.6f, 1), 0.3f);

				Invoke("SetActiveHatAnim", 0.3f);
				//////////////////////////TUTOR
				if (GameController.isTutor)
				{
					_buyTutor = false;
					_lastTutorStep = true;
					TutorStepBuy();
				}
			}
			else if (swipeDirection == Swipe.Left && firstPressPos.y > Screen.height / 2 && !_hatAnim && _firstTutorStep && !_buyTutor)
			{
				_hatAnim = true;
				HatScroll.transform.GetChild(0).SetAsLastSibling();
				HatScroll.GetComponent<RectTransform>().anchoredPosition += new Vector2(230, 0);
				_organicHats[_currentOrganicHatSprite].GetComponent<Transform>().DOScale(new Vector3(1, 1, 1), 0.3f);
				_currentOrganicHatSprite++;
				if (_currentOrganicHatSprite == OrganicHatSprites.Length)
				{
					_currentOrganicHatSprite = 0;
				}

				HatScroll.GetComponent<RectTransform>().DOAnchorPos(HatScroll.GetComponent<RectTransform>().anchoredPosition - new Vector2(230, 0), 0.3f);

				_organicHats[_currentOrganicHatSprite].GetComponent<Transform>().DOScale(_currentOrganicCatSprite != 5 ? new Vector3(1.4f, 1.4f, 1) : new Vector3(1.6f, 1.6f, 1), 0.3f);

				Invoke("SetActiveHatAnim", 0.3f);
				//////////////////////////TUTOR
				if (GameController.isTutor)
				{
					_buyTutor = false;
					_lastTutorStep = true;
					TutorStepBuy();
				}
			}

			// Owned and not selected shows Choose, owned and selected shows Chosen, and unowned
			// shows Buy with the price; any other HatsBought value leaves the buttons as they
			// were.
			if (BaseProfile.instance.HatsBought(_currentOrganicCatSprite, _currentOrganicHatSprite) == 1 &&
			    BaseProfile.instance.GetOrganicHatForCat(_currentOrganicCatSprite) != _currentOrganicHatSprite)
			{
				SetButtonChoose();
			}
			else if (BaseProfile.instance.HatsBought(_currentOrganicCatSprite, _currentOrganicHatSprite) == 1 &&
			         BaseProfile.instance.GetOrganicHatForCat(_currentOrganicCatSprite) == _currentOrganicHatSprite)
			{
				SetButtonChoosen();
			}
			else if (BaseProfile.instance.HatsBought(_currentOrganicCatSprite, _currentOrganicHatSprite) == 0)
			{
				SetButtonBuy(Price[_currentOrganicHatSprite]);
			}
		}
	}

	private void SetActiveCatAnim()
	{
		_catAnim = false;
	}
	private void SetActiveHatAnim()
	{
		_hatAnim = false;
	}
	
	/// <summary>
	/// Swaps the Organic and Robot tab sprites and flips _currentOrganic; while it is false, the
	/// swipe handler ignores every swipe.
	/// </summary>
	public void SwipeCatType()
	{
		if (_currentOrganic)
		{
			RobotButton.GetComponent<Image>().sprite = ButtonActive;;
			OrganicButton.GetComponent<Image>().sprite = ButtonDisable;
			_currentOrganic = false;
		}
		else
		{
			RobotButton.GetComponent<Image>().sprite = ButtonDisable;
			OrganicButton.GetComponent<Image>().sprite = ButtonActive; ;
			_currentOrganic = true;
		}
	}
	
	/// <summary>
	/// Shows only the Buy button and labels it in crystals when the price is under 100, otherwise
	/// in coins; for example, 5 shows the crystal label and 20000 the coin label.
	/// </summary>
	void SetButtonBuy(int price)
	{
		Choose.gameObject.SetActive(false);
		Choosen.gameObject.SetActive(false);
		Buy.gameObject.SetActive(true);
		CoinText.SetActive(price >= 100);
		CoinImage.SetActive(price >= 100);
		CrystalImage.SetActive(price < 100);
		CrystalText.SetActive(price < 100);
		if (price < 100)
		{
			CrystalText.GetComponent<Text>().text = price.ToString();
		}
		else
		{
			CoinText.GetComponent<Text>().text = price.ToString();
		}
	}
	void SetButtonChoose()
	{
		Choose.gameObject.SetActive(true);
		Choosen.gameObject.SetActive(false);
		Buy.gameObject.SetActive(false);
	}
	
	void SetButtonChoosen()
	{
		Choose.gameObject.SetActive(false);
		Choosen.gameObject.SetActive(true);
		Buy.gameObject.SetActive(false);
	}

	/// <summary>
	/// Pays for the highlighted hat for the current cat: prices over 100 take coins and the others
	/// take crystals. On success, it records ownership, selects the hat, marks the button Chosen
	/// and repaints child 3 of every live cat at this level at scale 0.6. On a shortfall it shows a
	/// popup; for crystals, the popup's action opens the crystal shop and closes this one.
	/// </summary>
	public void BuyHat()
	{
		if (Price[_currentOrganicHatSprite] > 100)
		{
			if (BaseProfile.instance.coins >= Price[_currentOrganicHatSprite])
			{
				GameController.buttonClick.Play();
				GameController.shopBuy.Play();
				BaseProfile.instance.coins -= Price[_currentOrganicHatSprite];
				GameController.SetScore();
				BaseProfile.instance.HatBuy(_currentOrganicCatSprite, _currentOrganicHatSprite);
				BaseProfile.instance.SetOrganicHatForCat(_currentOrganicCatSprite, _currentOrganicHatSprite);
				SetButtonChoosen();
				Amplitude.Instance.logEvent("spend_money", new Dictionary<string, object>()
				{
					{ "type", "hat"},
					{ "value", Price[_currentOrganicHatSprite]},
					{ "remain", BaseProfile.instance.coins}
				});
				Amplitude.Instance.logEvent("hat_shop_purchase", 
				new Dictionary<string, object> {
					{"result", "buy"},
					{"cat_type", _currentOrganicCatSprite},
					{"hat_type", _currentOrganicHatSprite},
					{"money", BaseProfile.instance.coins},
					{ "ch", BaseProfile.instance.crystalls }});
				
				foreach (var VARIABLE in GameController._cats)
				{
					if (VARIABLE.CatLevel == _currentOrganicCatSprite)
					{
						VARIABLE.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite = OrganicHatSprites[_currentOrganicHatSprite];
						VARIABLE.transform.GetChild(3).localScale = new Vector3(0.6f, 0.6f, 1);
					}
				}
			}
			else
			{
				Popup.Show(Localizator.s("not_enough_coins"));
				Amplitude.Instance.logEvent("coins_not_enough_open");
				Amplitude.Instance.logEvent("hat_shop_purchase", 
				new Dictionary<string ,object> {
					{"result", "not_enough"},
					{"cat_type", _currentOrganicCatSprite},
					{"hat_type", _currentOrganicHatSprite},
					{"money", BaseProfile.instance.coins},
					{ "ch", BaseProfile.instance.crystalls }
				});
				GameController.catPickUp.Play();
			}
		}
		else
		{
			if (BaseProfile.instance.crystalls >= Price[_currentOrganicHatSprite])
			{
				GameController.buttonClick.Play();
				GameController.shopBuy.Play();
				BaseProfile.instance.crystalls -= Price[_currentOrganicHatSprite];
				GameController.SetScore();
				BaseProfile.instance.HatBuy(_currentOrganicCatSprite, _currentOrganicHatSprite);
				BaseProfile.instance.SetOrganicHatForCat(_currentOrganicCatSprite, _currentOrganicHatSprite);
				SetButtonChoosen();
				Amplitude.Instance.logEvent("spend_crystals", new Dictionary<string, object>()
				{
					{ "type", "hat"},
					{ "value", Price[_currentOrganicHatSprite]},
					{ "remain", BaseProfile.instance.crystalls}
				});
				Amplitude.Instance.logEvent("hat_shop_purchase", 
				new Dictionary<string ,object> {
					{"result", "buy"},
					{"cat_type", _currentOrganicCatSprite},
					{"hat_type", _currentOrganicHatSprite},
					{"money", BaseProfile.instance.coins},
					{ "ch", BaseProfile.instance.crystalls }});
				foreach (var VARIABLE in GameController._cats)
				{
					if (VARIABLE.CatLevel == _currentOrganicCatSprite)
					{
						VARIABLE.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite = OrganicHatSprites[_currentOrganicHatSprite];
						VARIABLE.transform.GetChild(3).localScale = new Vector3(0.6f, 0.6f, 1);
					}
				}
			}
			else
			{
				Popup.Show(Localizator.s("not_enough_crystals_buy"), (() =>
				{
					Amplitude.Instance.logEvent("hat_shop_purchase", 
					new Dictionary<string ,object> {
						{"result", "not_enough"},
						{"cat_type", _currentOrganicCatSprite},
						{"hat_type", _currentOrganicHatSprite},
						{"money", BaseProfile.instance.coins},
						{ "ch", BaseProfile.instance.crystalls }
						});
					GameController.OpenCrystalShop();
					Popup.Hide();
					GameController.CloseHatShop();
					Amplitude.Instance.logEvent("crystals_not_enough_closed", new Dictionary<string, object>(){{"result", "yes"}});
				}), true, true);
				GameController.catPickUp.Play();
			}
		}

		// Tutorial completion runs after either outcome: it clears the tutorial flags, saves
		// HatShopTutor as 1, re-enables the main-screen buttons and restores the close button.
		if (GameController.isTutor)
		{
			_buyTutor = false;
			GameController.Tutorial.StopCycleMove();
			GameController.isTutor = false;
			GameController._notMerge = false;
			GameController.Tutorial.StopMove();
			GameController.Tutorial.StopBlink();
			GameController.Tutorial.StopCycleMove();
			GameController.Tutorial.Hide();
			BaseProfile.instance.HatShopTutor = 1;
			GameController.WikiButton.GetComponent<Button>().enabled = true;
			GameController.UpgradeShopButton.GetComponent<Button>().enabled = true;
			GameController.CatShopButton.GetComponent<Button>().enabled = true;
			GameController.CrystalShopButton.GetComponent<Button>().enabled = true;
			GameController.SettingsButton.GetComponent<Button>().enabled = true;
			GameController.MagnetoButton.GetComponent<Button>().enabled = true;
			GameController.ProgressButton.GetComponent<Button>().enabled = true;
			CloseButton.SetActive(true);
			GameController.Tutorial.gameObject.SetActive(false);
			GameController.Tutorial.Hide();
			Amplitude.Instance.logEvent("tutorial_hat_shop_hat_purchased");
			Amplitude.Instance.logEvent("tutorial_hat_shop_complete");
		}
	}

	/// <summary>
	/// Selects a hat the cat already owns: saves it for the cat, sets it on the hat child of
	/// CatPrefab as well, and repaints the live cats of this level.
	/// </summary>
	public void ChooseHat()
	{
		SetButtonChoosen();
		CatPrefab.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite = OrganicHatSprites[_currentOrganicHatSprite];
		BaseProfile.instance.SetOrganicHatForCat(_currentOrganicCatSprite, _currentOrganicHatSprite);
		foreach (var VARIABLE in GameController._cats)
		{
			if (VARIABLE.CatLevel == _currentOrganicCatSprite)
			{
				VARIABLE.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite = OrganicHatSprites[_currentOrganicHatSprite];
			}
		}
		Amplitude.Instance.logEvent("hat_shop_purchase", 
		new Dictionary<string ,object> {
			{"result", "select"},
			{"cat_type", _currentOrganicCatSprite},
			{"hat_type", _currentOrganicHatSprite},
			{"money", BaseProfile.instance.coins},
			{ "ch", BaseProfile.instance.crystalls }});
	}

	/// <summary>
	/// Shows a "wait" popup whose action hides it and turns on GameController.Blur.
	/// </summary>
	public void RoboHatChoose()
	{
		Popup.Show(Localizator.s("wait"), (() =>
		{
			Popup.Hide();
			GameController.Blur.enabled = true;
		}), false, true);
	}

	/// <summary>
	/// Coroutine that takes a price off the balance in steps: crystals one per 0.2 s, coins 1000
	/// per very short wait. For 5000 coins, i runs 1, 1001, 2001, 3001, 4001, so 5 steps take 5000.
	/// </summary>
	private IEnumerator BuyAnim(int price)
	{
		for (int i = 1; i <= price; )
		{
			if (price < 100)
			{
				BaseProfile.instance.crystalls -= 1;
				i++;
				GameController.SetScore();
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				BaseProfile.instance.coins -= 1000;
				i += 1000;
				GameController.SetScore();
				yield return new WaitForSeconds(0.0001f);
			}
		}
        
	}
}

/*
 * Base behaviour for modal popups. Init hides the popup and must run before SafeShow, which
 * activates it, counts it in a static tally shared by every popup, pauses the game and fades its
 * CanvasGroup and Spine skeletons in. The first open popup also starts a shared blur fade-in and
 * waits for it to finish through BlurChangedEvent before showing itself. Close fades the popup
 * out, and when the tally returns to zero the blur fades out, the pause may lift and the banner
 * returns. Yes and No presses run a hook, raise their event, then close.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

[RequireComponent(typeof(CanvasGroup))]
public class BasePopup : MonoBehaviour, IDisposable
{
	/// <summary>
	/// Number of popups shown or still fading out; SafeShow increments it and only a finished close
	/// fade decrements it.
	/// </summary>
	public static int GetCountPopups => countPopups;
	private static int countPopups;

	public static event Action<int> CountPopupsChangedEvent;
	/// <summary>
	/// Raised when a blur tween completes; a deferred Show subscribes to it and unsubscribes itself
	/// when it runs.
	/// </summary>
	public static event Action BlurChangedEvent;

	public event Action YesEvent;
	public event Action NoEvent;
	public event Action OpenedEvent;
	public event Action<BasePopup> ClosedEvent;
   
   [Header("Animation settings")]
    [SerializeField] protected RectTransform PopupWindowRectTransform;
    [SerializeField] protected Ease EasyShow = Ease.Linear;
    [SerializeField] protected Ease EasyClose = Ease.Linear;

    protected float AnimTimeAppear = 0.3f;
    protected float AnimTimeDisappear = 0.3f;

    private Spine.Unity.SkeletonAnimation[] skeletonAnimations;

    protected CanvasGroup Cg;
    protected RectTransform parentRectTransform;

	public void Init(RectTransform parentRectTransform)
    {
        // Caches the components that Show and Close use; SafeShow dereferences Cg, so Init must be
        // called first.
        Cg = GetComponent<CanvasGroup>();
        skeletonAnimations = GetComponentsInChildren<Spine.Unity.SkeletonAnimation>();

        Cg.alpha = 0;
		Cg.blocksRaycasts = false;
		gameObject.SetActive(false);
        this.parentRectTransform = parentRectTransform;
		Init();
	}
	
	public void SafeShow()
	{
		// A popup that is already active is not counted twice.
		if (gameObject.activeInHierarchy)
		{
			return;
		}
		// Raycasts are blocked at once, but input stays disabled until the fade-in finishes in
		// OnOpenWindowComplete.
		Cg.blocksRaycasts = true;
		Cg.interactable = false;
		gameObject.SetActive(true);
		countPopups++;
		if (CountPopupsChangedEvent != null)
		{
			CountPopupsChangedEvent(countPopups);
		}
		
		// Only the first popup drives the blur: it restarts a 0 to 1 blur over 0.3 s and queues
		// Show for when that completes.
		if (countPopups == 1)
		{
			if(blurTween != null)
				blurTween.Kill();
		
			var from = 0f;
			var to = 1f;
			float dur = 0.3f;
			blurTween = DOVirtual.Float(from, to, dur, BlurManager.SetBlur).OnComplete(onChageBlurComplite);
			BlurChangedEvent += Show;
		}else
		{
			// A later popup waits only while the first popup's blur fade-in is still running;
			// otherwise it shows at once.
			if (blurTween != null)
			{
				BlurChangedEvent += Show;
				return;
			}
			Show();
		}
	
		GameController.Instance.SetPauseGame(true);
		GameController.Instance.SetPauseMagnet(true);
	}
	
	protected virtual void Init()
	{

	}

	protected virtual void Show()
	{		
		DordevelLocator.getPlugin().HideBanner();
        // Unsubscribing here stops a deferred Show from running again on the next blur completion.
        BlurChangedEvent -= Show;

        DOVirtual.Float(0f, 1f, AnimTimeAppear,
            delegate (float value)
            {
                foreach (var skeletonAnimation in skeletonAnimations)
                {
                    skeletonAnimation.skeleton.SetColor(Color.white.SetAlpha(value));
                }
            }
        );
        // SetUpdate(true) runs the fade on unscaled time, and its completion enables input.
        Cg.DOFade(1, AnimTimeAppear).SetUpdate(true).OnComplete(OnOpenWindowComplete);
	}

	public virtual void Close()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		// While fading out, the popup still blocks raycasts but ignores input.
		Cg.blocksRaycasts = true;
		Cg.interactable = false;

        DOVirtual.Float(1f, 0f, AnimTimeDisappear,
            delegate (float value)
            {
                foreach (var skeletonAnimation in skeletonAnimations)
                {
                    skeletonAnimation.skeleton.SetColor(Color.white.SetAlpha(value));
                }
            }
        );
        Cg.DOFade(0, AnimTimeDisappear).SetUpdate(true).OnComplete(OnCloseWindowComplete);
	}

	protected virtual void OnOpenWindowComplete()
	{
		Cg.blocksRaycasts = true;
		Cg.interactable = true;
		if (OpenedEvent != null)
		{
			OpenedEvent();
		}
		// Subscribers are cleared after firing, so they run once per opening.
		OpenedEvent = null;
	}

	void OnCloseWindowComplete()
	{
		if (ClosedEvent != null)
		{
			ClosedEvent(this);
		}
		// ClosedEvent also fires once and is cleared before the popup is hidden and uncounted.
		ClosedEvent = null;
		gameObject.SetActive(false);
		countPopups--;
		  if (CountPopupsChangedEvent != null)
		{
			CountPopupsChangedEvent(countPopups);
		}
		// When the last popup closes, the game unpauses only after at least two tutorial scenarios
		// are passed, magnet logic resumes and the blur fades from 1 to 0.
		if (countPopups == 0)
		{
			if (PlayerData.PlayerProgressData.GetCountPassedTutorialScenarios() >= 2)
				GameController.Instance.SetPauseGame(false);
			GuiController.Instance.MainGameWindow.GetMagnetProgress.Init();
			GameController.Instance.UseMagnetTimerDriver();
			if(blurTween != null)
				blurTween.Kill();

			var from = 1f;
			var to = 0f;
			float dur = 0.3f;
			blurTween = DOVirtual.Float(from, to, dur, BlurManager.SetBlur).OnComplete(onChageBlurComplite);
		
			// The banner returns only if the GUI controller reports that no popup is showing.
			if(!GuiController.Instance.AnyPopupShowing())
				DordevelLocator.getPlugin().ShowBanner();
		}
	}

	public void PressYes()
	{
		// The subclass hook runs before YesEvent listeners, and the popup closes afterwards in
		// every case.
		OnPressYes();
		if (YesEvent != null)
		{
			YesEvent();
		}
		Close();
	}

	protected virtual void OnPressYes()
	{

	}

	public void PressNo()
	{
		OnPressNo();
		if (NoEvent != null)
		{
			NoEvent();
		}
		Close();
	}

	protected virtual void OnPressNo()
	{
	}

	/// <summary>
	/// Drops all instance event subscribers; static events are left as they are.
	/// </summary>
	public void Dispose()
	{
		YesEvent = null;
		NoEvent = null;
		ClosedEvent = null;
		OpenedEvent = null;
	}
/// <summary>
/// Blur tween shared by all popups; it is non-null while a blur fade runs and is reset to null when
/// one completes.
/// </summary>
public static Tweener blurTween;

	private static TweenCallback onChageBlurComplite = OnChageBlurComplite;
	private static void OnChageBlurComplite()
	{
		if(BlurChangedEvent!=null)
			BlurChangedEvent();
		blurTween = null;
	}
}

/*
 * Slides a tab along X between a shown and a hidden position with DOTween, and enables raycasts
 * only while the tab is shown. Init must run first to cache the RectTransform and CanvasGroup and
 * to snap the tab hidden. The raycast state changes at once, before the slide finishes.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class TabButtonSpript : MonoBehaviour
{
	[SerializeField]
	private float showedXPosition;

	[SerializeField]
	private float hiddenXPosition;

	[SerializeField]
	private float animationTime;

	private RectTransform rectTransform;

	private CanvasGroup canvasGroup;

	private Tween animationTween;

	public event Action TabOpenedEvent;

	public event Action TabHiddenEvent;

	public void Init()
	{
		this.rectTransform = base.GetComponent<RectTransform>();
		this.canvasGroup = base.GetComponent<CanvasGroup>();
		this.rectTransform.anchoredPosition = this.rectTransform.anchoredPosition.SetX(this.hiddenXPosition);
		this.canvasGroup.blocksRaycasts = false;
	}

	public void ShowButton()
	{
		this.canvasGroup.blocksRaycasts = true;
		this.Reset();
		this.animationTween = this.rectTransform.DOAnchorPosX(this.showedXPosition, this.animationTime, false).SetEase(Ease.Linear).OnComplete(delegate
		{
			if (this.TabOpenedEvent != null)
			{
				this.TabOpenedEvent();
			}
			// Subscribers are cleared after one completion, so they must subscribe again before
			// each show.
			this.TabOpenedEvent = null;
		});
	}

	public void HideButton()
	{
		this.canvasGroup.blocksRaycasts = false;
		this.Reset();
		this.animationTween = this.rectTransform.DOAnchorPosX(this.hiddenXPosition, this.animationTime, false).SetEase(Ease.Linear).OnComplete(delegate
		{
			if (this.TabHiddenEvent != null)
			{
				this.TabHiddenEvent();
			}
			this.TabHiddenEvent = null;
		});
	}

	private void Reset()
	{
		if (this.animationTween != null)
		{
			// Kill(false) stops the running slide without completing it, so its OnComplete and
			// event never fire.
			this.animationTween.Kill(false);
		}
	}
}

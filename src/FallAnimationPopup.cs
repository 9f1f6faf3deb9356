/*
 * Popup that slides its window in from one parent height above to y = -60 and out to one height
 * below; with a parent height of 1920 it moves 1920 to -60, then to -1920.
 */
using UnityEngine;
using DG.Tweening;

public class FallAnimationPopup : BasePopup
{
	protected override void Show()
	{
        PopupWindowRectTransform.anchoredPosition = PopupWindowRectTransform.anchoredPosition.SetY(parentRectTransform.sizeDelta.y);
        PopupWindowRectTransform.DOAnchorPosY(-60f, AnimTimeAppear).SetEase(EasyShow);
        base.Show();
    }

	public override void Close()
    {
        PopupWindowRectTransform.DOAnchorPosY(-parentRectTransform.sizeDelta.y, AnimTimeDisappear).SetEase(EasyClose);
        base.Close();
    }
}

/*
 * Popup that grows from scale zero to one on Show and shrinks back to zero on Close; each tween is
 * started before the base method runs.
 */
using UnityEngine;
using DG.Tweening;

public class ScaleGrowUpAnimationPopup : BasePopup
{
    protected override void Show()
    {
        PopupWindowRectTransform.localScale = Vector3.zero;
        PopupWindowRectTransform.DOScale(1f, AnimTimeAppear).SetEase(EasyShow);
        base.Show();
    }

    public override void Close()
    {
        PopupWindowRectTransform.DOScale(0f, AnimTimeDisappear).SetEase(EasyClose);
        base.Close();
    }
}

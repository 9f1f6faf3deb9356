/*
 * Drives two stacked fill images, a main bar and a shine overlay, either instantly or through a
 * DOTween sequence. StartFilling keeps at most one sequence in the filling field. Both the end of
 * that sequence and StopFilling finish in SetFillAmount, which snaps both images to the target and
 * hides the shine. The component also runs in edit mode, so OnValidate mirrors the inspector value
 * onto the images.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ProgressBar : MonoBehaviour
{
    [SerializeField] private Image fillImage;
    [SerializeField] private Image shineFillImage;
    
    [Header("Debug values")]
    [SerializeField, Range(0,1)] private float value;
    [SerializeField] private bool showShineFill;
    [SerializeField, Range(0, 1)] private float shineAlpha;

    private Sequence filling;

    public void SetFillAmount(float targetAmount)
    {
        shineFillImage.fillAmount = fillImage.fillAmount = value = targetAmount;
        shineFillImage.color = shineFillImage.color.SetAlpha(0f);
    }
    
    public void StartFilling(float targetAmount, float time, bool withShine, System.Action callBack = null)
    {
        // Killing without completing drops the previous sequence's OnComplete handlers, so its
        // snap and its callBack never run.
        if (filling != null)
            filling.Kill();
        filling = DOTween.Sequence().OnComplete(() =>
        {
            SetFillAmount(targetAmount);
            filling = null;
        });
        
        filling.Append(fillImage.DOFillAmount(targetAmount, time));
        filling.Join(shineFillImage.DOFillAmount(targetAmount, time).OnComplete(() =>
        {
            callBack?.Invoke();
        }));

        if (withShine == false)
            return;
        
        filling.Join(shineFillImage.DOFade(1f, time/2));
        filling.Join(shineFillImage.DOFade(0f, time/2).SetDelay(time/2));
    }
    
    public void StopFilling()
    {
        // Kill(true) completes the sequence first, so the OnComplete snap and the caller's
        // callBack still run before the field is cleared.
        if (filling != null)
            filling.Kill(true);
        filling = null;
    }

    private void OnValidate()
    {
        SetFillAmount(value);
    }
}

/*
 * Shows a region's unlock progress by filling the region and button images, filling the lock image
 * by the complement and printing a percentage. ExecuteInEditMode with OnValidate applies inspector
 * edits to the images immediately. At runtime SetProgress tweens the stored value over two seconds
 * and redraws on every update.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LockRegionProgressButton : MonoBehaviour
{
    [SerializeField, Range(0f,1f)]
    private float      progress;
    [SerializeField]
    private Image      regionImage;
    [SerializeField]
    private Image      buttonImage;
    [SerializeField]
    private Image      lockImage;
    [SerializeField]
    private Text       progressTextInfo;
    
    public float Progress
    {
        get
        {
            return this.progress;
        }
        set
        {
            this.progress = value;
        }
    }

    public void SetProgress(float progress)
    {
        this.SetAnimateProgress(this.progress, progress);
    }

    public void SetAnimateProgress(float from, float to)
    {
        var tween = DOTween.To(() => this.progress, x => this.progress = x, to, 2f);
        tween.OnUpdate(() => this.SetProgressValue(this.progress));
    }

    private void SetProgressValue(float progress)
    {
        this.progress = progress;

        // The fills take the raw value, e.g. 0.25 fills a quarter of the region and sets the lock
        // fill to 0.75. Only the percentage text is capped at 1.
        this.regionImage.fillAmount = this.buttonImage.fillAmount = progress;
        this.lockImage.fillAmount = 1f - this.regionImage.fillAmount;

        if (progress > 1f)
        {
            progress = 1f;
        }

        this.progressTextInfo.text = string.Format("{0:F}%", (progress * 100f));
    }

    public void SetLockedRegionSprite(Sprite sprite)
    {
        this.lockImage.sprite = sprite;
        this.lockImage.SetNativeSize();
    }
    public void SetRegionSprite(Sprite sprite)
    {
        this.regionImage.sprite = sprite;
        this.regionImage.SetNativeSize();
    }

    private void OnValidate()
    {
        this.SetProgressValue(this.progress);
    }
}

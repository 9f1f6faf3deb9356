/*
 * Flashes a shine image after a delay, once or on a loop. Each flash fades and grows in, turns,
 * then fades and shrinks out, with a rest after it. Init cancels any earlier shine before
 * scheduling a new one, and StopShine and destruction kill both the pending start and the running
 * sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DiamondShineScript : MonoBehaviour
{
    [SerializeField] private Image shineImage;
    [SerializeField] private float defaultDelay = 1.5f;
    [SerializeField] private float defaultInterval = 2f;
    [SerializeField] private float shineTime = 0.5f;

    private Sequence shineSequence;
    private Tween delayedStart;

    /// <summary>
    /// Starts the shine: once, or again and again when isLooped.
    /// A negative delay is a random one up to defaultDelay; a negative interval is defaultInterval.
    /// </summary>
    public void Init(bool isLooped, float delay, float interval)
    {
        // This clears a shine that is still pending or running, so repeated Init calls leave only
        // one shine going.
        StopShine();

        if (delay < 0)
        {
            delay = Random.Range(0f, defaultDelay);
        }

        if (interval < 0)
        {
            interval = defaultInterval;
        }

        shineImage.gameObject.SetActive(true);
        // Alpha and scale start at zero so that nothing is visible during the delay.
        shineImage.color = shineImage.color.SetAlpha(0f);
        shineImage.transform.localScale = Vector3.zero;

        delayedStart = DOVirtual.DelayedCall(delay, () =>
        {
            // The field is cleared before Shine runs, so a later StopShine does not kill a tween
            // that has already finished.
            delayedStart = null;
            Shine(isLooped, interval);
        });
    }

    private void Shine(bool isLooped, float interval)
    {
        var shineTransform = shineImage.transform;

        shineSequence = DOTween.Sequence();
        shineSequence.Append(shineImage.DOFade(1f, shineTime / 2));
        shineSequence.Join(shineTransform.DOScale(1f, shineTime / 2).SetEase(Ease.OutBack));
        // The rotation spans all of shineTime while the fade and scale steps take half each, so it
        // keeps turning through the fade-out. With 0.5 s, that is 0.25 s in and 0.25 s out over
        // one 180-degree turn.
        shineSequence.Join(shineTransform.DOLocalRotate(new Vector3(0f, 0f, -180f), shineTime, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        shineSequence.Append(shineImage.DOFade(0f, shineTime / 2));
        shineSequence.Join(shineTransform.DOScale(0f, shineTime / 2));
        // This is the rest after each flash, so one cycle with the defaults lasts 0.5 + 2 = 2.5 s.
        // Without looping, the image stays active at zero alpha and zero scale.
        shineSequence.AppendInterval(interval);

        if (isLooped)
        {
            shineSequence.SetLoops(-1, LoopType.Restart);
        }
    }

    public void StopShine()
    {
        if (delayedStart != null)
        {
            delayedStart.Kill();
            delayedStart = null;
        }

        if (shineSequence != null)
        {
            shineSequence.Kill();
            shineSequence = null;
        }

        shineImage.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Only the tweens are killed here; the image is not touched during destruction.
        if (delayedStart != null)
        {
            delayedStart.Kill();
        }

        if (shineSequence != null)
        {
            shineSequence.Kill();
        }

        delayedStart = null;
        shineSequence = null;
    }
}

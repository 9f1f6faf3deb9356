/*
 * Sweeps a glare image across a panel in an endless loop. StartGlaring shows the image and starts
 * the sweep, StopGlaring ends it and hides the image, and destruction kills any running sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DiamondPanelGlare : MonoBehaviour
{
    [SerializeField] private Image glareImage;
    [SerializeField] private float glareDistance = 150f;
    [SerializeField] private float glareTime = 0.6f;
    [SerializeField] private float pauseTime = 3f;

    private Sequence glaringSequence;

    public void StartGlaring()
    {
        var glareTransform = glareImage.rectTransform;
        glareImage.gameObject.SetActive(true);
        // The glare is placed at -glareDistance so that the tween to +glareDistance crosses the
        // panel.
        glareTransform.anchoredPosition = glareTransform.anchoredPosition.SetX(-glareDistance);

        glaringSequence = DOTween.Sequence();
        glaringSequence.Append(glareTransform.DOAnchorPosX(glareDistance, glareTime).SetEase(Ease.InOutQuint));
        glaringSequence.AppendInterval(pauseTime);
        // A loop count of -1 repeats forever, and Restart sends the glare back to its start each
        // cycle. With the defaults, a 0.6 s sweep from -150 to 150 is followed by 3 s of rest, so
        // one cycle lasts 3.6 s.
        glaringSequence.SetLoops(-1, LoopType.Restart);
    }

    public void StopGlaring()
    {
        if (glaringSequence != null)
        {
            glaringSequence.Kill();
            glaringSequence = null;
        }

        glareImage.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (glaringSequence != null)
        {
            glaringSequence.Kill();
        }

        glaringSequence = null;
    }
}

/*
 * Drives a capsule progress display: the fill amount and remaining whole seconds from a timer, a
 * switch between the countdown and a "full" marker, and a demonstration shine animation.
 * SetFullImage remembers the last state it applied and ignores repeat calls. TurnFullStateOff
 * hides the marker without updating that memory, so after it a SetFullImage(true) is skipped if
 * the remembered state is already true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CapsuleProgress : MonoBehaviour
{
    [SerializeField]
    private GameObject fullTextImage;

    [SerializeField]
    private Image filledCapsule;

    [SerializeField]
    private Image shineImage;

    [SerializeField]
    private Text timeTextImage;

    [SerializeField]
    private Image timeBack;

    private bool currentFullState;

    public void SetFillAmmount(TimerObject capsuleTimer)
    {
        // Total fill time is 10 seconds minus the CreatingCapsuleTime improvement level.
        int fillTimeMax = 10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime).Level;
        float currProgress = capsuleTimer.GetProgress(TimeController.Instance.GetCurrentTime());
        // Example: level 2 gives 8 s; at progress 0.5, 8 - 4 = 4, truncated and plus one gives 5.
        // The +1 keeps the display at 1 rather than 0 during the final second.
        int currWaitTime = ((int)(fillTimeMax - (fillTimeMax * currProgress))) + 1;
        timeTextImage.text = currWaitTime.ToString();

        filledCapsule.fillAmount = currProgress;
    }

    public void SetTimeVisibility(bool val)
    {
        timeBack.gameObject.SetActive(val);
        timeTextImage.gameObject.SetActive(val);
    }

    public void TurnFullStateOff()
    {
        this.fullTextImage.SetActive(false);
    }

    public void SetFullImage(bool value)
    {
        // The remembered state starts false, so a first call with false changes nothing.
        if (value != currentFullState)
        {
            timeBack.gameObject.SetActive(!value);
            timeTextImage.gameObject.SetActive(!value);
            this.fullTextImage.SetActive(value);
            currentFullState = value;
        }
    }

    /// <summary>
    /// Can be started from the component's context menu in the inspector.
    /// </summary>
    [ContextMenu("ShowAnim")]
    public void ShowAnimation()
    {
        float a = 0.7f;
        this.shineImage.color = this.shineImage.color.SetAlpha(0);
        this.shineImage.gameObject.SetActive(true);
        this.timeTextImage.gameObject.SetActive(true);
        timeTextImage.text = $"10s";
        this.timeTextImage.transform.localScale = Vector3.one * 0.1f;
        this.timeTextImage.color = this.timeTextImage.color.SetAlpha(0);

        // The shine turns endlessly at one revolution per 2.1 s (3 × 0.7) until it is killed when
        // the sequence completes.
        var shineRotation = this.shineImage.transform.DOLocalRotate(new Vector3(0, 0, -360), a * 3, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);

        // With a = 0.7 the timeline runs: shine fades in 0.7 s, pause about 0.47 s, text fades and
        // grows in 0.7 s and then reads "9s", pause 1.05 s, text fades and shrinks 0.7 s, pause
        // about 0.47 s, shine fades out 0.7 s, about 4.8 s in all.
        var sequence = DOTween.Sequence();
        sequence.Append(this.shineImage.DOFade(1, a));
        sequence.AppendInterval(a / 1.5f);
        sequence.Append(this.timeTextImage.DOFade(1, a).SetEase(Ease.InOutQuint));
        sequence.Join(this.timeTextImage.transform.DOScale(1, a).SetEase(Ease.InOutQuint).OnComplete( () => { timeTextImage.text = $"9s"; }));
        sequence.AppendInterval(a * 1.5f);
        sequence.Append(this.timeTextImage.DOFade(0, a).SetEase(Ease.InOutQuint));
        sequence.Join(this.timeTextImage.transform.DOScale(0.1f, a));
        sequence.AppendInterval(a / 1.5f);
        sequence.Append(this.shineImage.DOFade(0, a));
        sequence.OnComplete(() =>
        {
            shineRotation.Kill();
            this.shineImage.gameObject.SetActive(false);
            this.timeTextImage.gameObject.SetActive(false);
        });
    }
}

/*
 * Displays the magnet timer as a fill and a countdown. The whole group is visible only when the
 * magnet-time improvement has a nonzero level.
 */
using UnityEngine;
using UnityEngine.UI;
using GameData;

public class MagnetProgress : MonoBehaviour {

    [SerializeField]
    private Image filledMagnet;

    [SerializeField]
    private Text timeTextImage;

    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Image timeBack;

    public void Init () {
        if(PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level != 0)
        {
            canvasGroup.alpha = 1;
        }
        else
        {
            canvasGroup.alpha = 0;
        }
    }

    public void SetFillAmmount(TimerObject magnetTimer)
    {
        // The countdown is (int)(delta - delta * progress) + 1 with delta = 10 - level. Level 4 at
        // progress 0.5 gives 6 - 3 = 3, shown as 4.
        int delta = 10 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level;
        float progress = magnetTimer.GetProgress(TimeController.Instance.GetCurrentTime());
        int time = ((int)(delta - (delta) * progress) + 1);

        timeTextImage.text = time.ToString();

        filledMagnet.fillAmount = progress;
    }

    public void SetComplete()
    {
        if (timeTextImage.text != "0")
        {
            timeTextImage.text = "0";
        }
    }
}

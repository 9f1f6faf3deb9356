/*
 * Steps through comic pages on click. Awake hides every child step, Start shows the first, each
 * click swaps to the next, and the click after the last marks the comic as shown, saves and loads
 * the Loading scene. At least one step must exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ComicsController : MonoBehaviour, IPointerClickHandler
{
    private ComicsStepController[] steps;
    private int currentStep;

    private void Awake()
    {
        steps = GetComponentsInChildren<ComicsStepController>(true);

        foreach (var step in steps)
        {
            step.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        currentStep = 0;
        steps[currentStep].gameObject.SetActive(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // After finishing, currentStep equals steps.Length, so later clicks do nothing. With 3
        // steps, clicks 1 and 2 show steps 1 and 2, click 3 finishes, and click 4 is ignored.
        if (currentStep >= steps.Length)
        {
            return;
        }

        if (currentStep + 1 < steps.Length)
        {
            steps[currentStep].gameObject.SetActive(false);
            currentStep++;
            steps[currentStep].gameObject.SetActive(true);
        }
        else
        {
            currentStep++;
            FinishComics();
        }
    }

    private void FinishComics()
    {
        PlayerData.PlayerStatisticData.IsComicsShown = true;
        PlayerData.Save();

        SceneManager.LoadScene("Loading");
    }
}

/*
 * Runs the tutorial steps found under this object one at a time, in the order of their
 * TypeTutorialScenario values. Init must run before the first Update, because Update reads the
 * array that Init fills. In each frame with no active step, the first step not yet passed in the
 * save is asked to start. When a step finishes, it is marked passed, the save is written and the
 * static event is raised, so the next frame offers the following step.
 */
using System;
using System.Linq;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance;

    public static event Action TutorialScenarioFinishedEvent;

    /// <summary>
    /// Holds the scenarios of all children, inactive ones included, sorted by their type value;
    /// this order decides which step comes next.
    /// </summary>
    private ITutorialScenario[] tutorialScenarios;
    private ITutorialScenario activeTutorialScenario;

    public void Init()
    {
        Instance = this;

        tutorialScenarios = GetComponentsInChildren<ITutorialScenario>(true)
            .OrderBy(x => x.GetTypeTutorialScenario)
            .ToArray();

        foreach (var tutorialScenario in tutorialScenarios)
        {
            tutorialScenario.TutorialScenarioStartedEvent += TutorialScenarioStartedHandler;
            tutorialScenario.TutorialScenarioFinishedEvent += TutorialScenarioFinishedHandler;
        }

        // With RocketTap and DragMerge already passed, the lab button shows at once. Otherwise it
        // comes on only when DragMerge finishes.
        if (CanStartNormalGame())
        {
            GuiController.Instance.MainGameWindow.SetActiveLabButton(true);
        }
    }

    public TypeTutorialScenario GetActiveTypeTutorialScenario =>
        activeTutorialScenario != null ? activeTutorialScenario.GetTypeTutorialScenario : TypeTutorialScenario.None;

    public bool IsTutorialActive()
    {
        return activeTutorialScenario != null;
    }

    public bool IsTutorialPass()
    {
        // All over an empty array gives true, so with no scenario children the tutorial counts as
        // passed.
        return tutorialScenarios.All(x => PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(x.GetTypeTutorialScenario));
    }

    public bool CanStartNormalGame()
    {
        return PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.RocketTap)
               && PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.DragMerge);
    }

    private void Update()
    {
        if (activeTutorialScenario != null)
        {
            return;
        }

        // Only the first unpassed step is tried. If its CanStart is false, every later step waits,
        // even one that could start.
        var nextTutorialScenario = tutorialScenarios.FirstOrDefault(x =>
            !PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(x.GetTypeTutorialScenario));

        if (nextTutorialScenario != null && nextTutorialScenario.TryToActivateTutorialScenario())
        {
            activeTutorialScenario = nextTutorialScenario;
        }
    }

    private void TutorialScenarioStartedHandler(TypeTutorialScenario typeTutorialScenario)
    {
        // The type always comes from one of the subscribed scenarios, so First finds it. This runs
        // inside TryToActivateTutorialScenario, before the assignment in Update does the same.
        activeTutorialScenario = tutorialScenarios.First(x => x.GetTypeTutorialScenario == typeTutorialScenario);
    }

    private void TutorialScenarioFinishedHandler(TypeTutorialScenario typeTutorialScenario)
    {
        activeTutorialScenario = null;

        // The step is marked passed and saved before the event is raised, so listeners already see
        // it as passed.
        PlayerData.PlayerProgressData.SetTypeTutorialScenarioAsPass(typeTutorialScenario);

        PlayerData.Save();

        if (typeTutorialScenario == TypeTutorialScenario.DragMerge)
        {
            GuiController.Instance.MainGameWindow.SetActiveLabButton(true);
        }

        if (TutorialScenarioFinishedEvent != null)
        {
            TutorialScenarioFinishedEvent();
        }
    }
}

// What a player does, through the game's own handlers: taps, drags and button presses, and the
// frames of play between them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public static class Player
{
    public static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Starts the game as the host does and plays until the given scene is up.</summary>
    public static void StartUntil(string scene)
    {
        Engine.Start("Init");
        NoErrors();
        WaitFor(() => Scene == scene, 30f, "scene " + scene);
    }

    /// <summary>A new player who has passed the given tutorial scenarios taps through the comics
    /// and plays until the Game scene is up.</summary>
    public static void StartPlaying(params TypeTutorialScenario[] passed)
    {
        StartUntil("Comics");
        foreach (TypeTutorialScenario scenario in passed) PlayerData.PlayerProgressData.SetTypeTutorialScenarioAsPass(scenario);
        var comics = Find<ComicsController>();
        while (Scene == "Comics") Tap(comics);
        WaitFor(() => Scene == "Game", 10f, "the Game scene");
        Engine.Step();
    }

    /// <summary>Every tutorial scenario: a player past the tutorial, where none steps in.</summary>
    public static TypeTutorialScenario[] WholeTutorial => Enum.GetValues<TypeTutorialScenario>().Where(s => s != TypeTutorialScenario.None).ToArray();

    /// <summary>The capsules that have landed and can be opened.</summary>
    public static Capsule[] Landed() => FindAll<Capsule>().Where(c => c.GetComponent<BoxCollider2D>().enabled).ToArray();

    /// <summary>Waits for a capsule to land and opens it.</summary>
    public static void OpenCapsule()
    {
        WaitFor(() => Landed().Length > 0, 12f, "a capsule to land");
        Tap(Landed()[0]);
    }

    /// <summary>Waits until the popup of the class is shown and can be pressed.</summary>
    public static T Shown<T>() where T : BasePopup
    {
        WaitFor(() => GuiController.Instance?.GetActivePopup<T>() is T p && p.GetComponent<CanvasGroup>().interactable, 3f, typeof(T).Name);
        return GuiController.Instance.GetActivePopup<T>();
    }

    /// <summary>Waits until the popup made from the named prefab is shown and can be pressed.</summary>
    public static BasePopup Shown(string prefab)
    {
        WaitFor(() => FindAll<BasePopup>().Any(p => p.name.StartsWith(prefab) && p.GetComponent<CanvasGroup>().interactable), 3f, prefab);
        return FindAll<BasePopup>().First(p => p.name.StartsWith(prefab));
    }

    /// <summary>Whether the main canvas is blocked: only the field's things take touches.</summary>
    public static bool MainCanvasBlocked => ((GameObject)GuiController.Instance.Get("blockPanelOfMainCanvas")).activeSelf;

    /// <summary>Presses the named button on screen inside the thing.</summary>
    public static void Press(Component root, string button) =>
        Tap(root.GetComponentsInChildren<UnityEngine.UI.Button>(true).Where(b => b.name == button).OrderBy(b => !b.gameObject.activeInHierarchy).First());

    /// <summary>Drags the thing to the world position, as a finger on the screen.</summary>
    public static void Drag(Component thing, Vector3 to)
    {
        GameObject go = thing.gameObject;
        Vector3 from = Camera.main.WorldToScreenPoint(thing.transform.position);
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = from }, ExecuteEvents.beginDragHandler);
        Engine.Step();
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = Camera.main.WorldToScreenPoint(to) }, ExecuteEvents.dragHandler);
        Engine.Step();
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = Camera.main.WorldToScreenPoint(to) }, ExecuteEvents.endDragHandler);
        Engine.Step();
    }

    /// <summary>Opens the laboratory panel by its tab, unless it is open, then presses the named button in it.</summary>
    public static void OpenLab(string button = null)
    {
        if (!Find<LaboratoryPanel>().GetComponent<CanvasGroup>().blocksRaycasts)
            Tap(FindAll<UnityEngine.UI.Button>().First(b => b.name == "LabButton"));
        if (button != null) Press(Find<LaboratoryPanel>(), button);
    }

    public static T[] FindAll<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>Plays until the condition holds; fails the test if it doesn't within the seconds.</summary>
    public static void WaitFor(Func<bool> condition, float seconds, string what)
    {
        NoErrors();
        Assert.True(Engine.RunUntil(condition, seconds), "waited in vain for " + what);
        NoErrors();
    }

    public static void Tap(Component target)
    {
        Assert.True(target.gameObject.activeInHierarchy, target.name + " is not on screen");
        for (Transform t = target.transform; t != null; t = t.parent)
            Assert.True(t.GetComponent<CanvasGroup>() == null || t.GetComponent<CanvasGroup>().blocksRaycasts, target.name + " can't be touched");
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Engine.Step();
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static void NoErrors() => Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors.Select(e => e.ToString())));
}

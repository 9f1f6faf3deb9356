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
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Engine.Step();
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static void NoErrors() => Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors.Select(e => e.ToString())));
}

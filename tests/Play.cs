using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the example's game as a player would: the menu, the gamepads, frames.
/// </summary>
static class Play
{
    /// <summary>
    /// Clicks a menu button, moves the sticks of the given gamepads until they join, and runs
    /// frames until the first level is on and the worms' first dash is over.
    /// </summary>
    public static void Level(string button, params int[] pads)
    {
        Game.Start(1);
        Game.Click(button);
        foreach (int pad in pads)
        {
            Host.SetAxis("HorizontalJ" + pad, 1);
        }
        Game.Wait(0.1f);
        foreach (int pad in pads)
        {
            Host.SetAxis("HorizontalJ" + pad, 0);
        }
        Game.Wait(0.1f);
    }

    /// <summary>
    /// Runs frames until the condition holds, for at most that long; says whether it holds.
    /// </summary>
    public static bool Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++)
        {
            Host.Frame(1 / 60f);
        }
        return condition();
    }

    public static void Tap(string button)
    {
        Host.Press(button);
        Host.Frame(1 / 60f);
        Host.Release(button);
    }

    /// <summary>
    /// What Debug.Log writes from now on.
    /// </summary>
    public static StringWriter Log()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    public static T[] Active<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

    public static object Get(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    public static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
}

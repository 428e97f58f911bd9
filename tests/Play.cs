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
    /// frames until the first level is on.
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
    }

    public static void Tap(string button)
    {
        Host.Press(button);
        Host.Frame(1 / 60f);
        Host.Release(button);
    }

    public static object Get(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    public static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
}

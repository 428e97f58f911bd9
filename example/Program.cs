// The start: builds the game, loads "Menu" and runs the commands read from standard input, a line
// each; Debug.Log lines appear as they are written.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

Game.Start(Environment.TickCount);
string line;
while ((line = Console.ReadLine()) != null)
{
    // Repeated spaces give no empty words, so the word count below matches what was typed.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // The words between the first and the last: "axis Fire 1 0.5" gives "Fire 1", so axis names
    // may hold spaces.
    string name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
    // The first word and the word count, e.g. "wait 2" gives "wait/2"; an empty line gives "/0".
    string command = words.FirstOrDefault() + "/" + words.Length;
    bool number = float.TryParse(words.LastOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
    if (command == "press/2")
    {
        Host.Press(words[1]);
    }
    else if (command == "release/2")
    {
        Host.Release(words[1]);
    }
    else if (words.FirstOrDefault() == "axis" && words.Length > 2 && number)
    {
        Host.SetAxis(name, value);
    }
    else if (command == "click/2" && Game.Click(words[1]))
    {
    }
    else if (command == "wait/2" && number)
    {
        Game.Wait(value);
    }
    else if (command == "show/1")
    {
        Game.Show();
    }
    else
    {
        // Also reached when Game.Click returns false for the button named.
        Console.WriteLine($"unknown command: '{line}'; the commands are: press NAME, release NAME, axis NAME VALUE, "
            + "click OnePlayer|TwoPlayer|OnePlayerAndOgre|TwoPlayerAndOgre, wait SECONDS, show");
    }
}

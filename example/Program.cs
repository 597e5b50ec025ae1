// The start program: plays the part of the Unity player. It loads scene 0 of the build list, then
// reads commands until "quit", the end of input or Application.Quit(), printing the screen after each.
using System;
using System.Globalization;
using UnityEngine;

Player.Boot(Scenes.BuildList);
Player.Run(1.2f);
Console.Write(Player.Screen());
string line;
while (!Player.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float[] numbers = Array.ConvertAll(words, w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN);
    if (words.Length == 3 && words[0] == "click" && !float.IsNaN(numbers[1]) && !float.IsNaN(numbers[2]))
        Player.Click(new Vector2(numbers[1], numbers[2]));
    else if (words.Length == 2 && words[0] == "click" && Player.Find(words[1]) is GameObject ui)
        Player.Click(ui);
    else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
        Player.Key(key);
    else if (words.Length == 2 && words[0] == "wait" && numbers[1] >= 0)
    {
        Player.Run(numbers[1]);
        Console.Write(Player.Screen());
        continue;
    }
    else
    {
        Console.WriteLine("commands: click X Y | click NAME | key Escape | wait SECONDS | quit");
        continue;
    }
    // Lets the slide, blend or animation that the input started play out.
    Player.Run(1f);
    Console.Write(Player.Screen());
}

using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs its first frame, then reads one command a line from standard
/// input (click NAME, drag DX, touch DX, wait SECONDS, look NAME). At the end of input the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.Run(Scene.Build());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    Engine.Click(argument);
                    break;
                case "drag":
                    Engine.Drag(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "touch":
                    Application.platform = RuntimePlatform.Android;
                    Engine.Drag(float.Parse(argument, CultureInfo.InvariantCulture), true);
                    break;
                case "wait":
                    Engine.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "look":
                    Console.Write(Engine.Look(argument));
                    break;
                case "":
                    break;
                default:
                    Console.Error.WriteLine("unknown command: " + line);
                    break;
            }
        }
        Engine.Quit();
    }
}

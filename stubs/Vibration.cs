// Stand-in for the phone's vibrator plug-in: nothing vibrates; each request's duration is recorded and printed.
using System;
using System.Collections.Generic;

public static class Vibration
{
    public static readonly List<long> durations = new List<long>();

    public static void Vibrate(long milliseconds)
    {
        durations.Add(milliseconds);
        Console.WriteLine("Vibrate: " + milliseconds + " ms");
    }
}

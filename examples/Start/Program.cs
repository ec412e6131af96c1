// The host's part of the start, as the scene does it: one object holding Startup and the
// components it wakes, its references set, then the frame loop until the title screen.
// Usage: dotnet run --project examples/Start -- <folder for settings and save files> [frame limit]
using System;
using UnityEngine;
using Tallowmere2;

Application.persistentDataPath = args.Length > 0 ? args[0] : System.IO.Path.Combine(System.IO.Path.GetTempPath(), "start-example");
int frameLimit = args.Length > 1 ? int.Parse(args[1]) : 600;
Console.WriteLine("Settings and save files under " + Application.persistentDataPath);

var startupObject = new GameObject("Startup");
startupObject.SetActive(false);
var startup = startupObject.AddComponent<Startup>();
startup.app = startupObject.AddComponent<App>();
startup.device = startupObject.AddComponent<Device>();
startup.database = startupObject.AddComponent<Database>();
startup.network = startupObject.AddComponent<Network>();
startup.game = startupObject.AddComponent<Game>();

// Unity logs an exception thrown by a component and goes on; the example stops at the first.
string exception = null;
Application.logMessageReceived += (condition, stackTrace, type) =>
{
    if (type == LogType.Exception) { exception ??= condition; }
};

string phase = null;
startupObject.SetActive(true);
for (int frame = 1; frame <= frameLimit && startup.enabled && exception == null; frame++)
{
    PlayerLoop.RunFrame();
    if (startup.Phase_ToString != phase)
    {
        phase = startup.Phase_ToString;
        Console.WriteLine("frame " + frame + ": " + phase);
    }
}
if (exception != null)
{
    Console.WriteLine("Stopped in phase " + startup.Phase_ToString + ": an object that only the scene holds is missing, where the exception above says.");
    return 1;
}
Console.WriteLine(startup.enabled ? "Frame limit reached in phase " + phase : "Startup is done: the title screen is up.");
return 0;

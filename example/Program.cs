using System;

// Starts the game at its Menu and plays it from commands on standard input, a line each.
// The first argument, "ios" or "osx", sets the platform; the save folder is save/ here.
UnityEngine.Host.onLog += Console.WriteLine;
Player.Start("save", args.Length > 0 ? args[0] : "android");
Console.WriteLine("commands: " + Player.Commands);
string line;
while ((line = Console.ReadLine()) != null && Player.Command(line)) { }

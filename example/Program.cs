// The start: runs the game on typed commands, one a line (see README.md).
using System;
using UnityEngine;

Host.Launch("playerprefs.txt");
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim() == "") continue;
    try
    {
        Host.Run(line.Trim());
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}

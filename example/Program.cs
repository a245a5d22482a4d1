using System;
using UnityEngine;

// Plays the Unity player's part: one command a line on standard input, each echoed before it runs.
Host.Start();
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Host.Execute(line);
}

using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the Unity player's part: one command a line on standard input, each echoed before it runs.
SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene " + scene.buildIndex + " " + scene.name);
Host.Start();
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Host.Execute(line);
}

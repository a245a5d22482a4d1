using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start command does and drives it with the same command lines.</summary>
static class Game
{
    /// <summary>Loads the scene; setUp changes its inspector values before the first frame.</summary>
    public static void Start(int scene, Action setUp = null)
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Host.Start();
        if (scene != 0) Engine.Load(scene);
        setUp?.Invoke();
        Engine.Step();
    }

    public static void Run(params string[] lines)
    {
        foreach (var line in lines) Host.Execute(line);
    }

    /// <summary>Steps frames until done holds, failing after the given game time.</summary>
    public static void Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / Engine.frameTime && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    public static T Find<T>() where T : Component =>
        Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    public static GameObject Object(string name) => Engine.FindAny(name);
    public static LevelMaster Master => Find<LevelMaster>();
    public static string Text(string name) => Object(name).GetComponent<Text>().text;
    public static bool Open(string panel) => Object(panel).activeInHierarchy;
    public static int Count(string name) => Engine.Objects.Count(g => g.name == name);

    /// <summary>Sets the first wave's enemies per spawner, all without delay.</summary>
    public static void FirstWave(params int[] enemies)
    {
        var wave = Object("LevelMaster").GetComponentsInChildren<Wave>()[0];
        wave.enemiesPerWave = enemies;
        wave.startDelay = new int[enemies.Length];
    }

    public static GameObject Spawn(string prefab, float z) =>
        UnityEngine.Object.Instantiate(Object(prefab), new Vector3(0, 1, z), Quaternion.Euler(0, 180, 0));
}

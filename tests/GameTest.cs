/*
 * Sets up each scenario test: the constructor rebuilds the engine in the menu with the console
 * captured and chance seeded, and helpers load scenes, step frames, run commands and read the
 * output. Shared static state is why the assembly runs tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Mobs.EnemyBase;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh in its menu, with the console captured and chance seeded.
/// </summary>
public abstract class GameTest
{
    private readonly StringWriter _output = new();

    protected GameTest()
    {
        Console.SetOut(_output);
        Engine.Reset();
        Scenes.Register();
        UnityEngine.Random.InitState(7);
        Load("Menu");
    }

    protected string Output => _output.ToString();

    protected static BaseEnemy[] Enemies => Object.FindObjectsOfType<BaseEnemy>();

    protected static int Projectiles => Object.FindObjectsOfType<Transform>().Count(t => t.name == "Projectile(Clone)");

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame is needed because LoadScene only queues the scene.
        Frame();
    }

    protected static void Frame() => Engine.Frame(Commands.FrameTime);

    protected static void Run(params string[] lines) => Array.ForEach(lines, Commands.Run);

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// Counts the lines AudioSource.Play wrote for an object named source.
    /// </summary>
    protected int Sounds(string source) => Output.Split('\n').Count(line => line.StartsWith($"[sound] {source}:"));
}

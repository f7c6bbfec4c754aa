// The start: does the engine's part. Loads the menu, then reads one command a line until the input ends,
// showing the sounds, logs and the game's own events as they come and a status line after each command.
using System;
using Game;
using Systems;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

Scenes.Register();
SceneManager.sceneLoaded += (scene, _) =>
{
    if (scene.name != "Game") return;

    var waves = Object.FindObjectOfType<WaveModeManager>();
    var dice = Object.FindObjectOfType<DiceManager>();
    waves.WaveStartingIn += (_, seconds) => Console.WriteLine($"[event] wave {waves.currentWave + 1} starting in {seconds}");
    waves.WaveStarted += (_, _) => Console.WriteLine($"[event] wave {waves.currentWave + 1} started");
    dice.DiceRollEnd += (_, _) => Console.WriteLine($"[event] dice roll ended on {dice.currentNum}");
    waves.GameFinish += (_, _) => Console.WriteLine("[event] game finished");
    Object.FindObjectOfType<PlayerMovement>().GetComponent<Damagable>().OnDeath += (_, _) => Console.WriteLine("[event] the player died");
};
SceneManager.LoadScene("Menu");
Engine.Frame(Commands.FrameTime);
for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
    Commands.Run(line.Trim());
    Console.WriteLine(Commands.Status());
}

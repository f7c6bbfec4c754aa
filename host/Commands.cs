// The player's commands, one a line, and the status line shown after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Audio;
using EasyTransition;
using Game;
using Graphics.SpriteSheets;
using Mobs;
using Mobs.EnemyBase;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Commands
{
    public const float FrameTime = 1 / 60f;

    private static readonly Dictionary<string, KeyCode> Keys = new()
    {
        ["w"] = KeyCode.W, ["a"] = KeyCode.A, ["s"] = KeyCode.S, ["d"] = KeyCode.D, ["space"] = KeyCode.Space
    };

    /// <summary>
    /// Carries out one command and runs the frames it takes: one, or those of `wait S`.
    /// </summary>
    public static void Run(string line)
    {
        var laser = Object.FindObjectOfType<DamageCubesToggle>();
        switch (line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            case ["play"]:
                Click("Play", "Game");
                break;
            case ["menu"]:
                Click("Menu", "Menu");
                break;
            case [var name] when Keys.TryGetValue(name, out var key):
                Engine.PressKey(key);
                Engine.Frame(FrameTime);
                PlayAttackClips();
                return;
            case ["mouse", var x, var y] when Number(x) is { } screenX && Number(y) is { } screenY:
                Input.mousePosition = new Vector3(screenX, screenY);
                break;
            case ["laser", "on"] when laser != null:
                laser.EnableDamageCube();
                break;
            case ["laser", "off"] when laser != null:
                laser.DisableDamageCube();
                break;
            case ["wait", var time] when Number(time) is { } seconds:
                for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
                {
                    Engine.Frame(FrameTime);
                }
                return;
            default:
                Console.WriteLine($"unknown command: {line}");
                return;
        }
        Engine.Frame(FrameTime);
    }

    private static float? Number(string text) =>
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : null;

    /// <summary>
    /// A button's click, as its OnClick hands the scene name to DemoLoadScene.
    /// </summary>
    private static void Click(string button, string sceneName)
    {
        var loader = Object.FindObjectsOfType<DemoLoadScene>().FirstOrDefault(b => b.name == button);
        if (loader == null)
        {
            Console.WriteLine($"no {button} button here");
            return;
        }
        loader.LoadScene(sceneName);
    }

    /// <summary>
    /// The Attack clip's part: a shown attack point given the Attack trigger has its collider on for one frame.
    /// </summary>
    private static void PlayAttackClips()
    {
        if (Scenes.Current != "Game") return;
        var playing = Scenes.AttackPoints.Where(p => p.activeInHierarchy && p.GetComponent<Animator>().GetBool("Attack")).Select(p => p.GetComponent<Collider2D>()).ToList();
        Scenes.AttackPoints.ForEach(p => p.GetComponent<Animator>().SetBool("Attack", false));
        if (playing.Count == 0) return;
        playing.ForEach(c => c.enabled = true);
        Engine.Frame(FrameTime);
        playing.ForEach(c => c.enabled = false);
    }

    public static string Status()
    {
        var music = Object.FindObjectOfType<MusicManager>()?.GetComponent<AudioSource>();
        var status = $"scene {Scenes.Current}";
        if (music != null)
        {
            status += $" | music {music.clip?.name ?? "-"} vol {music.volume:0.00} muffle {(music.GetComponent<AudioLowPassFilter>().enabled ? "on" : "off")}";
        }
        var player = Object.FindObjectOfType<PlayerMovement>();
        if (player == null) return status;

        var facing = Object.FindObjectOfType<PlayerAvatar>().transform.localScale.x < 0 ? "left" : "right";
        var enemies = Object.FindObjectsOfType<BaseEnemy>().Select(e => $"{e.name} {e.transform.position} {e.GetComponent<SpriteRenderer>().sprite?.name ?? "-"}");
        var background = Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.transform.parent?.GetComponent<BackgroundDiceManager>() != null);
        var points = Scenes.AttackPoints.Where(p => p.activeInHierarchy).Select(p => p.transform.position.ToString());
        return status + $" | wave {Object.FindObjectOfType<WaveModeManager>().currentWave + 1}"
            + $" | dice {Object.FindObjectOfType<DiceManager>().currentNum} bg {string.Join(" ", background.Select(r => r.sprite?.name ?? "-"))}"
            + $" | score {Object.FindObjectOfType<GameManager>().score} | player {player.transform.position} facing {facing}"
            + $" | enemies [{string.Join(", ", enemies)}] | projectiles {Object.FindObjectsOfType<Transform>().Count(t => t.name == "Projectile(Clone)")}"
            + $" | attack points [{string.Join(" ", points)}] | camera target {Object.FindObjectsOfType<Transform>().First(t => t.name == "Camera Target").position}";
    }
}

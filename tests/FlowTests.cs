/*
 * Drives the whole program through its scenes with text commands and checks the flow between them:
 * the menu's delayed load of the game, the music object carried across loads, the wave countdowns
 * up to the game's end, the dice roll and its failure paths, and one walking enemy's turns. Each
 * test begins in the menu set up by GameTest's constructor, so scene changes go through Load or
 * the play and menu commands. Time passes only through wait commands and Frame, and SetField
 * forces private fields to reach cases the scenes don't set up.
 */
using System.Collections.Generic;
using System.Linq;
using Audio;
using EasyTransition;
using Game;
using Graphics.SpriteSheets;
using Systems;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests : GameTest
{
    [Fact]
    public void PlayLoadsTheGameAfterItsDelayAndOneMusicObjectIsKept()
    {
        var music = Find<MusicManager>();
        Run("play", "wait 0.4");
        Assert.Null(Find<WaveModeManager>());
        Run("wait 0.2");
        Assert.NotNull(Find<WaveModeManager>());
        Assert.Same(music, Find<MusicManager>());

        // After returning to the menu, the only active MusicManager must still be the first one,
        // so any copy the menu scene makes has to be gone.
        Run("menu", "wait 0.6");
        Assert.NotNull(Find<DemoLoadScene>());
        Assert.Equal(new[] { music }, Object.FindObjectsOfType<MusicManager>());
    }

    [Fact]
    public void MusicFadesInPlaysTheWaveTracksInTurnAndMufflesOnThePlayersDeathUntilTheNextLoad()
    {
        var music = Find<MusicManager>();
        var source = music.GetComponent<AudioSource>();
        var muffle = music.GetComponent<AudioLowPassFilter>();
        // At 2 s the menu theme is still fading in below 0.8; by 3.1 s the volume is exactly 0.8,
        // so the fade ends between those times and stops at that level.
        Run("wait 2");
        Assert.Equal("menu-theme", source.clip.name);
        Assert.InRange(source.volume, 0.01f, 0.79f);
        Run("wait 1.1");
        Assert.Equal(0.8f, source.volume);

        Load("Game");
        var tracks = new List<string>();
        // Each pass expects the current clip to hold for 1.4 s after a change is asked for and the
        // new clip to sound by 1.6 s; the first pass relies on loading the game to ask for it, the
        // later ones call PlayNextWaveModeTrack.
        for (int i = 0; i < 4; i++)
        {
            var playing = source.clip.name;
            if (i > 0) music.PlayNextWaveModeTrack();
            Run("wait 1.4");
            Assert.Equal(playing, source.clip.name);
            Run("wait 0.2");
            tracks.Add(source.clip.name);
        }
        // Three wave tracks in turn, then back to the first.
        Assert.Equal(new[] { "wave-track1", "wave-track2", "wave-track3", "wave-track1" }, tracks);

        // The low-pass filter muffles the music only from the player's death until the game is
        // loaded again.
        Assert.False(muffle.enabled);
        Find<PlayerMovement>().GetComponent<Damagable>().Kill();
        Assert.True(muffle.enabled);
        Load("Game");
        Assert.False(muffle.enabled);
    }

    [Fact]
    public void WavesCountDownSpawnAwayFromThePlayerAndFinishTheGame()
    {
        Load("Game");
        var waves = Find<WaveModeManager>();
        var counts = new List<int>();
        int rollSteps = 0, finishes = 0;
        waves.WaveStartingIn += (_, n) => counts.Add(n);
        waves.GameFinish += (_, _) => finishes++;
        Find<DiceManager>().DiceRollEvent += (_, _) => rollSteps++;
        // Placing the player at (3, 3) gives the spawn check below a known tile to measure from.
        Find<PlayerMovement>().transform.position = new Vector3(3, 3);

        // By 3.6 s the first countdown has gone 2, 1, 0 with one sound per count, the dice have
        // stepped twice, and two enemies stand at least three units from the player.
        Run("wait 3.6");
        Assert.Equal(new[] { 2, 1, 0 }, counts);
        Assert.Equal(3, Sounds("WaveModeManager"));
        Assert.Equal(2, rollSteps);
        Assert.Equal(2, Enemies.Length);
        Assert.All(Enemies, e => Assert.True(Vector2.Distance(e.transform.position, new Vector2(3, 3)) >= 3));

        // Clears every enemy each half second so the waves advance; 200 passes cap the run at 100
        // s of game time if the game never finishes.
        for (int i = 0; i < 200 && finishes == 0; i++)
        {
            foreach (var enemy in Enemies)
            {
                enemy.GetComponent<Damagable>().Kill();
            }
            Run("wait 0.5");
        }
        // The countdown after the first one starts from 3.
        Assert.Equal(new[] { 3, 2, 1, 0 }, counts.Skip(3).Take(4));
        // Half a second more must not raise GameFinish again; the game ends on wave 3 with time
        // stopped.
        Run("wait 0.5");
        Assert.Equal(1, finishes);
        Assert.Equal(3, waves.currentWave);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ARollStepsToNewFacesWithSoundsThenEndsOnceAndHidesTheRollingImage()
    {
        Load("Game");
        Run("wait 0.5");
        var dice = Find<DiceManager>();
        var faces = new List<int>();
        int ends = 0;
        dice.DiceRollEvent += (_, _) => faces.Add(dice.currentNum);
        dice.DiceRollEnd += (_, _) => ends++;

        // Ten steps come within 4.9 s and the end only after, while the rolling image stays shown
        // until then; no two steps in a row may show the same face.
        dice.StartDiceRoll();
        var rolling = Object.FindObjectsOfType<Image>().Single(i => i.name == "Rolling Image").gameObject;
        Run("wait 4.9");
        Assert.Equal(10, faces.Count);
        Assert.Equal(0, ends);
        Assert.True(rolling.activeSelf);
        Run("wait 0.2");
        Assert.Equal(1, ends);
        Assert.False(rolling.activeSelf);
        Assert.Equal(10, Sounds("DiceManager"));
        Assert.All(faces.Zip(faces.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    [Fact]
    public void ARollWithoutFacesStopsAndOneWithoutBackgroundDiceStillRolls()
    {
        Load("Game");
        Run("wait 0.5");
        var steps = 0;
        Find<DiceManager>().DiceRollEvent += (_, _) => steps++;
        // An empty face list logs its message and stops before any step is raised.
        Find<DiceManager>().SetField("diceSprites", new Sprite[0]).StartDiceRoll();
        Assert.Contains("Sprites list is empty!", Output);
        Assert.Equal(0, steps);

        Load("Game");
        Run("wait 0.5");
        Object.Destroy(Find<BackgroundDiceManager>().gameObject);
        // The frame lets the queued Destroy take effect, so the roll finds no background dice
        // manager, logs the error and still raises its first step.
        Frame();
        Find<DiceManager>().DiceRollEvent += (_, _) => steps++;
        Find<DiceManager>().StartDiceRoll();
        Assert.Contains("Error: BG Dice Manager is null", Output);
        Assert.Equal(1, steps);
    }

    [Fact]
    public void AWalkerMovesThreeTurnsShootsOnTheFourthWaitsAtAWallAndDiesOnThePlayer()
    {
        Load("Game");
        // At 3.1 s the first wave holds exactly one enemy.
        Run("wait 3.1");
        var walker = Enemies.Single();
        var icon = walker.GetComponent<SpriteRenderer>();
        var player = Find<PlayerMovement>().transform;
        var tiles = new List<Vector3> { walker.transform.position };
        // Three turns must take it to three new tiles with the shoot icon showing and nothing
        // fired yet.
        for (int i = 0; i < 3; i++)
        {
            walker.NextMove();
            tiles.Add(walker.transform.position);
        }
        Assert.Equal(4, tiles.Distinct().Count());
        Assert.Equal("shoot", icon.sprite.name);
        Assert.Equal(0, Projectiles);

        // The aim is taken before the fourth turn; that turn fires three projectiles with three
        // sounds without moving, the first pointing along the aim to four places.
        var aim = ((Vector2)(player.position - walker.transform.position)).normalized;
        walker.NextMove();
        Assert.Equal(tiles[3], walker.transform.position);
        Assert.Equal(3, Projectiles);
        Assert.Equal(3, Sounds("Walker(Clone)"));
        var first = Object.FindObjectsOfType<Transform>().First(t => t.name == "Projectile(Clone)");
        Assert.Equal(aim.x, first.up.x, 4);
        Assert.Equal(aim.y, first.up.y, 4);

        // A wall on the tile just above the walker must keep it at (0, -3).
        var wall = Object.FindObjectsOfType<Collider2D>().First(c => c.gameObject.layer == Scenes.WallLayer);
        walker.transform.position = new Vector3(0, -3);
        wall.transform.position = new Vector3(0, -2);
        walker.NextMove();
        Assert.Equal(new Vector3(0, -3), walker.transform.position);

        // Not aiming at the player and with both shooting patterns on, the next two turns add
        // eight projectiles to the three still present.
        walker.SetField("toPlayer", false).SetField("diagonalShooting", true).SetField("horizontalVerticalShooting", true);
        walker.NextMove();
        walker.NextMove();
        Assert.Equal(3 + 8, Projectiles);

        // With one health left, moving the walker onto the player and running one frame must kill
        // the player once and remove the walker.
        Find<PlayerMovement>().GetComponent<Damagable>().SetField("health", 1);
        var playerDeaths = 0;
        player.GetComponent<Damagable>().OnDeath += (_, _) => playerDeaths++;
        walker.transform.position = player.position;
        Frame();
        Assert.Equal(1, playerDeaths);
        Assert.False(walker);
    }
}

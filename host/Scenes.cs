// The game's two scenes, built in code the way the Unity editor's scene files lay them out. Art and sound
// are blank placeholders: named Sprite and AudioClip objects.
using System.Collections.Generic;
using System.Linq;
using Audio;
using EasyTransition;
using Game;
using Graphics.SpriteSheets;
using Interactables;
using Mobs;
using Mobs.EnemyBase;
using Player;
using Systems;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const int WallLayer = 6;

    /// <summary>
    /// The player's attack points, every group, in the loaded game scene.
    /// </summary>
    public static List<GameObject> AttackPoints { get; private set; }

    public static string Current { get; private set; }

    public static void Register()
    {
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("Game", Game);
        SceneManager.sceneLoaded += (scene, _) => Current = scene.name;
    }

    private static void Menu()
    {
        var music = Obj("Music");
        var source = music.AddComponent<AudioSource>();
        source.volume = 0.8f;
        music.AddComponent<AudioLowPassFilter>();
        music.AddComponent<MusicManager>().SetField("audioSource", source)
            .SetField("menuTheme", new AudioClip { name = "menu-theme" }).SetField("waveModeTracks", Named<AudioClip>("wave-track", 3));
        Button("Play");
    }

    private static void Game()
    {
        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();
        camera.AddComponent<CameraMouse>().SetField("camTarget", Obj("Camera Target"));
        Obj("GameManager").AddComponent<GameManager>();
        for (int i = -5; i < 5; i++)
        {
            Wall(i, -5);
            Wall(5, i);
            Wall(-i, 5);
            Wall(-5, -i);
        }

        var player = Obj("Player");
        player.tag = "Player";
        player.AddComponent<Collider2D>();
        player.AddComponent<Damagable>().SetField("health", 3);
        var avatar = Obj("Avatar", 0, 0, player.transform);
        avatar.AddComponent<Animator>();
        player.AddComponent<PlayerMovement>().SetField("whatStopsMovement", (LayerMask)(1 << WallLayer))
            .SetField("playerAvatar", avatar.AddComponent<PlayerAvatar>());
        player.AddComponent<PlayerAttack>();
        player.AddComponent<PlayerAudio>().SetField("_movAudioSource", player.AddComponent<AudioSource>())
            .SetField("moveClips", Named<AudioClip>("move", 3));
        // Group n holds the first n of these tiles around the player.
        var tiles = new[] { (0, 1), (1, 0), (0, -1), (-1, 0), (1, 1), (-1, -1) };
        var groups = Enumerable.Range(1, 6).Select(n => new SpecialAttack.SpecialPlayerAttackPoints
        {
            specialAttackPoints = tiles.Take(n).Select(t => AttackPoint($"Attack Point {n}", t.Item1, t.Item2, player.transform)).ToList()
        }).ToList();
        AttackPoints = groups.SelectMany(g => g.specialAttackPoints).ToList();
        player.AddComponent<SpecialAttack>().SetField("specialPlayerAttackPoints", groups);

        var faces = Named<Sprite>("face", 6);
        var rollingImage = Obj("Rolling Image");
        rollingImage.SetActive(false);
        var dice = Obj("DiceManager");
        dice.AddComponent<DiceManager>().SetField("diceSprites", faces).SetField("rollSprites", Named<Sprite>("rolling", 2))
            .SetField("diceUISprite", Obj("Dice Image").AddComponent<Image>()).SetField("rollingImage", rollingImage.AddComponent<Image>());
        dice.AddComponent<DiceAudio>().SetField("diceRollClips", Named<AudioClip>("dice", 3))
            .SetField("diceRollSource", dice.AddComponent<AudioSource>());
        var background = Obj("Background Dice");
        background.AddComponent<BackgroundDiceManager>().SetField("faces", faces).SetField("dice",
            Enumerable.Range(1, 3).Select(i => Obj($"Background Die {i}", i * 3 - 6, 6, background.transform).AddComponent<SpriteRenderer>()).ToArray());

        foreach (var (x, y) in new[] { (-4, -4), (4, -4), (-4, 4), (4, 4) })
        {
            Obj("SpawnPoint", x, y).AddComponent<SpawnPoint>();
        }
        var walker = Enemy("Walker", false).SetField("toPlayer", true).SetField("bulletCount", 3f).SetField("spread", 15f)
            .SetField("shootCooldown", 3f).gameObject;
        var roamer = Enemy("Roamer", true).SetField("diagonalShooting", true).SetField("horizontalVerticalShooting", true)
            .SetField("shootCooldown", 4f).gameObject;
        var waves = Obj("WaveModeManager");
        waves.AddComponent<WaveModeManager>().SetField("waveDelay", 2).SetField("waves", new List<Wave>
        {
            new() { EnemyCount = 2, Enemies = new[] { walker }, TimeBetweenSpawn = 0.5f },
            new() { EnemyCount = 2, Enemies = new[] { walker, roamer }, TimeBetweenSpawn = 0.5f },
            new() { EnemyCount = 3, Enemies = new[] { walker, roamer }, TimeBetweenSpawn = 0.5f }
        });
        waves.AddComponent<GameAudio>().SetField("waveModeAudioSource", waves.AddComponent<AudioSource>())
            .SetField("moveClips", Named<AudioClip>("tick", 2));

        var laser = Obj("Laser", -5, 2);
        var cube = Obj("Damage Cube", 0, 2);
        cube.SetActive(false);
        for (int x = -4; x <= 4; x++)
        {
            Hitter("Damage Cube Tile", x, 2, cube.transform);
        }
        laser.AddComponent<DamageCubesToggle>().SetField("damageCube", cube);
        laser.AddComponent<PlaySound>().SetField("audioSource", laser.AddComponent<AudioSource>()).SetField("clips", Named<AudioClip>("laser", 2));
        Button("Menu");
    }

    private static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        return go;
    }

    private static T[] Named<T>(string name, int count) where T : Object, new() =>
        Enumerable.Range(1, count).Select(i => new T { name = name + i }).ToArray();

    private static void Button(string name)
    {
        var button = Obj(name).AddComponent<DemoLoadScene>();
        button.transition = new TransitionSettings();
        button.startDelay = 0.5f;
    }

    private static void Wall(float x, float y)
    {
        var wall = Obj("Wall", x, y);
        wall.layer = WallLayer;
        wall.AddComponent<Collider2D>();
    }

    /// <summary>
    /// DamageEyes with its trigger collider.
    /// </summary>
    private static GameObject Hitter(string name, float x, float y, Transform parent)
    {
        var hitter = Obj(name, x, y, parent);
        hitter.AddComponent<DamageEyes>();
        hitter.AddComponent<Collider2D>().isTrigger = true;
        return hitter;
    }

    /// <summary>
    /// Hidden until its group is shown; its collider is on only while its Attack clip plays.
    /// </summary>
    private static GameObject AttackPoint(string name, float x, float y, Transform player)
    {
        var point = Hitter(name, x, y, player);
        point.SetActive(false);
        point.AddComponent<Animator>();
        point.GetComponent<Collider2D>().enabled = false;
        return point;
    }

    private static BaseEnemy Enemy(string name, bool randomizedMovement)
    {
        var enemy = Engine.Prefab(Obj(name));
        enemy.tag = "Enemy";
        enemy.AddComponent<Collider2D>();
        enemy.AddComponent<Damagable>().SetField("health", 1);
        enemy.AddComponent<PlaySound>().SetField("audioSource", enemy.AddComponent<AudioSource>()).SetField("clips", Named<AudioClip>("shot", 2));
        return enemy.AddComponent<BaseEnemy>().SetField("whatStopsMovement", (LayerMask)(1 << WallLayer))
            .SetField("deathExplosion", Engine.Prefab(Obj("Explosion"))).SetField("projectile", Engine.Prefab(Obj("Projectile")))
            .SetField("icon", enemy.AddComponent<SpriteRenderer>()).SetField("waitSymbol", new Sprite { name = "wait" })
            .SetField("shootSymbol", new Sprite { name = "shoot" }).SetField("moveSymbol", new Sprite { name = "move" })
            .SetField("randomizedMovement", randomizedMovement).SetField("ranged", true);
    }
}

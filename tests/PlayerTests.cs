/*
 * Checks the player's side of the game scene, which every test here loads after GameTest's menu:
 * damage and deaths for the score, grid steps that give the enemies their turn, the space key
 * starting the attack and a dice roll, and the attack hitting only what stands on the shown attack
 * points.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using Systems;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    public PlayerTests() => Load("Game");

    [Fact]
    public void AnEnemyDiesOnceForTheScoreAndThePlayerDiesOnItsThirdHit()
    {
        Run("wait 3.1");
        // After 3.1 s the first wave has exactly one enemy.
        var enemy = Enemies.Single().GetComponent<Damagable>();
        var player = Find<PlayerMovement>().GetComponent<Damagable>();
        int enemyDeaths = 0, playerDeaths = 0;
        enemy.OnDeath += (_, _) => enemyDeaths++;
        player.OnDeath += (_, _) => playerDeaths++;

        // Damage and then Kill must raise OnDeath once and score 192 points; the enemy stays until
        // the next frame handles its queued Destroy.
        enemy.Damage(2000);
        enemy.Kill();
        Assert.Equal(1, enemyDeaths);
        Assert.Equal(192, Find<GameManager>().score);
        Assert.True(enemy);
        Frame();
        Assert.False(enemy);

        // The player survives two hits of 1 and dies on the third.
        player.Damage(1);
        player.Damage(1);
        Assert.Equal(0, playerDeaths);
        player.Damage(1);
        Assert.Equal(1, playerDeaths);
    }

    [Fact]
    public void AStepMovesThePlayerAndGivesEveryEnemyATurnButAWallStopsBoth()
    {
        // By 3.6 s the first wave's two enemies are out.
        Run("wait 3.6");
        var player = Find<PlayerMovement>().transform;
        var avatar = Find<PlayerAvatar>().transform;
        var enemies = Enemies;
        var before = enemies.Select(e => e.transform.position).ToList();

        // One step right lands on (1, 0), turns the avatar to face right with a positive x scale,
        // plays one Player sound and moves every enemy off its tile.
        Run("d");
        Assert.Equal(new Vector3(1, 0), player.position);
        Assert.True(avatar.localScale.x > 0);
        Assert.Equal(1, Sounds("Player"));
        Assert.Equal(2, enemies.Length);
        Assert.All(enemies, e => Assert.DoesNotContain(e.transform.position, before));
        Run("a");
        Assert.True(avatar.localScale.x < 0);

        // From (4, 0) the step right is blocked: the player stays, the step sound still plays, and
        // no enemy gets a turn.
        player.position = new Vector3(4, 0);
        before = enemies.Select(e => e.transform.position).ToList();
        Run("d");
        Assert.Equal(new Vector3(4, 0), player.position);
        Assert.Equal(2, Sounds("Player"));
        Assert.Equal(before, enemies.Select(e => e.transform.position));
    }

    [Fact]
    public void SpaceTriggersTheAttackAndStartsOneRollAtATime()
    {
        Run("wait 0.5");
        var dice = Find<DiceManager>();
        int steps = 0, ends = 0;
        dice.DiceRollEvent += (_, _) => steps++;
        dice.DiceRollEnd += (_, _) => ends++;

        // Space pressed in one frame sets Attack on every attack point and raises the first roll
        // step at once.
        Engine.PressKey(KeyCode.Space);
        Frame();
        Assert.All(Scenes.AttackPoints, p => Assert.True(p.GetComponent<Animator>().GetBool("Attack")));
        Assert.Equal(1, steps);
        // A second press during the roll starts nothing: ten steps and one end in all.
        Run("space", "wait 5.1");
        Assert.Equal(10, steps);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void EachRollStepShowsTheRolledGroupAndTheAttackClipHitsOnlyTaggedCollidersOnItsTiles()
    {
        Run("wait 0.1");
        var dice = Find<DiceManager>();
        var shown = new List<bool>();
        // Records whether the active attack points are exactly currentNum copies of the group
        // named for currentNum.
        dice.DiceRollEvent += (_, _) => shown.Add(Scenes.AttackPoints.Where(p => p.activeInHierarchy)
            .Select(p => p.name).SequenceEqual(Enumerable.Repeat($"Attack Point {dice.currentNum}", dice.currentNum)));
        Run("wait 8");
        Assert.Equal(Enumerable.Repeat(true, 10), shown);

        // The struck enemy shares (0, 1) with a wall while the other stands at (0, 2); the attack
        // must remove only the first enemy, keep the wall and the second enemy, and log no error.
        var (struck, spared) = (Enemies[0], Enemies[1]);
        var wall = Object.FindObjectsOfType<Collider2D>().First(c => c.gameObject.layer == Scenes.WallLayer);
        struck.transform.position = wall.transform.position = new Vector3(0, 1);
        spared.transform.position = new Vector3(0, 2);
        Run("space");
        Assert.False(struck);
        Assert.True(spared);
        Assert.True(wall);
        Assert.DoesNotContain("Error", Output);
    }
}

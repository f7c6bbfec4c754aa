/*
 * Checks world effects in the game scene, loaded after GameTest's menu: the camera shake and its
 * return, background dice faces, the camera target following the cursor, the walker's path, the
 * laser's damage cube and the cutout mask's stencil material.
 */
using System.Linq;
using EasyTransition;
using Graphics.SpriteSheets;
using Interactables;
using Player;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class WorldTests : GameTest
{
    public WorldTests() => Load("Game");

    [Fact]
    public void ALaserShakeMovesTheCameraAndPutsItBack()
    {
        Run("wait 0.5");
        var camera = Camera.main.transform;
        var rest = camera.position;

        // The shake must move the camera by the next frame and put it back within 0.3 s.
        CameraShake.CameraShakeStatic.ShakeCam(CameraShake.ShakeIntensity.Laser);
        Frame();
        Assert.NotEqual(rest, camera.position);
        Run("wait 0.3");
        Assert.Equal(rest, camera.position);
    }

    [Fact]
    public void StartRollPutsAFaceOnEachBackgroundDie()
    {
        Run("wait 0.5");
        var dice = Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name.StartsWith("Background Die")).ToList();
        // No die shows a face before StartRoll; afterwards each of the three does.
        Assert.All(dice, d => Assert.Null(d.sprite));

        Find<BackgroundDiceManager>().StartRoll();
        Assert.Equal(3, dice.Count);
        Assert.All(dice, d => Assert.StartsWith("face", d.sprite.name));
    }

    [Fact]
    public void TheCameraTargetRestsAtMaxDistanceTowardsTheCursor()
    {
        var target = Object.FindObjectsOfType<Transform>().Single(t => t.name == "Camera Target");
        // The cursor is 90 pixels right of the centre of the stub's 1600 by 900 screen, on its
        // middle row, so the target should settle due right at x = 2 and hold there every frame.
        Run("wait 0.3", "mouse 890 450");
        for (int i = 0; i < 5; i++)
        {
            Frame();
            Assert.Equal(2f, target.position.x, 3);
            Assert.Equal(0f, target.position.y, 3);
        }
    }

    [Fact]
    public void AWalkerStepsAlongTheLargerAxisTowardsThePlayer()
    {
        Run("wait 3.1");
        var walker = Enemies.Single();

        // A tie such as (-2, -2) is expected to step along x; at (1, -4) the y distance is larger,
        // so the walker steps up one tile.
        walker.transform.position = new Vector3(-2, -2);
        walker.NextMove();
        Assert.Equal(new Vector3(-1, -2), walker.transform.position);
        walker.transform.position = new Vector3(1, -4);
        walker.NextMove();
        Assert.Equal(new Vector3(1, -3), walker.transform.position);
    }

    [Fact]
    public void TheLaserShowsItsCubeShakesSoundsAndKillsWhatStandsOnIt()
    {
        Run("wait 3.1");
        var enemy = Enemies.Single();
        enemy.transform.position = new Vector3(3, 2);
        var rest = Camera.main.transform.position;

        // Switching the laser on shows a nine-tile cube, shakes the camera, plays one sound and
        // kills the enemy placed at (3, 2); switching it off leaves no tile.
        Run("laser on");
        Assert.Equal(9, CubeTiles());
        Assert.NotEqual(rest, Camera.main.transform.position);
        Assert.Equal(1, Sounds("Laser"));
        Assert.False(enemy);
        Run("laser off");
        Assert.Equal(0, CubeTiles());
    }

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so hidden tiles are not counted.
    /// </summary>
    private static int CubeTiles() => Object.FindObjectsOfType<DamageEyes>().Count(e => e.name == "Damage Cube Tile");

    [Fact]
    public void TheCutoutMaskRendersWithANewNotEqualStencilMaterialEachTime()
    {
        var mask = new GameObject("Mask").AddComponent<CutoutMaskUI>();

        // Each read must build a new material with _StencilComp set to NotEqual, while the image's
        // own material keeps 0.
        var material = mask.materialForRendering;
        Assert.NotSame(material, mask.materialForRendering);
        Assert.Equal((int)CompareFunction.NotEqual, material.GetInt("_StencilComp"));
        Assert.Equal(0, mask.material.GetInt("_StencilComp"));
    }
}

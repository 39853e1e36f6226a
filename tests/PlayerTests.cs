/*
 * Drives the player through the shared Game harness and checks its movement and its platform
 * bases. Walking, jumping and climbing tests assert positions, rotations, velocities and animator
 * values after fixed step counts. The placing tests open a preview with Tertiary, cycle its kind
 * with Secundary, place it with Primary and take it back with Cancel, tracking the
 * remaining-platform count. Several tests set that count on GameMaster.RemainingPlatforms before
 * loading, so it starts at a known value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : Game
{
    [Fact]
    public void WalkingMovesAlongTheSceneAxisTurnsAtMostNinetyAndSetsWalkState()
    {
        Load(1);
        // Scene 1 walks along z. Thirty steps right move the player from -3.3 to -2.8, which is
        // 1/60 per step, with the model facing 0 degrees.
        Run(30, "Horizontal=1");
        Assert.Equal(-3.3f + 0.5f, PlayerAt.z, 2);
        Assert.Equal(0, GameMaster.player.transform.GetChild(0).eulerAngles.y, 2);
        Assert.Equal(1, Model.GetInteger("walkState"));
        Run(30);
        Assert.Equal(0, Model.GetInteger("walkState"));

        // Scene 9 walks along x instead, driven by Vertical, and the model turns to 270.
        Load(9);
        Run(30, "Vertical=1");
        Assert.Equal(-0.5f, PlayerAt.x, 2);
        Assert.Equal(270, GameMaster.player.transform.GetChild(0).eulerAngles.y, 2);
    }

    [Fact]
    public void JumpingPlaysJumpAddsTwoUpwardAndCannotBeRepeatedInTheAir()
    {
        Load(1);
        Run(1, "Jump=1");
        Assert.True(Playing("Jump"));
        Assert.True(Model.GetBool("jump"));
        // One step after the jump, the upward speed is 2 minus one step of gravity: 2 - 9.81/60 ≈
        // 1.84.
        Assert.Equal(2 - 9.81f / 60, PlayerBody.velocity.y, 2);
        // In the air the walk is a tenth as fast and Jump does nothing.
        Run(5, "Jump=1 Horizontal=1");
        // Holding Jump keeps the upward speed falling below 1.84 instead of restoring it, and the
        // z speed is 0.1.
        Assert.True(PlayerBody.velocity.y < 2 - 9.81f / 60);
        Assert.Equal(0.1f, PlayerBody.velocity.z, 2);
    }

    [Fact]
    public void StairsLetTheGroundedPlayerClimbWithGravityOff()
    {
        Load(1);
        // A second staircase away from the player leaves the first one's climbing alone.
        Object.Instantiate(GameObject.Find("Stairs"), new Vector3(0, 0.93f, 5), Quaternion.identity);
        // Walking left 60 steps stops at z -4.2 by the stairs. Climbing then turns gravity off and
        // raises the player 0.2 above 0.81 within 12 steps.
        Run(60, "Horizontal=-1");
        Assert.Equal(-4.2f, PlayerAt.z, 2);
        Run(12, "Vertical=1");
        Assert.False(PlayerBody.useGravity);
        Assert.True(Model.GetBool("isClimbing"));
        Assert.Equal(0.81f + 0.2f, PlayerAt.y, 2);
    }

    /// <summary>Opens the preview aimed down and ahead, cycles its kind and places it on the floor.</summary>
    private static GameObject Place(int cycles)
    {
        Input.mousePosition = new Vector3(1360, 346, 0);
        Run(1, "Tertiary=1");
        // Each cycle presses Secundary and then waits 15 steps before the next press.
        for (int i = 0; i < cycles; i++) {
            Run(1, "Secundary=1");
            Run(15);
        }
        // Single throws unless exactly one object's name ends in Base(Clone), so the preview is
        // captured before Primary places it.
        GameObject placed = All<GameObject>().Single(o => o.name.EndsWith("Base(Clone)"));
        Run(1, "Primary=1");
        return placed;
    }

    [Fact]
    public void PlacingOpensAPreviewCyclesKindsSetsDistanceAndPlacesIt()
    {
        GameMaster.RemainingPlatforms.SetNumberOfPlatformsLeft(2);
        Load(3);
        // Aiming 100 pixels right of centre opens a bounce preview 0.32 ahead of the player on z,
        // with its collider and behaviour disabled.
        Input.mousePosition = new Vector3(Screen.width / 2 + 100, Screen.height / 2, 0);
        Run(1, "Tertiary=1");
        GameObject preview = GameObject.Find("BounceBase(Clone)");
        Assert.False(preview.GetComponent<BoxCollider>().enabled);
        Assert.False(preview.GetComponent<BounceBase>().enabled);
        Assert.Equal(PlayerAt.z + 0.32f, preview.transform.position.z, 3);

        // Secundary replaces the bounce preview with a friction one. Holding Vertical and a 0.25
        // scroll for 60 steps moves it to 0.72 ahead, at 90 degrees about x.
        Run(1, "Secundary=1");
        Run(60, "Vertical=1 Mouse_ScrollWheel=0.25");
        GameObject friction = GameObject.Find("FrictionBase(Clone)");
        Assert.True(preview == null);
        Assert.False(friction.GetComponent<FrictionBase>().enabled);
        Assert.Equal(PlayerAt.z + 0.72f, friction.transform.position.z, 3);
        Assert.Equal(90, friction.transform.eulerAngles.x, 0);

        // Primary enables the collider and behaviour and takes one platform, leaving 1 of 2.
        Run(1, "Primary=1");
        Assert.True(friction.GetComponent<BoxCollider>().enabled);
        Assert.True(friction.GetComponent<FrictionBase>().enabled);
        Assert.Equal(1, Platforms);

        // Opening and then closing the preview again with Tertiary leaves only the placed base.
        Run(60);
        Run(1, "Tertiary=1");
        Run(60);
        Run(1, "Tertiary=1");
        Assert.Equal(1, All<GameObject>().Count(o => o.name.Contains("Base")));
    }

    [Fact]
    public void BasesPlacedInScenesSevenAndEightSurviveTheNextLoadUntilTheirSceneReturns()
    {
        Load(7);
        Run(1, "Secundary=1");
        Run(75);
        GameObject placed = Place(0);
        // The base placed in scene 7 is kept in GameMaster.persistentBaseofScene7 and survives
        // loading scene 8, but is destroyed when scene 7 loads again.
        Load(8);
        Assert.True(placed != null);
        Assert.Same(placed, GameMaster.persistentBaseofScene7);
        Load(7);
        Assert.True(placed == null);
    }

    [Fact]
    public void CancelNearAPlacedBaseTakesItBack()
    {
        GameMaster.RemainingPlatforms.SetNumberOfPlatformsLeft(2);
        Load(3);
        GameObject placed = Place(1);
        Assert.Equal(1, Platforms);
        // Cancel right after placing does not take the base back. After walking right 20 steps it
        // does, and the count returns to 2.
        Run(1, "Cancel=1");
        Assert.True(placed != null);
        Run(20, "Horizontal=1");
        Run(2, "Cancel=1");
        Assert.True(placed == null);
        Assert.Equal(2, Platforms);
    }

    [Fact]
    public void BounceBasePushesTheTouchingPlayerAwayAtImpactSpeedPlusAHalf()
    {
        GameMaster.RemainingPlatforms.SetNumberOfPlatformsLeft(1);
        Load(3);
        Place(0);
        float highest = 0;
        // Keeps the highest upward speed over 20 steps walking onto the base; above 1.4 shows the
        // base pushed the player up.
        for (int i = 0; i < 20; i++) {
            Run(1, "Horizontal=1");
            highest = System.Math.Max(highest, PlayerBody.velocity.y);
        }
        Assert.True(highest > 1.4f, "bounced at " + highest);
    }

    [Fact]
    public void FrictionBaseHalvesAndSlipperyBaseDoublesTheWalk()
    {
        GameMaster.RemainingPlatforms.SetNumberOfPlatformsLeft(2);
        Load(3);
        GameObject friction = Place(1);
        // After 10 steps reach the friction base, the next 6 cover 0.05. That is half the 0.1 a
        // normal walk covers in 6 steps at 1/60 per step.
        Run(10, "Horizontal=1");
        float start = PlayerAt.z;
        Run(6, "Horizontal=1");
        Assert.Equal(0.05f, PlayerAt.z - start, 3);

        // With the friction base destroyed, two cycles place a slippery base, and 6 steps on it
        // cover 0.2, twice the normal 0.1.
        Object.Destroy(friction);
        Run(70);
        Place(2);
        Run(3, "Horizontal=1");
        start = PlayerAt.z;
        Run(6, "Horizontal=1");
        Assert.Equal(0.2f, PlayerAt.z - start, 3);
    }

    [Fact]
    public void HardHitFromSceneEightOnReloadsTheScene()
    {
        Load(8);
        // Walking left 150 steps in scene 8 ends in a hit that reloads scene 8, seen as level time
        // under 0.5.
        Run(150, "Horizontal=-1");
        Assert.Equal(8, Scene);
        Assert.True(Time.timeSinceLevelLoad < 0.5f);
    }
}

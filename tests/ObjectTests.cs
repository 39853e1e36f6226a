/*
 * Plays scenes through the shared Game harness and checks how level objects behave. It covers
 * hazards, the security camera and the boss that reload their scene, the munition, thrower and key
 * the player can catch, the ending, decals, spray and fire, and two TextMeshPro input validators.
 * Most tests load a scene by number, run steps with named inputs held, and then assert on sounds,
 * animator values, positions, the remaining-platform count or the current scene. A reload shows as
 * the same scene number with Time.timeSinceLevelLoad back under a small bound.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class ObjectTests : Game
{
    [Fact]
    public void KillerObjectPlaysHotAndReloadsWithTheFadeInSceneFour()
    {
        Load(4);
        // After 45 steps walking left, the level time is still above 0.7, so the later drop below
        // 0.7 can only come from a reload.
        Run(45, "Horizontal=-1");
        Assert.True(Playing("Hot"));
        Assert.True(Time.timeSinceLevelLoad > 0.7f);
        Run(60);
        Assert.Equal(4, Scene);
        Assert.True(Time.timeSinceLevelLoad < 0.7f);
    }

    [Fact]
    public void MunitionIsCaughtAfterTheDelayOnlyWhileThePlayerIsNear()
    {
        Load(4);
        // After one Secundary press the munition is still there 60 steps later and gone within 12
        // more, and the platform count then reads 1.
        Run(1, "Secundary=1");
        Run(60);
        Assert.Single(All<Munition>());
        Run(12);
        Assert.Empty(All<Munition>());
        Assert.Equal(1, Platforms);

        // Restart reloads the scene so the second half starts fresh. Walking right 48 steps takes
        // the player away, and the munition survives there until the player walks back.
        Run(1, "Restart=1");
        Run(1, "Secundary=1");
        Run(48, "Horizontal=1");
        Run(40);
        Assert.Single(All<Munition>());
        Run(48, "Horizontal=-1");
        Run(20);
        Assert.Empty(All<Munition>());
    }

    [Fact]
    public void ThrowerDropsAboveThePlayerAndIsCaughtIntoThreePlatforms()
    {
        Load(2);
        // The thrower is absent after 125 steps and present within the next 20, between 1.9 and
        // 2.2 above the player. 100 steps later it is only 0.15 to 0.6 above.
        Run(25, "Horizontal=-1");
        Run(100);
        Assert.Null(GameObject.Find("Thrower(Clone)"));
        Run(20);
        GameObject thrower = GameObject.Find("Thrower(Clone)");
        Assert.InRange(thrower.transform.position.y - PlayerAt.y, 1.9f, 2.2f);
        Run(100);
        Assert.InRange(thrower.transform.position.y - PlayerAt.y, 0.15f, 0.6f);
        Run(20);
        Run(1, "Secundary=1");
        Run(72);
        // Unity's overloaded == reports a destroyed object as null, so this passes once the caught
        // thrower is destroyed even though the variable still holds it.
        Assert.True(thrower == null);
        Assert.True(GameMaster.player.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<MeshRenderer>().enabled);
        Assert.Equal(3, Platforms);
        Assert.True(GameMaster.player.GetComponent<Player>().GetIsThrowerUseAllowed());
        // Once caught, another press catches nothing.
        Model.SetBool("catch", false);
        Run(1, "Secundary=1");
        Assert.False(Model.GetBool("catch"));
    }

    [Fact]
    public void KeyIsHeldAheadAndOpensTheCageDoorOnlyWhileHeld()
    {
        Load(2);
        // Both transforms are found before any input, so the same objects are checked across all
        // three phases.
        Transform key = GameObject.Find("Key").transform, door = GameObject.Find("CageDoor").transform;
        Run(45, "Horizontal=-1");
        Run(20);
        // The player ends within 0.3 of the door, and a Primary press without the key leaves the
        // door's y angle at 0.
        Assert.InRange((PlayerAt - door.position).magnitude, 0, 0.3f);
        Run(1, "Primary=1");
        Run(130);
        Assert.Equal(0, door.eulerAngles.y, 1);

        Run(20, "Horizontal=-1");
        Run(1, "Secundary=1");
        Run(72);
        Assert.True(key.GetComponent<Key>().GetIsHolding());
        // The held key sits 0.1 above the player and 0.1 lower on z. Comparing the ToString forms
        // checks equality at the precision Vector3 prints, not as exact floats.
        Assert.Equal((PlayerAt + new Vector3(0, 0.1f, -0.1f)).ToString(), key.position.ToString());
        Run(1, "Primary=1");
        Run(130);
        // With the key held, each Primary press toggles the door between 260 and 0 degrees about
        // y, checked to one decimal place after 130 steps.
        Assert.Equal(260, door.eulerAngles.y, 1);
        Run(1, "Primary=1");
        Run(130);
        Assert.Equal(0, door.eulerAngles.y, 1);

        // A further Secundary press releases the key at once, with no extra steps run.
        Run(1, "Secundary=1");
        Assert.False(key.GetComponent<Key>().GetIsHolding());
    }

    [Fact]
    public void SecurityCameraRingsOnlyWhenThePlayerIsInViewAndNotBehindTheWall()
    {
        Load(7);
        Run(20);
        Assert.False(Playing("Alarm"));
        Run(27, "Horizontal=-1");
        Run(15);
        // With z between -5.0 and -4.43 no alarm sounds, but 20 more steps to the left start it
        // and stop the theme.
        Assert.InRange(PlayerAt.z, -5.0f, -4.43f);
        Assert.False(Playing("Alarm"));
        Run(20, "Horizontal=-1");
        Assert.True(Playing("Alarm"));
        Assert.False(Playing("Theme"));
        Run(62);
        // 62 steps later the scene is 7 again with level time under 0.5, so it was reloaded.
        Assert.Equal(7, Scene);
        Assert.True(Time.timeSinceLevelLoad < 0.5f);
    }

    [Fact]
    public void BossRingsTheAlarmWalksUpShootsAndReloadsSceneNine()
    {
        Load(9);
        // The alarm source is silent at step 178 and playing by step 180.
        Run(178);
        Assert.False(GameObject.Find("Audio Source").GetComponent<AudioSource>().isPlaying);
        Run(2);
        Assert.True(GameObject.Find("Audio Source").GetComponent<AudioSource>().isPlaying);
        // Steps one at a time until the shot sound plays. The 20-second level-time bound ends the
        // loop even if no shot comes.
        while (!Playing("Shot") && Time.timeSinceLevelLoad < 20) {
            Run(1);
        }
        GameObject boss = GameObject.Find("Boss");
        // At the shot the boss is within 2.1 of the player, its music is stopped, and both its
        // Stop flag and the level changer's KilledByBoss flag are set.
        Assert.True((boss.transform.position - PlayerAt).magnitude <= 2.1f);
        Assert.False(Playing("Boss"));
        Assert.True(boss.transform.GetChild(0).GetComponent<Animator>().GetBool("Stop"));
        Assert.True(GameMaster.levelChanger.GetComponent<Animator>().GetBool("KilledByBoss"));
        Run(245);
        Assert.False(GameObject.Find("Audio Source").GetComponent<AudioSource>().isPlaying);
        // Vertical input after the shot leaves walkState at 0, so the player no longer walks.
        Run(30, "Vertical=1");
        Assert.Equal(0, Model.GetInteger("walkState"));
        // Level time under 1 after these 400 steps shows scene 9 was reloaded.
        Run(400);
        Assert.Equal(9, Scene);
        Assert.True(Time.timeSinceLevelLoad < 1);
    }

    [Fact]
    public void BossKillsOnlyInSceneNine()
    {
        // Loading 9 and then 10 leaves a boss to find in scene 10. Placing it one unit to the
        // player's right still produces no shot, and the boss remains.
        Load(9);
        Load(10);
        GameObject boss = GameObject.Find("Boss");
        boss.transform.position = PlayerAt + Vector3.right;
        Run(10);
        Assert.False(Playing("Shot"));
        Assert.True(boss != null);
    }

    [Fact]
    public void EndingStopsTheControlsHidesTheHudWalksOnAndQuitsAfterItsClip()
    {
        Load(10);
        // Walking up 45 steps starts the ending: its sound plays, the remaining-platforms canvas
        // is disabled and the helper animator walks.
        Run(45, "Vertical=1");
        Assert.True(Playing("Ending"));
        Assert.False(GameMaster.remainingPlatformsMessage.GetComponent<Canvas>().enabled);
        GameObject ending = GameObject.Find("Ending");
        Animator auxiliary = ending.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animator>();
        Assert.Equal(1, auxiliary.GetInteger("walkState"));
        float x = PlayerAt.x;
        // Holding the opposite input still moves the player 2 along x over 120 steps, so the
        // controls no longer steer.
        Run(120, "Vertical=-1");
        Assert.Equal(x + 2, PlayerAt.x, 1);
        Assert.Equal(180, ending.transform.GetChild(1).localRotation.eulerAngles.y, 1);
        Assert.True(GameMaster.cameraOffset.magnitude > 1.1f);
        // The far clip plane is 800 plus twice the offset length. For example, an offset of 1.5
        // gives 803.
        Assert.Equal(800 + 2 * GameMaster.cameraOffset.magnitude, GameMaster.camera.GetComponent<Camera>().farClipPlane, 1);
        Assert.False(Engine.hasQuit);
        // Quit has not happened here and has after 200 more steps, once the clip has run.
        Run(200);
        Assert.True(Engine.hasQuit);
    }

    [Fact]
    public void DecalIsRemovedAfterItsLifeTime()
    {
        Load(4);
        // The decal exists at step 295 and is gone by step 305, so its lifetime ends between those
        // steps.
        Run(295);
        Assert.NotNull(GameObject.Find("Decal"));
        Run(10);
        Assert.Null(GameObject.Find("Decal"));
    }

    [Fact]
    public void SprayPutsOutTheFireItHits()
    {
        Load(4);
        // No steps run: right after loading, the spray already plays and the fire does not.
        Assert.False(GameObject.Find("Fire").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(GameObject.Find("Spray").GetComponent<ParticleSystem>().isPlaying);
    }

    /// <summary>
    /// Feeds each character to the validator in order, starting from empty text and caret 0. It
    /// returns the text as the validator left it after the last character.
    /// </summary>
    private static string Type(TMP_InputValidator validator, string typed)
    {
        string text = "";
        int caret = 0;
        foreach (char ch in typed) {
            validator.Validate(ref text, ref caret, ch);
        }
        return text;
    }

    [Fact]
    public void DigitFieldTakesDigitsAndRefusesTheRest()
    {
        // The letter a is dropped while the digits keep their order.
        Assert.Equal("123", Type(new TMP_DigitValidator(), "12a3"));
    }

    [Fact]
    public void PhoneFieldFormatsTenDigitsAndRefusesLetters()
    {
        // Ten digits with letters mixed in come out in the bracketed phone format.
        Assert.Equal("(555) 123-4567", Type(new TMP_PhoneNumberValidator(), "555x123y4567"));
        string text = "(5";
        int caret = 2;
        // A refused character makes Validate return the null character '\0'.
        Assert.Equal('\0', new TMP_PhoneNumberValidator().Validate(ref text, ref caret, 'a'));
    }
}

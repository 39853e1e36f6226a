/*
 * Plays the game's levels from the menu that the base class opens. The tests load scenes by build
 * index, hold input axes for counted frames, and then assert on the active scene, the player, the
 * camera, the audio, the HUD and the munitions. Frame counts stand for time, so a check before a
 * count and another after it pin a delay between them.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class LevelTests : Game
{
    [Fact]
    public void MenuPlaysMenuMusicAndPlayFadesIntoSceneOneWithTheTheme()
    {
        Run(1);
        Assert.True(Playing("Menu"));
        Assert.Single(All<AudioManager>());
        Assert.Same(Scenes.skybox, RenderSettings.skybox);

        All<LevelChanger>().Single().FadeToNextLevel();
        // At 30 frames the fade has not yet changed the scene, and by frame 70 scene one is
        // active, so fading and loading take between 0.5 s and about 1.17 s.
        Run(30);
        Assert.Equal(0, Scene);
        Run(40);
        Assert.Equal(1, Scene);
        Assert.False(Playing("Menu"));
        Assert.True(Playing("Theme"));
        Assert.Single(All<AudioManager>());
    }

    [Fact]
    public void LevelStartSetsUpThePlayerAndTheSceneAroundIt()
    {
        Load(3);
        GameObject player = GameObject.Find("Jogador(Clone)");
        Assert.Same(GameMaster.player, player);
        Assert.Equal(new Vector3(1, 2, 3.5f).ToString(), PlayerAt.ToString());
        Assert.Equal(90, player.transform.GetChild(0).eulerAngles.y, 2);
        Assert.True(player.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<MeshRenderer>().enabled);
        Assert.True(player.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<MeshRenderer>().enabled);
        // Scene three freezes X, which leaves the player free along y and z; scene ten, in the
        // next test, freezes Z instead.
        Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX, PlayerBody.constraints);
        Assert.DoesNotContain(All<GameObject>(), o => o.name == "Ground(Clone)");
        Assert.NotNull(GameObject.Find("SettingsMenu(Clone)"));
        Assert.NotNull(GameObject.Find("EventSystem(Clone)"));
        Assert.NotNull(GameMaster.levelChanger.GetComponent<LevelChanger>());
        Assert.Equal((PlayerAt + new Vector3(1, 0.18f, 0)).ToString(), GameMaster.camera.transform.position.ToString());
        Assert.NotNull(GameMaster.remainingPlatformsMessage.GetComponent<RemainingPlatformsMessage>());
        Assert.Same(Scenes.skybox, RenderSettings.skybox);
        // Scene 3 wants 2 platforms and the player has none: two munitions fall.
        Assert.Equal(2, All<Munition>().Length);
    }

    [Fact]
    public void LaterLevelsFreezeZLayGroundAndSceneTenTurnsTheCamera()
    {
        Load(10);
        Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ, PlayerBody.constraints);
        Assert.Equal(0, GameMaster.player.transform.GetChild(0).eulerAngles.y, 2);
        Assert.Equal(21, All<GameObject>().Count(o => o.name == "Ground(Clone)"));
        Assert.Equal(90, GameMaster.camera.transform.eulerAngles.y, 2);
        Assert.Empty(All<Munition>());
    }

    [Fact]
    public void AudioManagerPlaysByNameWarnsOnUnknownNamesAndKeepsOnlyTheFirstCopy()
    {
        AudioManager first = GameMaster.audioManager;
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        first.Play("Nothing");
        first.Stop("Menu");
        Console.SetOut(console);
        Assert.Contains("Sound: Nothing not found!", log.ToString());
        // Stopping Menu silences the menu music, so the check that no source is playing also shows
        // that playing an unknown name started nothing.
        Assert.DoesNotContain(All<AudioSource>(), s => s.isPlaying);

        first.Play("Jump");
        Assert.True(Playing("Jump"));
        UnityEngine.Object.Instantiate(Scenes.audioManager);
        // The extra manager exists before the load. After it, only the original is left, and
        // GameMaster still refers to that original.
        Load(1);
        Assert.Same(first, All<AudioManager>().Single());
        Assert.Same(first, GameMaster.audioManager);
    }

    [Fact]
    public void ExitLoadsTheNextSceneWithTheFadeUpToFiveAndAtOnceInSix()
    {
        Load(1);
        // In scene one, 80 frames of walking right reach the exit while the fade still runs, and
        // 60 more frames finish it. Scene six changes within the 80 frames, with no fade delay.
        Run(80, "Horizontal=1");
        Assert.Equal(1, Scene);
        Run(60);
        Assert.Equal(2, Scene);

        Load(6);
        Run(80, "Horizontal=1");
        Assert.Equal(7, Scene);
    }

    [Fact]
    public void SceneEightExitsOnClimbingDownToTheExitsHeight()
    {
        Load(8);
        Run(50, "Horizontal=1");
        Assert.Equal(5.6f, PlayerAt.z, 2);
        // Holding down for 20 frames takes the player below -0.25. The 61 frames after that, just
        // over a second, cover the fade.
        Run(20, "Vertical=-1");
        Assert.True(PlayerAt.y < -0.25f);
        Run(61);
        Assert.Equal(9, Scene);
    }

    [Fact]
    public void CheatsLetRestartAtMinusOneExitOnlyAfterTheActivatorIsEntered()
    {
        Load(1);
        // Before cheats are on, a held Restart of -1 keeps scene one. Walking left for 40 frames
        // turns cheats on, after which the same input fades to scene two.
        Run(2, "Restart=-1");
        Assert.Equal(1, Scene);
        Run(40, "Horizontal=-1");
        Assert.True(GameMaster.isCheatsEnabled);
        Run(62, "Restart=-1");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void RestartReloadsAtOnceAndRollsThePlatformsBackToTheCheckpoint()
    {
        Load(4);
        Assert.Equal(0, Platforms);
        Run(1, "Secundary=1");
        Run(75);
        Assert.Equal(1, Platforms);
        Assert.Empty(All<Munition>());

        // Restart=1 reloads within one frame. The count returns to 0 and the munition comes back,
        // as at the scene's start, while Theme keeps playing.
        Run(1, "Restart=1");
        Assert.Equal(4, Scene);
        Assert.True(GameMaster.hasThePlayerRestartedCurrentLevel);
        Assert.Equal(0, Platforms);
        Assert.Single(All<Munition>());
        Assert.True(Playing("Theme"));
    }

    [Fact]
    public void StartSetDropsOneMunitionPerMissingPlatformAroundThePlayer()
    {
        // With one platform carried in, three munitions fall; at one per missing platform, scene
        // five wants four.
        GameMaster.RemainingPlatforms.SetNumberOfPlatformsLeft(1);
        Load(5);
        Munition[] munitions = All<Munition>();
        Assert.Equal(3, munitions.Length);
        foreach (Munition munition in munitions) {
            Vector3 offset = munition.transform.position - new Vector3(0.2f, -0.45f, -1.7f);
            Assert.Equal(0.1f, offset.y, 3);
            Assert.Equal(0.2f, new Vector3(offset.x, 0, offset.z).magnitude, 3);
        }

        Load(7);
        Assert.Equal(0, Platforms);
        Assert.Single(All<Munition>());
    }

    [Fact]
    public void CameraFollowsThePlayerAtTheOffset()
    {
        Load(2);
        Run(30, "Horizontal=1");
        Run(20);
        Assert.Equal((PlayerAt + new Vector3(0.4f, 0.18f, 0)).ToString(), GameMaster.camera.transform.position.ToString());
    }

    [Fact]
    public void HudShowsTheCountGreyWhileNotAllowedRedAtZeroAndGreenAbove()
    {
        Load(1);
        TextMeshProUGUI text = GameMaster.remainingPlatformsMessage.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        Assert.Equal("0 RP", text.text);
        Assert.Equal(Color.gray, text.color);

        Load(6);
        text = GameMaster.remainingPlatformsMessage.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        Assert.Equal(Color.red, text.color);
        Run(1, "Secundary=1");
        Run(75);
        Assert.Equal("2 RP", text.text);
        Assert.Equal(Color.green, text.color);
    }

    [Fact]
    public void SettingsMenuTogglesOnPauseSetsQualityRestartsAndQuits()
    {
        Load(2);
        Canvas canvas = GameMaster.optionsMenu.GetComponent<Canvas>();
        // A held Pause opens the menu on its first frame and keeps it open through 20 more held
        // frames, then closes it within the next 15. So a held key toggles again only after 22 to
        // 36 frames.
        Run(1, "Pause=1");
        Assert.True(canvas.enabled);
        Run(20, "Pause=1");
        Assert.True(canvas.enabled);
        Run(15, "Pause=1");
        Assert.False(canvas.enabled);

        SettingsMenu menu = GameMaster.optionsMenu.GetComponent<SettingsMenu>();
        menu.SetQuality(2);
        Run(1);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(2, GameMaster.optionsMenu.transform.GetChild(2).GetChild(1).GetComponent<TMP_Dropdown>().value);

        menu.Restart();
        // A level time past 0.5 s after 30 frames shows the reload has not happened yet; a time
        // under 0.1 s after 32 more shows that it has.
        Run(30);
        Assert.True(Time.timeSinceLevelLoad > 0.5f);
        Run(32);
        Assert.True(Time.timeSinceLevelLoad < 0.1f);

        GameMaster.optionsMenu.GetComponent<SettingsMenu>().Quit();
        Run(30);
        Assert.False(Engine.hasQuit);
        Run(32);
        Assert.True(Engine.hasQuit);
    }

    [Fact]
    public void MenuCameraSwaysBySineOfRealTime()
    {
        Run(1);
        Transform camera = GameObject.Find("Main Camera").transform;
        float before = camera.eulerAngles.y;
        Run(1);
        // The yaw step is the sine of real time times 6, scaled by unscaled frame time. Adding 360
        // before the modulo keeps a small negative step from giving a result below 0.
        Assert.Equal((before + Mathf.Sin(Time.realtimeSinceStartup) * 6 * Time.unscaledDeltaTime + 360) % 360, camera.eulerAngles.y, 3);
    }
}

// The host's part: the prefabs and the eleven scenes, as blank placeholder boxes that hold the
// components, children and names that the scripts look up. No level is designed here.
using TMPro;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// MakePrefabs fills these once, and the Menu and Level builders read them on every later load,
    /// so Register must make them before any scene is built.
    /// </summary>
    public static GameObject player, levelChanger, audioManager, settingsMenu, eventSystem, thrower, bounceBase,
        frictionBase, slipperyBase, camera, remainingPlatformsMessage, munition, sunLight, ground;
    public static Material skybox;

    /// <summary>Spawn points as GameMaster.SetPlayer gives them, by build index.</summary>
    private static readonly Vector3[] spawns = {
        Vector3.zero, new Vector3(0, 0.81f, -3.3f), new Vector3(0, 0, 0.3f), new Vector3(1, 2, 3.5f),
        new Vector3(0, 0, -0.3f), new Vector3(0.2f, -0.45f, -1.7f), new Vector3(0.03f, -0.45f, 2.3f),
        new Vector3(0, 1.32f, -4.25f), new Vector3(0, 0, 5), new Vector3(0, -4.4f, 5.75f), new Vector3(39.25f, -1.5f, 5.75f) };

    /// <summary>Makes the prefabs and lists scenes 0 to 10 with the engine.</summary>
    public static void Register()
    {
        // Inside Engine.MakePrefabs, each new object is marked as a prefab and kept out of the
        // scene's object list. These templates therefore get no messages and are never destroyed
        // by a load.
        Engine.MakePrefabs(MakePrefabs);
        // Clearing first keeps a second call from appending another eleven builders after the
        // first set.
        Engine.scenes.Clear();
        Engine.scenes.Add(Menu);
        for (int i = 1; i <= 10; i++) {
            // The copy is needed because a for loop shares one variable across iterations. Lambdas
            // capturing i would all see 11 after the loop and index past the end of spawns.
            int index = i;
            Engine.scenes.Add(() => Level(index));
        }
    }

    private static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = position;
        return gameObject;
    }

    private static GameObject Box(string name, Vector3 position, Vector3 size, bool isTrigger = false)
    {
        GameObject gameObject = Make(name, position);
        BoxCollider collider = gameObject.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = isTrigger;
        return gameObject;
    }

    private static void MakePrefabs()
    {
        // A 0.24 tall collider centred 0.12 up spans y 0 to 0.24, so the player's origin is at its
        // feet, and a spawn on a floor top leaves it standing there.
        player = Box("Jogador", Vector3.zero, new Vector3(0.1f, 0.24f, 0.1f));
        player.GetComponent<BoxCollider>().center = new Vector3(0, 0.12f, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Player>();
        // The model and the thrower are both children of Direction, so any rotation set on
        // Direction carries both of them.
        GameObject direction = Make("Direction", Vector3.zero, player.transform);
        GameObject model = Make("Terry", Vector3.zero, direction.transform);
        model.AddComponent<Animator>();
        Make("Armature", Vector3.zero, model.transform);
        Make("Body", new Vector3(0, 0.12f, 0), model.transform).AddComponent<MeshRenderer>();
        GameObject backThrower = Make("Thrower", new Vector3(0, 0.12f, -0.06f), direction.transform);
        Make("Tank", Vector3.zero, backThrower.transform).AddComponent<MeshRenderer>();
        Make("Nozzle", Vector3.zero, backThrower.transform).AddComponent<MeshRenderer>();

        levelChanger = Make("LevelChanger", Vector3.zero);
        Animator fade = levelChanger.AddComponent<Animator>();
        // Triggering FadeOut plays a 1 second clip, about 60 frames, after which Animator.Advance
        // sends OnFadeComplete to every component of the LevelChanger. Ending does the same after
        // 5 seconds, about 300 frames.
        fade.SetClip("FadeOut", 1, "OnFadeComplete");
        fade.SetClip("Ending", 5, "OnFadeComplete");
        levelChanger.AddComponent<LevelChanger>();

        audioManager = Make("AudioManager", Vector3.zero);
        // Each clip carries its sound's own name, which is what Status prints under playing. Of
        // the eight sounds, only Menu, Theme, Boss and Alarm loop.
        audioManager.AddComponent<AudioManager>().sounds = System.Array.ConvertAll(
            new[] { "Menu", "Theme", "Alarm", "Boss", "Shot", "Jump", "Hot", "Ending" },
            name => new Sound { name = name, clip = new AudioClip(name), volume = 1, pitch = 1, loop = name == "Menu" || name == "Theme" || name == "Boss" || name == "Alarm" });

        settingsMenu = Make("SettingsMenu", Vector3.zero);
        settingsMenu.AddComponent<Canvas>().enabled = false;
        settingsMenu.AddComponent<SettingsMenu>();
        Make("Shade", Vector3.zero, settingsMenu.transform);
        Make("Title", Vector3.zero, settingsMenu.transform);
        GameObject panel = Make("Canvas_SettingsMenu", Vector3.zero, settingsMenu.transform);
        Make("Label", Vector3.zero, panel.transform);
        Make("Dropdown_Quality", Vector3.zero, panel.transform).AddComponent<TMP_Dropdown>();

        eventSystem = Make("EventSystem", Vector3.zero);
        // A 0.05 cube centred 0.075 up spans y 0.05 to 0.1 above the object's origin.
        thrower = Box("Thrower", Vector3.zero, new Vector3(0.05f, 0.05f, 0.05f));
        thrower.GetComponent<BoxCollider>().center = new Vector3(0, 0.075f, 0);
        thrower.AddComponent<Rigidbody>();
        bounceBase = Platform("BounceBase");
        bounceBase.AddComponent<BounceBase>();
        frictionBase = Platform("FrictionBase");
        frictionBase.AddComponent<FrictionBase>();
        slipperyBase = Platform("SlipperyBase");
        slipperyBase.AddComponent<SlipperyBase>();

        camera = Make("Camera", Vector3.zero);
        camera.AddComponent<Camera>();
        camera.AddComponent<Camera_>();
        remainingPlatformsMessage = Make("RemainingPlatformsMessage", Vector3.zero);
        remainingPlatformsMessage.AddComponent<Canvas>();
        remainingPlatformsMessage.AddComponent<RemainingPlatformsMessage>();
        Make("Text", Vector3.zero, remainingPlatformsMessage.transform).AddComponent<TextMeshProUGUI>();
        munition = Make("Munition", Vector3.zero);
        munition.AddComponent<Munition>();
        munition.AddComponent<MeshRenderer>();
        sunLight = Make("Sun", Vector3.zero);
        // The ground is 100 by 100 and centred 0.5 down, so its top face lies at the object's own
        // y.
        ground = Box("Ground", Vector3.zero, new Vector3(100, 1, 100));
        ground.GetComponent<BoxCollider>().center = new Vector3(0, -0.5f, 0);
        skybox = new Material { name = "Skybox" };
    }

    private static GameObject Platform(string name)
    {
        // The collider stays one unit; localScale is what makes each platform 0.3 wide and deep
        // and 0.05 thick.
        GameObject platform = Box(name, Vector3.zero, Vector3.one);
        platform.transform.localScale = new Vector3(0.3f, 0.05f, 0.3f);
        return platform;
    }

    /// <summary>
    /// Scene 0 holds only the main menu, a LevelChanger copy for Program's "click Play" to find,
    /// and a camera one up and five back.
    /// </summary>
    private static void Menu()
    {
        MainMenu mainMenu = Make("MainMenu", Vector3.zero).AddComponent<MainMenu>();
        mainMenu.audioManagerPrefab = audioManager;
        mainMenu.skyboxPrefab = skybox;
        Object.Instantiate(levelChanger);
        GameObject menuCamera = Make("Main Camera", new Vector3(0, 1, -5));
        menuCamera.AddComponent<Camera>();
        menuCamera.AddComponent<scr_camera>().rotate_amount = 6;
    }

    /// <summary>
    /// The ScriptCaller first, then a floor whose top is at the spawn, the exit ahead along the walk
    /// axis, and the scene's own objects off the path to it.
    /// </summary>
    private static void Level(int index)
    {
        // The ScriptCaller is made first because Engine.Load sends Awake over the scene's new
        // objects in creation order. That way ScriptCaller gets Awake before any other object of
        // the level.
        ScriptCaller caller = Make("ScriptCaller", Vector3.zero).AddComponent<ScriptCaller>();
        caller.playerPrefab = player;
        caller.levelChangerPrefab = levelChanger;
        caller.audioManagerPrefab = audioManager;
        caller.settingsMenuPrefab = settingsMenu;
        caller.eventSystemPrefab = eventSystem;
        caller.throwerPrefab = thrower;
        caller.bounceBasePrefab = bounceBase;
        caller.frictionBasePrefab = frictionBase;
        caller.slipperyBasePrefab = slipperyBase;
        caller.cameraPrefab = camera;
        caller.remainingPlatformsMessagePrefab = remainingPlatformsMessage;
        caller.munitionPrefab = munition;
        caller.sunLightPrefab = sunLight;
        caller.groundPrefab = ground;
        caller.skyboxPrefab = skybox;

        Vector3 spawn = spawns[index];
        if (index <= 8) {
            // For scenes 1 to 8, the floor is 1 wide with its top at spawn height, running 1.5
            // behind the spawn and front units ahead. With front 2 it is 3.5 deep and centred 0.25
            // ahead, spanning spawn z -1.5 to +2, with the exit 1.5 ahead. Scene 8, with front
            // 0.5, spans -1.5 to +0.5.
            float front = index == 8 ? 0.5f : 2;
            Box("Floor", spawn + new Vector3(0, -0.5f, (front - 1.5f) / 2), new Vector3(1, 1, front + 1.5f));
            Make("ExitPoint", index == 8 ? new Vector3(0, -0.3f, 5.6f) : spawn + new Vector3(0, 0, 1.5f)).AddComponent<ExitPoint>();
        }
        else {
            // Scenes 9 and 10 get a 3 deep floor and no ExitPoint here. Scene 9's floor is 12 long
            // and centred on the spawn; scene 10's is 20 long and shifted 6 along x, spanning x
            // 35.25 to 55.25.
            Box("Floor", spawn + new Vector3(index == 9 ? 0 : 6, -0.5f, 0), new Vector3(index == 9 ? 12 : 20, 1, 3));
        }
        // Scenes 3 and 5 have no case, so they hold only the floor and the exit.
        switch (index) {
            case 1:
                // The stairs stand at z -4.2, 0.9 behind the spawn at -3.3, with the cheat trigger
                // between them at -3.8.
                Stairs(new Vector3(0, 0.93f, -4.2f), -0.1f);
                Box("CheatActivator", new Vector3(0, 0.93f, -3.8f), new Vector3(1, 0.24f, 0.1f), true).AddComponent<CheatActivator>();
                break;
            case 2:
                Make("ThrowerDrop", new Vector3(0, 0, -0.2f)).AddComponent<ThrowerDrop>();
                GameObject key = Box("Key", new Vector3(0, 0.025f, -0.8f), new Vector3(0.05f, 0.05f, 0.05f));
                key.AddComponent<Rigidbody>();
                key.AddComponent<Key>();
                Make("CageDoor", new Vector3(0, 0, -0.5f)).AddComponent<CageDoor>().key = key;
                break;
            case 4:
                // The 0.24 tall trigger centred at 0.12 rises from y 0 across the floor's full
                // width, 0.7 behind the spawn. The fire and spray at x 1 lie outside the floor,
                // which covers x -0.5 to 0.5.
                Box("KillerObject", new Vector3(0, 0.12f, -1), new Vector3(1, 0.24f, 0.1f), true).AddComponent<KillerObject>();
                GameObject fire = Box("Fire", new Vector3(1, 0.1f, -0.3f), new Vector3(0.2f, 0.2f, 0.2f));
                fire.AddComponent<ParticleSystem>();
                fire.AddComponent<ExtinguishableFire>();
                GameObject spray = Make("Spray", new Vector3(1, 0.1f, -1.3f));
                spray.AddComponent<ParticleSystem>();
                spray.AddComponent<ParticleCollision>();
                Make("Decal", new Vector3(0.5f, 0, 0)).AddComponent<DecalDestroyer>();
                break;
            case 6:
                // Centred at y -0.33, the trigger spans -0.45 to -0.21, so it stands on the floor
                // top at the spawn's -0.45, 0.7 behind the spawn.
                Box("KillerObject", new Vector3(0.03f, -0.33f, 1.6f), new Vector3(1, 0.24f, 0.1f), true).AddComponent<KillerObject>();
                break;
            case 7:
                GameObject securityCamera = Make("SecurityCamera", new Vector3(1, 1.45f, -5.5f));
                // Euler(0, -90, 0) turns forward (0, 0, 1) into (-1, 0, 0), so the camera at x 1
                // faces back toward the floor strip around x 0.
                securityCamera.transform.rotation = Quaternion.Euler(0, -90, 0);
                securityCamera.AddComponent<Camera>();
                securityCamera.AddComponent<SecurityCamera>();
                Box("Parede", new Vector3(0.2f, 1.45f, -4.8f), new Vector3(0.05f, 1, 0.6f));
                break;
            case 8:
                // The offset here is +0.1, the opposite of scene 1's, so the stairs' collider lies
                // past the floor's far end at z 5.5.
                Stairs(new Vector3(0, 0, 5.6f), 0.1f);
                break;
            case 9:
                Make("ExitPoint", new Vector3(-3, -4.4f, 5.75f)).AddComponent<ExitPoint>();
                // The 0.4 tall collider centred 0.2 up puts the boss's base on the floor top at y
                // -4.4. The boss stands 5 along x from the spawn, 8 from the exit at x -3.
                GameObject boss = Box("Boss", new Vector3(5, -4.4f, 5.75f), new Vector3(0.3f, 0.4f, 0.3f));
                boss.GetComponent<BoxCollider>().center = new Vector3(0, 0.2f, 0);
                boss.AddComponent<Rigidbody>();
                boss.AddComponent<Boss>();
                Make("BossModel", Vector3.zero, boss.transform).AddComponent<Animator>();
                Make("Audio Source", new Vector3(0, -4, 5.75f)).AddComponent<AudioSource>().clip = new AudioClip("Siren");
                break;
            case 10:
                GameObject ending = Make("Ending", new Vector3(40.5f, -1.5f, 5.75f));
                for (int i = 0; i < 2; i++) {
                    // The two auxiliaries sit at world (41, -1.5, 5.25) and (41, -1.5, 6.25), each
                    // with its Animator two levels down under Armature and Model.
                    GameObject auxiliary = Make("Auxiliary" + (i + 1), new Vector3(0.5f, 0, i == 0 ? -0.5f : 0.5f), ending.transform);
                    Make("Model", Vector3.zero, Make("Armature", Vector3.zero, auxiliary.transform).transform).AddComponent<Animator>();
                }
                ending.AddComponent<Ending>();
                break;
        }
    }

    /// <summary>Stairs with a solid face on the side away from the floor, that the player stops against.</summary>
    private static void Stairs(Vector3 position, float faceOffset)
    {
        // The 0.1 deep collider is shifted along z by its own full depth, so it lies wholly on one
        // side of the stairs' origin: from z -4.35 to -4.25 in scene 1, and from 5.65 to 5.75 in
        // scene 8.
        GameObject stairs = Box("Stairs", position, new Vector3(1, 2, 0.1f));
        stairs.GetComponent<BoxCollider>().center = new Vector3(0, 0, faceOffset);
        stairs.AddComponent<Stairs>();
    }
}

/*
 * Builds each level at load time from prefab references held in static fields, and keeps state
 * that outlives scene loads, such as the player, camera, audio manager, restart flag and platform
 * count. Awake runs once per scene load and creates the ground, music, skybox, menu, player,
 * starting munitions, level changer, camera and message in that order. Update runs every frame.
 * Almost every choice keys on the active scene's build index: 0 plays menu music and 1 to 10 are
 * the levels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameMaster
{
    #region Variables
    public static Vector3 exitPoint;
    public static GameObject player;
    public static GameObject playerPrefab, levelChangerPrefab, audioManagerPrefab, settingsMenuPrefab, eventSystemPrefab, throwerPrefab, bounceBasePrefab, frictionBasePrefab, slipperyBasePrefab, cameraPrefab, remainingPlatformsMessagePrefab, munitionPrefab, sunLightPrefab, groundPrefab;
    public static Material skyboxPrefab;
    public static GameObject camera;
    public static AudioManager audioManager;
    public static GameObject optionsMenu;
    public static GameObject levelChanger;
    public static GameObject remainingPlatformsMessage;
    public static Vector3 cameraOffset;
    /// <summary>
    /// Set true by LevelChanger.ReloadLevel and false by FadeToNextLevel; it decides whether the
    /// platform count is restored from its checkpoint and which music restarts.
    /// </summary>
    public static bool hasThePlayerRestartedCurrentLevel = false;
    public static bool isCheatsEnabled = false;
    public static bool isTheAlarmRinging = false;
    public static GameObject persistentBaseofScene7, persistentBaseofScene8;
    public static AudioSource alarm;
    /// <summary>
    /// LevelChanger.OnFadeComplete quits the application instead of loading any index above this,
    /// and Ending targets this value plus one.
    /// </summary>
    public static readonly int lastLevelIndex = 10;
    public static class RemainingPlatforms
    {
        /// <summary>
        /// Static, so the count carries over between scenes; the checkpoint holds the value it had
        /// when the current level among scenes 1 to 6 was first entered.
        /// </summary>
        private static int numberOfPlatformsLeft;
        private static int numberOfPlatformsLeftCheckpoint;
        public static void Awake()
        {
            // Scene 0 clears the count, so a run started from there begins with nothing carried
            // over.
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                numberOfPlatformsLeft = 0;
            }
            else if (SceneManager.GetActiveScene().buildIndex <= 6)
            {
                // A first entry records the carried-over count as the checkpoint, and a reload
                // puts it back, undoing any change made since the level was entered.
                if (!hasThePlayerRestartedCurrentLevel)
                {
                    numberOfPlatformsLeftCheckpoint = numberOfPlatformsLeft;
                }
                else
                {
                    numberOfPlatformsLeft = numberOfPlatformsLeftCheckpoint;
                }
            }
            else
            {
                // From scene 7 on nothing carries over: the count restarts at 0, and a kept base
                // object is destroyed only on entering the scene it belongs to.
                numberOfPlatformsLeft = 0;
                if(persistentBaseofScene7 != null)
                {
                    if(SceneManager.GetActiveScene().buildIndex == 7)
                    {
                        GameObject.Destroy(persistentBaseofScene7);
                        persistentBaseofScene7 = null;
                    }
                }
                if (persistentBaseofScene8 != null)
                {
                    if (SceneManager.GetActiveScene().buildIndex == 8)
                    {
                        GameObject.Destroy(persistentBaseofScene8);
                        persistentBaseofScene8 = null;
                    }
                }
            }
            // Tops the count up to the scene's StartSet value by dropping munitions near the
            // player, so SetPlayer must have run first. Example: entering scene 5 with 1 left
            // gives 4 - 1 = 3 drops, and with 4 or more there are none. DropMunition itself leaves
            // the count unchanged.
            if (numberOfPlatformsLeft < GameMaster.RemainingPlatforms.StartSet())
            {
                for (int i = GameMaster.RemainingPlatforms.StartSet() - numberOfPlatformsLeft; i > 0; i--)
                {
                    GameMaster.RemainingPlatforms.DropMunition();
                }
            }
        }
        public static void IncrementNumberOfPlatformsLeft()
        {
            numberOfPlatformsLeft++;
        }
        public static void DecrementNumberOfPlatformsLeft()
        {
            numberOfPlatformsLeft--;
            
        }
        public static int GetNumberOfPlatformsLeft()
        {
            return numberOfPlatformsLeft;
        }
        public static void SetNumberOfPlatformsLeft(int numberOfPlatformsLeft)
        {
            GameMaster.RemainingPlatforms.numberOfPlatformsLeft = numberOfPlatformsLeft;
        }
        /// <summary>
        /// Gives the starting count per build index. Scene 0 and any index outside 1 to 10 take the
        /// default of 1, so scene 0, whose count Awake sets to 0, gets one drop.
        /// </summary>
        public static int StartSet()
        {
            switch (SceneManager.GetActiveScene().buildIndex)
            {
                case 1:
                    return 0;
                case 2:
                    return 0;
                case 3:
                    return 2;
                case 4:
                    return 1;
                case 5:
                    return 4;
                case 6:
                    return 2;
                case 7:
                    return 1;
                case 8:
                    return 0;
                case 9:
                    return 0;
                case 10:
                    return 0;
                default:
                    return 1;
            }
        }
        public static void DropMunition()
        {
            float normOffset;
            Vector2 offset;
            Vector3 newMunitionPos;
            // Scenes 1 and 10 place the munition closer to the player than the other scenes do.
            switch (SceneManager.GetActiveScene().buildIndex)
            {
                case 1:
                case 10:
                    normOffset = 0.1f;
                    break;
                default:
                    normOffset = 0.2f;
                    break;
            }
            // Normalizing the random point gives a unit direction in the XZ plane, so the munition
            // lands normOffset from the player and 0.1 above it. Example: direction (0.6, 0.8)
            // with 0.2 gives offsets of 0.12 on x and 0.16 on z.
            offset = normOffset * Random.insideUnitCircle.normalized;
            newMunitionPos = new Vector3(
                GameMaster.player.transform.position.x + offset.x,
                GameMaster.player.transform.position.y + 0.1f,
                GameMaster.player.transform.position.z + offset.y);
            GameObject.Instantiate(GameMaster.munitionPrefab, newMunitionPos, Quaternion.identity);
        }
    }
    #endregion


    #region Methods
    /// <summary>
    /// The prefab fields must already be filled, as ScriptCaller does, and SetPlayer must come
    /// before RemainingPlatforms.Awake, whose drops read GameMaster.player.
    /// </summary>
    public static void Awake()
    {
        SetGround();
        SetAudioManager();
        SetSkybox();
        SetOptionsMenu();
        SetPlayer();
        GameMaster.RemainingPlatforms.Awake();
        SetLevelChanger();
        SetCamera();
        SetRemainingPlatformsMessage();
    }
    private static void SetPlayer()
    {
        Vector3 playerPos;
        Quaternion playerRot;
        // Sets the spawn point per scene; scenes 9 and 10 keep the default facing, and every other
        // index turns 90 degrees about the vertical axis.
        switch (SceneManager.GetActiveScene().buildIndex)
        {
            case 1:
                playerPos = new Vector3(0, 0.81f, -3.3f);
                playerRot = Quaternion.identity * Quaternion.Euler(Vector3.up * 90);
                break;
            case 2:
                playerPos = new Vector3(0, 0, 0.3f);
                playerRot = Quaternion.identity * Quaternion.Euler(Vector3.up * 90);
                break;
            case 3:
                playerPos = new Vector3(1, 2, 3.5f);
                playerRot = Quaternion.identity * Quaternion.Euler(Vector3.up * 90);
                break;
            case 4:
                playerPos = new Vector3(0, 0, -0.3f);
                playerRot = Quaternion.identity * Quaternion.Euler(Vector3.up * 90);
                break;
            case 5:
                playerPos = new Vector3(0.2f, -0.45f, -1.7f);
                playerRot = Quaternion.identity * Quaternion.Euler(Vector3.up * 90);
                break;
            case 6:
                playerPos = new Vector3(0.03f, -0.45f, 2.3f);
                playerRot = Quaternion.identity * Quaternion.Euler(Vector3.up * 90);
                break;
            case 7:
                playerPos = new Vector3(0, 1.32f, -4.25f);
                playerRot = Quaternion.identity * Quaternion.Euler(Vector3.up * 90);
                break;
            case 8:
                playerPos = new Vector3(0, 0, 5);
                playerRot = Quaternion.identity * Quaternion.Euler(Vector3.up * 90);
                break;
            case 9:
                playerPos = new Vector3(0, -4.4f, 5.75f);
                playerRot = Quaternion.identity;
                break;
            case 10:
                playerPos = new Vector3(39.25f, -1.5f, 5.75f);
                playerRot = Quaternion.identity;
                break;
            default:
                playerPos = Vector3.zero;
                playerRot = Quaternion.identity * Quaternion.Euler(Vector3.up * 90);
                break;
        }
        // The root and its Rigidbody are spawned unrotated, and only the first child receives the
        // facing chosen above.
        player = GameObject.Instantiate(GameMaster.playerPrefab, playerPos, Quaternion.identity);
        player.transform.GetChild(0).gameObject.transform.rotation = playerRot;
        // From scene 3 onward the two meshes at child path 0/1/0 and 0/1/1 are shown, and scenes 0
        // to 2 hide them. The prefab hierarchy must keep that shape or GetChild throws.
        if (SceneManager.GetActiveScene().buildIndex >= 3)
        {
            player.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
            player.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            player.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            player.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
        }
        // Scenes up to 8 lock movement along x, leaving the y-z plane, and scenes 9 and above lock
        // z, leaving the x-y plane; rotation is frozen in both cases.
        if(SceneManager.GetActiveScene().buildIndex <= 8)
        {
            player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;
        }
        else
        {
            player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        }
    }
    private static void SetLevelChanger()
    {
        levelChanger = GameObject.Instantiate(GameMaster.levelChangerPrefab, Vector3.zero, Quaternion.identity);
    }
    private static void SetCamera()
    {
        // The camera starts at the origin turned -90 degrees about up; in scene 10 a further 180
        // is added below, ending at +90.
        camera = GameObject.Instantiate(GameMaster.cameraPrefab, Vector3.zero, Quaternion.identity * Quaternion.Euler(Vector3.up * (-90)));
        // cameraOffset is only stored here for other code to read; this method never moves the
        // camera by it.
        switch (SceneManager.GetActiveScene().buildIndex)
        {
            case 1:
                GameMaster.cameraOffset = new Vector3(1f, 0.18f, 0f);
                break;
            case 2:
                GameMaster.cameraOffset = new Vector3(0.4f, 0.18f, 0f);
                break;
            case 3:
                GameMaster.cameraOffset = new Vector3(1f, 0.18f, 0f);
                break;
            case 4:
                GameMaster.cameraOffset = new Vector3(0.4f, 0.18f, 0f);
                break;
            case 5:
                GameMaster.cameraOffset = new Vector3(0.7f, 0.18f, 0f);
                break;
            case 6:
                GameMaster.cameraOffset = new Vector3(0.4f, 0.18f, 0f);
                break;
            case 7:
                GameMaster.cameraOffset = new Vector3(1f, 0.18f, 0f);
                break;
            case 8:
                GameMaster.cameraOffset = new Vector3(1f, 0.18f, 0f);
                break;
            case 9:
                GameMaster.cameraOffset = new Vector3(0.3f, 0.18f, 0f);
                break;
            case 10:
                GameMaster.cameraOffset = new Vector3(-1f, 0.18f, 0f);
                break;
            default:
                GameMaster.cameraOffset = new Vector3(1f, 0.18f, 0f);
                break;
        }
        if(SceneManager.GetActiveScene().buildIndex == 10)
        {
            camera.transform.Rotate(Vector3.up, 180);
        }
    }
    private static void SetRemainingPlatformsMessage()
    {
        remainingPlatformsMessage = GameObject.Instantiate(GameMaster.remainingPlatformsMessagePrefab, Vector3.zero, Quaternion.identity);
    }
    public static void SetAudioManager()
    {
        // The prefab is instantiated only while no manager is known; AudioManager's
        // DontDestroyOnLoad keeps that object, so later loads reuse it.
        if (audioManager == null)
        {
            audioManager = GameObject.Instantiate(GameMaster.audioManagerPrefab, Vector3.zero, Quaternion.identity).GetComponent<AudioManager>();
        }
        // Scene 0 plays Menu. Scene 1, or a reload of any scene below 9, stops all three tracks
        // and restarts Theme, except in scene 5, which stays silent. Fresh entries to scenes 2 to
        // 4, 7 and 8 change nothing, so the previous music continues.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            audioManager.Play("Menu");
        }
        else if (SceneManager.GetActiveScene().buildIndex == 1 || (SceneManager.GetActiveScene().buildIndex < 9 && GameMaster.hasThePlayerRestartedCurrentLevel))
        {
            audioManager.Stop("Menu");
            audioManager.Stop("Alarm");
            audioManager.Stop("Theme");
            if (SceneManager.GetActiveScene().buildIndex != 5)
            {
                audioManager.Play("Theme");
            }
        }
        else if (SceneManager.GetActiveScene().buildIndex == 5)
        {
            // A fresh entry to scene 5 silences Theme, and a fresh entry to scene 6 brings it
            // back.
            audioManager.Stop("Theme");
        }
        else if (SceneManager.GetActiveScene().buildIndex == 6)
        {
            audioManager.Play("Theme");
        }
        else if (SceneManager.GetActiveScene().buildIndex == 9)
        {
            // A reload of scene 9 also lands here because the earlier branch needs an index below
            // 9; stopping Boss before playing it starts the track over.
            audioManager.Stop("Theme");
            audioManager.Stop("Boss");
            audioManager.Stop("Shot");
            audioManager.Play("Boss");
            if (alarm != null)
            {
                alarm.Stop();
            }
        }
        else if (SceneManager.GetActiveScene().buildIndex == 10)
        {
            // Boss keeps playing on a reload of scene 10 and stops only on the first arrival.
            if (!GameMaster.hasThePlayerRestartedCurrentLevel)
            {
                audioManager.Stop("Boss");
            }
        }
    }
    public static void SetSkybox()
    {
        RenderSettings.skybox = skyboxPrefab;
    }
    public static void SetOptionsMenu()
    {
        optionsMenu = GameObject.Instantiate(GameMaster.settingsMenuPrefab);
        // A new settings menu and event system are created on every scene load.
        GameObject.Instantiate(GameMaster.eventSystemPrefab);
    }
    public static void Update()
    {
        // Three seconds into scene 9 the alarm starts, and isTheAlarmRinging blocks repeats while
        // it stays true. This needs a scene object named exactly Audio Source that has an
        // AudioSource, and the stored reference lets SetAudioManager stop the alarm on a scene 9
        // reload.
        if(SceneManager.GetActiveScene().buildIndex == 9 && Time.timeSinceLevelLoad > 3f && !GameMaster.isTheAlarmRinging)
        {
            GameMaster.alarm = GameObject.Find("Audio Source").GetComponent<AudioSource>();
            GameMaster.alarm.Play();
            GameMaster.isTheAlarmRinging = true;
        }
    }

    public static void SetGround()
    {
        if(SceneManager.GetActiveScene().buildIndex >= 8)
        {
            // From scene 8 on, lays 21 ground tiles at x from -1000 to 1000 in steps of 100 (i =
            // -10 gives -1000), all at y -4.499 and z 5.75.
            for(int i = -10; i <= 10; i++)
            {
                GameObject.Instantiate(groundPrefab, new Vector3(100 * i, -4.499f, 5.75f), Quaternion.identity);
            }
        }
    }
    #endregion
}

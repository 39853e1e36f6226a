using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh in the example's menu, with the static state of a new run,
/// then loads scenes and steps frames of 1/60 s with axes held, as the example host does.
/// </summary>
public abstract class Game
{
    protected Game()
    {
        GameMaster.hasThePlayerRestartedCurrentLevel = false;
        GameMaster.isCheatsEnabled = false;
        GameMaster.isTheAlarmRinging = false;
        GameMaster.RemainingPlatforms.SetNumberOfPlatformsLeft(0);
        typeof(RemainingPlatformsMessage).GetField("isVisible", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Scenes.Register();
        Engine.Start();
    }

    /// <summary>Loads the scene at the end of a frame, then runs its first frame.</summary>
    protected static void Load(int index)
    {
        SceneManager.LoadScene(index);
        Run(2);
    }

    /// <summary>Runs frames with axes held, written as "Horizontal=1 Jump=1".</summary>
    protected static void Run(int frames, string axes = "")
    {
        foreach (string axis in axes.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) {
            Input.axes[axis.Split('=')[0].Replace('_', ' ')] = float.Parse(axis.Split('=')[1], CultureInfo.InvariantCulture);
        }
        for (int i = 0; i < frames && !Engine.hasQuit; i++) {
            Engine.Step();
        }
        Input.axes.Clear();
    }

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;
    protected static Vector3 PlayerAt => GameMaster.player.transform.position;
    protected static Rigidbody PlayerBody => GameMaster.player.GetComponent<Rigidbody>();
    protected static Animator Model => GameMaster.player.transform.GetChild(0).GetChild(0).GetComponent<Animator>();
    protected static int Platforms => GameMaster.RemainingPlatforms.GetNumberOfPlatformsLeft();

    protected static bool Playing(string clip) =>
        Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);

    protected static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
}

// The host's part: starts the game in scene 0 and plays it from commands typed one a line, in
// place of the engine's window, buttons and keys. See README.md for the commands.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Scenes.Register has to run before Engine.Start, because Start loads scene 0 by calling
    /// Engine.scenes[0]. The loop ends at the end of input or once Application.Quit has set
    /// Engine.hasQuit.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Engine.SceneLoaded += index => Console.WriteLine("Loaded scene " + index + ".");
        Engine.Start();
        string line;
        while (!Engine.hasQuit && (line = Console.ReadLine()) != null) {
            // Empty entries are dropped, so runs of spaces make no empty words and a blank line
            // prints nothing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0) {
                Console.WriteLine(Run(words));
            }
        }
    }

    /// <summary>
    /// A leading whole number runs that many frames with the listed axes held. For example, "60
    /// Vertical=1" plays one second of Engine.Step's 1/60 s frames with Vertical at 1 and then
    /// prints Status. Every other command is matched word for word.
    /// </summary>
    private static string Run(string[] words)
    {
        string command = string.Join(" ", words);
        if (int.TryParse(words[0], out int frames)) {
            foreach (string axis in words.Skip(1)) {
                string[] pair = axis.Split('=');
                if (pair.Length != 2 || !Number(pair[1], out float value)) {
                    // Pairs earlier in the same command are already stored, so the axes are
                    // cleared before replying, which keeps them from leaking into the next
                    // command.
                    Input.axes.Clear();
                    return "Unknown command here: " + command;
                }
                // Words are split on spaces, so an underscore stands for a space: "Mouse_X=0.5"
                // sets the axis "Mouse X".
                Input.axes[pair[0].Replace('_', ' ')] = value;
            }
            for (int i = 0; i < frames && !Engine.hasQuit; i++) {
                Engine.Step();
            }
            // Axes last only for this command; afterwards Input.GetAxis gives 0 again.
            Input.axes.Clear();
            return Status();
        }
        // This is null when no SettingsMenu exists, and then Restart, Quit and quality fall
        // through to the unknown-command reply.
        SettingsMenu settings = UnityEngine.Object.FindObjectsOfType<SettingsMenu>().FirstOrDefault();
        if (words[0] == "mouse" && words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y)) {
            Input.mousePosition = new Vector3(x, y, 0);
            return "Mouse at " + Input.mousePosition + ".";
        }
        if (command == "click Play") {
            UnityEngine.Object.FindObjectsOfType<LevelChanger>().First().FadeToNextLevel();
            return "Play clicked.";
        }
        if (command == "click Restart" && settings != null) {
            settings.Restart();
            return "Restart clicked.";
        }
        if (command == "click Quit" && settings != null) {
            settings.Quit();
            return "Quit clicked.";
        }
        if (words[0] == "quality" && words.Length == 2 && int.TryParse(words[1], out int quality) && settings != null) {
            settings.SetQuality(quality);
            // This reads back the level QualitySettings holds, so the reply shows what SetQuality
            // stored rather than what was typed.
            return "Quality set to " + QualitySettings.GetQualityLevel() + ".";
        }
        if (words[0] == "show" && words.Length > 1) {
            return Show(string.Join(" ", words.Skip(1)));
        }
        if (words[0] == "type" && words.Length == 3) {
            // Any second word other than "phone" picks the digit validator.
            TMP_InputValidator validator = words[1] == "phone" ? new TMP_PhoneNumberValidator() : (TMP_InputValidator)new TMP_DigitValidator();
            string text = "";
            int caret = 0;
            // Each character is offered as if typed into a field that starts empty with the caret
            // at 0. Validate can change both text and caret through ref, and the final text is
            // what the field would show.
            foreach (char ch in words[2]) {
                validator.Validate(ref text, ref caret, ch);
            }
            return "Field reads \"" + text + "\".";
        }
        return "Unknown command here: " + command;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same in every locale; a comma as the decimal
    /// separator is refused.
    /// </summary>
    private static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>Scene, time, player, the platforms message and the sounds playing.</summary>
    private static string Status()
    {
        // The player is found by the name Engine.Clone gives an instance of the Jogador prefab.
        GameObject player = GameObject.Find("Jogador(Clone)");
        RemainingPlatformsMessage message = UnityEngine.Object.FindObjectsOfType<RemainingPlatformsMessage>().FirstOrDefault();
        string hud = "no HUD";
        if (message != null) {
            TextMeshProUGUI text = message.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            // Colours are compared exactly, so anything other than exactly Color.red, Color.green
            // or Color.gray is reported as white.
            string colour = text.color.Equals(Color.red) ? "red" : text.color.Equals(Color.green) ? "green" : text.color.Equals(Color.gray) ? "grey" : "white";
            hud = message.GetComponent<Canvas>().enabled ? "HUD \"" + text.text + "\" " + colour : "HUD hidden";
        }
        string sounds = string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
        return "scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + " | t " + Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture) + " s | player " +
            (player == null ? "none" : player.transform.position.ToString()) + " | " + hud + " | playing: " + (sounds == "" ? "nothing" : sounds);
    }

    private static string Show(string name)
    {
        GameObject gameObject = GameObject.Find(name);
        if (gameObject == null) {
            return name + ": none";
        }
        // Skip(1) leaves out the first component, which for a Unity GameObject is its Transform,
        // already shown as position and angles. AudioSource is tested before Behaviour because it
        // derives from Behaviour and would otherwise be reported only as on or off.
        string components = string.Join(", ", gameObject.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name + (
            c is AudioSource audio ? (audio.isPlaying ? " playing" : " stopped") :
            c is ParticleSystem particles ? (particles.isPlaying ? " playing" : " stopped") :
            c is Behaviour behaviour ? (behaviour.enabled ? " on" : " off") :
            c is Renderer renderer ? (renderer.enabled ? " on" : " off") :
            c is Collider collider ? (collider.enabled ? " on" : " off") : "")));
        return name + ": at " + gameObject.transform.position + ", turned " + gameObject.transform.eulerAngles + "; " + components;
    }
}

using TMPro;
using UnityEngine;

public class SettingsMenu : MonoBehaviour
{
    private float timerToChangeVisibility;

    // Start is called before the first frame update
    public void Start()
    {
        timerToChangeVisibility = 0;
    }

    // Update is called once per frame
    public void Update()
    {
        timerToChangeVisibility -= Time.deltaTime;
        // The 0.5 s cooldown keeps a held Pause key from flickering the menu.
        if (timerToChangeVisibility <= 0 && Input.GetAxis("Pause") == 1) {
            timerToChangeVisibility = 0.5f;
            GetComponent<Canvas>().enabled = !GetComponent<Canvas>().enabled;
        }

        // Relies on child order: third child, then its second child, is the quality dropdown.
        GameObject Canvas_SettingsMenu = transform.GetChild(2).gameObject;
        GameObject Dropdown_Quality = Canvas_SettingsMenu.transform.GetChild(1).gameObject;
        // Resyncs every frame so the dropdown always reflects the active quality level.
        Dropdown_Quality.GetComponent<TMP_Dropdown>().value = QualitySettings.GetQualityLevel();
    }

    public void SetQuality(int qualityIndex) {
        QualitySettings.SetQualityLevel(qualityIndex);
    }

    public void Restart() {
        GameMaster.levelChanger.GetComponent<LevelChanger>().ReloadLevel(true);
    }

    public void Quit() {
        // No scene comes after the last level, so the fade ends in LevelChanger quitting the game.
        GameMaster.levelChanger.GetComponent<LevelChanger>().FadeToLevel(GameMaster.lastLevelIndex + 1, true);
    }
}

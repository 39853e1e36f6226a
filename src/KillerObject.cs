/*
 * When any collider enters this trigger, the current level reloads through LevelChanger. Only
 * scenes with build index 4 or 6 play the "Hot" sound and pass true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KillerObject : MonoBehaviour {
    private void OnTriggerEnter(Collider other) {
        int actualSceneIndex = SceneManager.GetActiveScene().buildIndex;

        if (actualSceneIndex == 4 || actualSceneIndex == 6) {
            GameMaster.audioManager.Play("Hot");
            GameMaster.levelChanger.GetComponent<LevelChanger>().ReloadLevel(true);
        } else {
            GameMaster.levelChanger.GetComponent<LevelChanger>().ReloadLevel(false);
        }
    }
}

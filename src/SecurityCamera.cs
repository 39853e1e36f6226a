/*
 * Each frame until the alarm has rung, this object's Camera looks for a part of the player, child
 * 0, then 0, then 1. It counts as seen if its renderer's bounds centre is in front of the camera
 * and inside the screen, and the line to it is clear. On sight, the theme stops, the alarm plays
 * and the level reloads with true. The flag makes this happen once.
 */
using UnityEngine;

public class SecurityCamera : MonoBehaviour {
    private bool isTheAlarmRinging;

    void Update() {
        if (!this.isTheAlarmRinging && IsInView(gameObject, GameMaster.player.transform.GetChild(0).transform
            .GetChild(0).transform.GetChild(1).gameObject)) {

            GameMaster.audioManager.Stop("Theme");
            GameMaster.audioManager.Play("Alarm");
            GameMaster.levelChanger.GetComponent<LevelChanger>().ReloadLevel(true);

            this.isTheAlarmRinging = true;
        }
    }

    private bool IsInView(GameObject origin, GameObject toCheck) {
        Camera camera = gameObject.GetComponent<Camera>();
        Vector3 pointOnScreen = camera.WorldToScreenPoint(toCheck.GetComponentInChildren<Renderer>().bounds.center);
        // A negative z means the point is behind the camera.
        if (pointOnScreen.z < 0) {
            return false;
        }

        // The bounds are measured against Screen.width and Screen.height, which are the pixel size
        // of the full screen.
        if ((pointOnScreen.x < 0) || (pointOnScreen.x > Screen.width) || (pointOnScreen.y < 0)
            || (pointOnScreen.y > Screen.height)) {

            return false;
        }

        RaycastHit hit;
        // A linecast that hits nothing also counts as a clear view, and the method then returns
        // true.
        if (Physics.Linecast(camera.transform.position, toCheck.GetComponentInChildren<Renderer>().bounds.center,
            out hit)) {

            // Only a first hit on an object named "Jogador(Clone)" keeps the view. Any other
            // collider in between hides the target.
            if (hit.transform.name != "Jogador(Clone)") {
                return false;
            }
        }

        return true;
    }
}

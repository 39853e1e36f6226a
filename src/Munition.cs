/*
 * Lets the player collect the object with the Secundary axis from within 0.4 units. The press
 * calls Catch. Once 1.18 s have passed with the player still within 0.4, the remaining-platform
 * count is incremented and the object destroys itself.
 */
using UnityEngine;

public class Munition : MonoBehaviour {
    private GameObject player;
    
    private float timerToHold;

    private bool isThePlayerWaitingToHold;

    // Start is called before the first frame update
    void Start() {
        this.player = GameMaster.player;
        this.timerToHold = 0;
        this.isThePlayerWaitingToHold = false;
    }

    // Update is called once per frame
    void Update() {
        float distance = (this.transform.position - this.player.transform.position).magnitude;
        if (Input.GetAxis("Secundary") == 1 && distance < 0.4 && !this.isThePlayerWaitingToHold) {
            this.player.GetComponent<Player>().Catch();
            this.isThePlayerWaitingToHold = true;
            this.timerToHold = 1.18f;
        }

        // The waiting flag is never cleared. If the player was too far when the timer ran out,
        // stepping back within 0.4 later collects at once, with no new press.
        if (this.isThePlayerWaitingToHold) {
            this.timerToHold -= Time.deltaTime;
            if (this.timerToHold < 0 && distance < 0.4) {
                GameMaster.RemainingPlatforms.IncrementNumberOfPlatformsLeft();
                Destroy(this.gameObject);
            }
        }
    }
}

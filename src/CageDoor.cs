/*
 * Swings a door open or shut when the player stands close, holds the key object and presses the
 * Primary axis. Each frame CheckOpenCage may flip the open flag, then Open or Close turns the door
 * one step toward its limit. Turn keeps currentAngle equal to the total rotation applied.
 */
using UnityEngine;

public class CageDoor : MonoBehaviour {              
    public GameObject key;

    private GameObject player;

    /// <summary>
    /// Degrees. Together with openingTime it sets the swing speed: 100 / 2 = 50 degrees per second.
    /// </summary>
    public readonly float maximumAperture = 100;
    public readonly float openingTime = 2f;
    
    private bool open;
    private float currentAngle;

    private float timerToOpen;

    void Start() {
        this.player = GameMaster.player;

        this.open = false;
        this.currentAngle = 0;
        this.timerToOpen = 0;
    }

    void Update() {
        CheckOpenCage();

        if (this.open) {
            Open();
        } else {
            Close();
        }
    }


    public void CheckOpenCage() {
        this.timerToOpen -= Time.deltaTime;

        float distance = (this.player.transform.position - this.transform.position).magnitude;
          
        // A toggle restarts a cooldown of openingTime seconds, so holding the button does not flip
        // the door every frame. The key must be held at the moment of the press.
        if (Input.GetAxis("Primary") > 0 && this.timerToOpen <= 0 && distance < 0.3
            && this.key.GetComponent<Key>().GetIsHolding()) {

            this.open = !this.open;
            this.timerToOpen = this.openingTime;
        }
    }

    private void Open() {
        float turnDelta = this.maximumAperture * Time.deltaTime / this.openingTime;

        // This clamps the last step so currentAngle lands exactly on maximumAperture. For example,
        // at 98 degrees with a step of 3, only 2 degrees are turned.
        if (turnDelta + this.currentAngle > this.maximumAperture) {
            turnDelta = this.maximumAperture - this.currentAngle;
        }

        Turn(turnDelta);
    }

    private void Close() {
        float turnDelta = -1 * this.maximumAperture * Time.deltaTime / this.openingTime;

        // This is the mirror clamp, so closing stops at exactly 0 and never overshoots.
        if (turnDelta + this.currentAngle < 0) {
            turnDelta = -this.currentAngle;
        }

        Turn(turnDelta);
    }

    private void Turn(float turnDelta) {
        // The transform is turned by the negated delta about its up axis, while currentAngle
        // counts upward from 0 as the door opens.
        this.transform.Rotate(Vector3.up, -turnDelta);
        this.currentAngle += turnDelta;
    }
}

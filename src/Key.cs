/*
 * Lets the player pick up and drop a key with the Secundary axis. A press within 0.2 units first
 * calls the player's Catch and waits 1.18 s. The key becomes held only if the player is still that
 * close afterwards. While it is held, gravity and rotation are switched off and HoldKey pins it
 * beside the player every frame. Other scripts can read the held state through GetIsHolding.
 */
using UnityEngine;

public class Key : MonoBehaviour {
    public readonly float keyDistance = 0.1f;
    public readonly float keyFloatingHeight = 0.1f;

    private GameObject player;
    private Rigidbody rigidbodyComponent;

    private bool isThePlayerWaitingToHold;
    private bool isHolding;

    private float timerToHold;
    
    void Start() {
        this.player = GameMaster.player;
        this.rigidbodyComponent = this.GetComponent<Rigidbody>();
        this.isHolding = false;
        this.isThePlayerWaitingToHold = false;
        this.timerToHold = 0;
    }

    void Update() {
        CheckHoldKey();
        // These are set every frame from isHolding, so a dropped key falls and tumbles again at
        // once.
        this.rigidbodyComponent.useGravity = !this.isHolding;
        this.rigidbodyComponent.freezeRotation = this.isHolding;
        if (this.isHolding) {
            HoldKey();
        }
    }

    private void CheckHoldKey() {
        this.timerToHold -= Time.deltaTime;

        float distance = (this.transform.position - this.player.transform.position).magnitude;
        // A held key sits about 0.14 units from the player (0.1 up and 0.1 forward when forward is
        // horizontal), so a drop press also passes the 0.2 distance test.
        if (Input.GetAxis("Secundary") == 1 && distance < 0.2  && !this.isThePlayerWaitingToHold 
            && this.timerToHold <= 0) {

            if (!this.isHolding) {
                this.player.GetComponent<Player>().Catch();
                this.isThePlayerWaitingToHold = true;
                // During this wait, isThePlayerWaitingToHold blocks further presses. Afterwards
                // the else branch decides the outcome.
                this.timerToHold = 1.18f;
            } else {
                this.isHolding = false;
                // After a drop, presses are ignored for 0.5 s, so one long press cannot drop and
                // catch in a row.
                this.timerToHold = 0.5f;
            }

        } else if (this.isThePlayerWaitingToHold && this.timerToHold <= 0) {
            this.isThePlayerWaitingToHold = false;
            if (distance < 0.2) {
                this.isHolding = true;
            }
        }
    }

    private void HoldKey() {
        Transform directionObject = this.player.GetComponent<Player>().GetDirectionObject().transform;

        Vector3 floatingDisplacement = Vector3.up * this.keyFloatingHeight;
        // This uses the direction object's local rotation, so only its rotation relative to its
        // parent steers where the key hangs.
        Vector3 distance = directionObject.localRotation * Vector3.forward * this.keyDistance;
        this.transform.position = this.player.transform.position + floatingDisplacement + distance;
    }

    public bool GetIsHolding() {
        return this.isHolding;
    }
}

using System;
using UnityEngine;

public class Stairs : MonoBehaviour {
    private GameObject player;
    private Rigidbody playerRigidbodyComponent;
    private bool isThePlayerAtTheseStairs;
    
    void Start() {
        this.player = GameMaster.player;
        this.playerRigidbodyComponent = this.player.GetComponent<Rigidbody>();
    }

    void Update() {
        // Scaling drops x, keeps z, and shrinks y by 0.1. So the y limit of 0.05 means a real
        // height gap under 0.5, and the z limit 0.1 is unscaled.
        Vector3 newDifferenceVector;

        // The player's position is raised 0.12 before measuring.
        newDifferenceVector = this.transform.position - (this.player.transform.position + 0.12f * Vector3.up);
        newDifferenceVector.Scale(new Vector3(0, 0.1f, 1));
        if (Math.Abs(newDifferenceVector.z) < 0.1 && Math.Abs(newDifferenceVector.y) < 0.05 
            && player.GetComponent<Player>().IsGrounded()) {

            this.isThePlayerAtTheseStairs = true;
            this.player.GetComponent<Player>().SetIsClimbAllowed(true);
            this.playerRigidbodyComponent.useGravity = false;
        } else if (this.isThePlayerAtTheseStairs) {
            // Only the stairs that the player leaves give climbing and gravity back, so other
            // stairs in the level don't undo the ones in use.
            this.isThePlayerAtTheseStairs = false;
            this.player.GetComponent<Player>().SetIsClimbAllowed(false);
            this.playerRigidbodyComponent.useGravity = true;
        }
    }
}

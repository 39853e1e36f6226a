/*
 * Pushes the player away from this base when they collide with it. The push axis depends on where
 * the player sits in the base's local frame.
 */
using UnityEngine;

public class BounceBase : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision) {
        if (!collision.collider.name.Contains("Jogador")) {
            return;
        }
        // Converting to local space makes the box tests below follow the base's rotation and
        // scale.
        Vector3 playerRelativePosition = transform.InverseTransformPoint(GameMaster.player.transform.position + (Vector3.up * 0.12f));
        // Only positions inside the ±2, ±4, ±4/3 outer box are considered. Within it, three slabs
        // are tried in order, and a point in none of them gets no push.
        if (System.Math.Abs(playerRelativePosition.x) < 2 && System.Math.Abs(playerRelativePosition.y) < 4 && System.Math.Abs(playerRelativePosition.z) < 4f / 3) {
            // A thin slab in y and z pushes along local x, away from the side the player is on.
            if (System.Math.Abs(playerRelativePosition.x) < 2 && System.Math.Abs(playerRelativePosition.y) < 1 && System.Math.Abs(playerRelativePosition.z) < 1) {
                if (playerRelativePosition.x > 0f) {
                    Bounce(Vector3.right, collision);
                }
                else {
                    Bounce(Vector3.left, collision);
                }
            }
            else if (System.Math.Abs(playerRelativePosition.x) < 1 && System.Math.Abs(playerRelativePosition.y) < 4 && System.Math.Abs(playerRelativePosition.z) < 1) {
                if (playerRelativePosition.y > 0f) {
                    Bounce(Vector3.up, collision);
                }
                else {
                    Bounce(Vector3.down, collision);
                }
            }
            else if (System.Math.Abs(playerRelativePosition.x) < 1 && System.Math.Abs(playerRelativePosition.y) < 1 && System.Math.Abs(playerRelativePosition.z) < 4f / 3) {
                if (playerRelativePosition.z > 0f) {
                    Bounce(Vector3.forward, collision);
                }
                else {
                    Bounce(Vector3.back, collision);
                }
            }
        }
    }

    private void Bounce(Vector3 toImpulseLocalDirection, Collision collision) {
        Vector3 toImpulseWorldDirection = transform.TransformDirection(toImpulseLocalDirection);
        // Scaling the impulse by mass makes the velocity change equal the impact speed plus 0.5; a
        // hit at 3 units/s gives 3.5 units/s along the axis.
        GameMaster.player.GetComponent<Rigidbody>().AddForce(toImpulseWorldDirection * (collision.relativeVelocity.magnitude + 0.5f) * GameMaster.player.GetComponent<Rigidbody>().mass, ForceMode.Impulse);
    }
}

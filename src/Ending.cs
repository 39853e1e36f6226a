/*
 * Runs the closing sequence with two child figures. Until the player comes within 0.6 units of
 * this object, both figures turn on the spot to face the player. Reaching that distance starts the
 * ending once. From then on, each frame drives the player along x, turns both figures toward a yaw
 * of 180, keeps them level with or ahead of the player in x, and pulls the camera offset outward.
 */
using System;
using UnityEngine;

public class Ending : MonoBehaviour {
    GameObject auxiliary1;
    GameObject auxiliary2;

    private bool isOnEnding;

    void Start() {
        // Children 0 and 1 are taken as the two figures. Each figure's animated model sits at its
        // child 0, then child 0 again, and walkState 0 keeps them idle until the ending.
        auxiliary1 = transform.GetChild(0).gameObject;
        auxiliary2 = transform.GetChild(1).gameObject;

        GameObject auxiliaryModel;

        auxiliaryModel = auxiliary1.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
        auxiliaryModel.GetComponent<Animator>().SetInteger("walkState", 0);

        auxiliaryModel = auxiliary2.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
        auxiliaryModel.GetComponent<Animator>().SetInteger("walkState", 0);
    }

    void Update() {
        if (isOnEnding) {
            Vector3 playerVelocity = GameMaster.player.GetComponent<Rigidbody>().velocity;
            // Only x is overwritten, with the player's walking speed, so gravity and any y or z
            // motion still come from physics.
            playerVelocity.x = GameMaster.player.GetComponent<Player>().baseWalkVelocity;
            GameMaster.player.GetComponent<Rigidbody>().velocity = playerVelocity;

            // Yaw falls by 100 degrees per second but not below 180. For example, at 60 fps, 270
            // drops about 1.67 per frame and reaches 180 after 0.9 s. The second figure rises
            // toward 180 through Math.Min.
            auxiliary1.transform.localRotation = Quaternion.Euler(0, Math.Max(
                auxiliary1.transform.localRotation.eulerAngles.y - Time.deltaTime * 100, 180), 0);

            auxiliary2.transform.localRotation = Quaternion.Euler(0, Math.Min(
                auxiliary2.transform.localRotation.eulerAngles.y + Time.deltaTime * 100, 180), 0);

            // Math.Max lets a figure's x only be pushed forward, to the player's x, once the
            // player passes it. It never moves it back.
            auxiliary1.transform.position = new Vector3(Math.Max(auxiliary1.transform.position.x,
                GameMaster.player.transform.position.x), auxiliary1.transform.position.y,
                auxiliary1.transform.position.z);

            auxiliary2.transform.position = new Vector3(Math.Max(auxiliary2.transform.position.x,
                GameMaster.player.transform.position.x), auxiliary2.transform.position.y,
                auxiliary2.transform.position.z);

            // The factors are powers of deltaTime, so the per-frame steps multiply out to 1.095 on
            // x and 1.07 on y per second at any frame rate. The z component is scaled by 0.
            GameMaster.cameraOffset.Scale(new Vector3(
                (float) Math.Pow(1.095, Time.deltaTime),
                (float) Math.Pow(1.07, Time.deltaTime), 0));

            // The far clip plane grows with the offset's length, so a camera 50 units out clips at
            // 900.
            GameMaster.camera.GetComponent<Camera>().farClipPlane = 800
                + 2 * GameMaster.cameraOffset.magnitude;
        } else {
            Vector3 distanceToEndingTrigger = transform.position - GameMaster.player.transform.position;
            // isOnEnding latches true inside this branch, so the sound, the LevelChanger call and
            // the controller shutdown happen only once.
            if (distanceToEndingTrigger.magnitude < 0.6f) {
                GameMaster.audioManager.Play("Ending");

                GameMaster.levelChanger.GetComponent<LevelChanger>().Ending();
                GameMaster.player.GetComponent<Player>().DisableController();
                isOnEnding = true;

                GameMaster.remainingPlatformsMessage.GetComponent<RemainingPlatformsMessage>().Deactivate();

                GameObject auxiliaryModel;

                auxiliaryModel = auxiliary1.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
                auxiliaryModel.GetComponent<Animator>().SetInteger("walkState", 1);

                auxiliaryModel = auxiliary2.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
                auxiliaryModel.GetComponent<Animator>().SetInteger("walkState", 1);
            } else {
                Vector3 auxiliarDistanceToPlayer1 = GameMaster.player.transform.position - auxiliary1.transform.position;
                // Zeroing y leaves a horizontal direction, so LookRotation turns the figure only
                // around its vertical axis.
                auxiliarDistanceToPlayer1.Scale(new Vector3(1, 0, 1));
                auxiliary1.transform.rotation = Quaternion.LookRotation(auxiliarDistanceToPlayer1.normalized);

                Vector3 auxiliarDistanceToPlayer2 = GameMaster.player.transform.position - auxiliary2.transform.position;
                auxiliarDistanceToPlayer2.Scale(new Vector3(1, 0, 1));
                auxiliary2.transform.rotation = Quaternion.LookRotation(auxiliarDistanceToPlayer2.normalized);
            }
        }
    }
}

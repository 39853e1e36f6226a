/*
 * Drives an enemy that walks forward along z, turns a child to face sideways, and once past the x
 * limit faces the player and heads toward them. In build index 9, coming within 2 units of the
 * player starts an 11 second kill sequence instead. Four seconds in, it disables the player's
 * controls and stops the alarm. When the timer runs out, it reloads the scene. A static field
 * keeps one boss alive across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boss : MonoBehaviour
{
    public static GameObject instance;

    public readonly float baseWalkVelocity = 0.75f, baseTurnSpeed = 180;
    public readonly float zLimit = 6.75f, xLimit = 4.25f;
    
    private Rigidbody rigidbodyComponent;
    private GameObject directionObject;

    private bool isThePlayerBeingKilled;
    private float direction;

    private float timerToReload;
    private bool isTheAlarmRinging = true;

    void Start() {
        // On entering build index 9 with a boss carried over from an earlier load, the old one is
        // destroyed so only this one stays kept.
        if (Boss.instance != null && SceneManager.GetActiveScene().buildIndex == 9) {
            Destroy(Boss.instance);
        }
        Boss.instance = this.gameObject;
        DontDestroyOnLoad(this.gameObject);

        rigidbodyComponent = GetComponent<Rigidbody>();
        directionObject = transform.GetChild(0).gameObject;
    }

    void Update()
    {
        Vector3 playerDistance = GameMaster.player.transform.position - this.transform.position;

        if (playerDistance.magnitude <= 2 && !isThePlayerBeingKilled)
        {
            if (SceneManager.GetActiveScene().buildIndex == 9) {
                directionObject.GetComponent<Animator>().SetTrigger("Stop");
                GameMaster.audioManager.Stop("Boss");
                GameMaster.audioManager.Stop("Alarm");
                GameMaster.audioManager.Play("Shot");
                isThePlayerBeingKilled = true;
				GameMaster.levelChanger.GetComponent<Animator>().SetTrigger("KilledByBoss");
                // Counting down from 11, the alarm branch fires at 7, four seconds in, and the
                // reload at 0.
                timerToReload = 11;
                return;
            }
        }

        if (isThePlayerBeingKilled)
        {
            timerToReload -= Time.deltaTime;

            if (isTheAlarmRinging && timerToReload <=7) {
                GameMaster.player.GetComponent<Player>().DisableController();
                GameMaster.alarm.Stop();
                isTheAlarmRinging = false;
                // The return only skips the reload check for this frame.
                return;
            }

            if (timerToReload <= 0) {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
        }
        else
        {
            Walk();
            // Zeroing y keeps LookRotation level, so the body turns only about the vertical axis.
            playerDistance.Scale(new Vector3(1, 0, 1));
            if (transform.position.x > xLimit)
            {
                // The extra -90° yaw makes the body's local x axis, which Walk moves along past
                // the limits, point at the player.
                transform.rotation = Quaternion.LookRotation(playerDistance.normalized) * Quaternion.Euler(Vector3.up * -90);
            }
        }
    }

    private void Walk()
    {
        Vector3 velocityVector = rigidbodyComponent.velocity;
        if (this.transform.position.z <= zLimit && this.transform.position.x <= xLimit) {
            velocityVector.z = baseWalkVelocity;
        }
        else {
            // Outside the limits the velocity is (cos yaw, -sin yaw), the body's local x axis, at
            // speed 1 rather than baseWalkVelocity; for example, yaw 90° gives (0, -1).
            velocityVector.x = (float)System.Math.Cos(transform.rotation.eulerAngles.y / 360f * 2 * System.Math.PI);
            velocityVector.z = -(float)System.Math.Sin(transform.rotation.eulerAngles.y / 360f * 2 * System.Math.PI);
        }
        rigidbodyComponent.velocity = velocityVector;

        Turn();
    }

    private void Turn() {
        // Turns only the child, by at most baseTurnSpeed·deltaTime per frame; at 180°/s with 0.02
        // s frames, 90° takes 25 frames. The clamp lands exactly on 90 so this check then stops.
        if (direction != 90 && transform.position.z > zLimit) {
            float turnSpeed = baseTurnSpeed * Time.deltaTime;
            if (turnSpeed + direction > 90f) {
                turnSpeed = 90f - direction;
            }
            directionObject.transform.Rotate(Vector3.up, turnSpeed);
            direction += turnSpeed;
        }
    }
}

/*
 * Reads input each frame to move, turn and animate the player, jump, climb, exit or restart the
 * level, and place or reclaim bases. Update runs each check-then-act pair in a fixed order, but
 * only while the controller is enabled; nothing shown turns it back on. Bases raise the slow and
 * slipping flags from outside, and Walk clears them after one use. Placing a base has two steps:
 * ShouldUseThrower toggles an inactive preview, and UseThrower moves, rotates or swaps it until
 * Primary activates it and spends a platform. Build indices up to 8 move along z; higher ones move
 * along x.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public readonly float baseWalkVelocity = 1, baseClimSpeed = 1, baseJumpVelocity = 2, baseTurnSpeed = 720;
    /// <summary>
    /// Clamp range for how far from the player a thrown base is held.
    /// </summary>
    public readonly float maxThrowerTargetDistance = 0.72f, minThrowerTargetDistance = 0.32f;

    private GameObject levelChanger;
    private GameObject bounceBasePrefab;
    private GameObject frictionBasePrefab;
    private GameObject slipperyBasePrefab;

    private Rigidbody rigidbodyComponent;
    private GameObject directionObject;
    private Animator terryAnimator;
    /// <summary>
    /// Accumulated yaw of the child in degrees; Turn keeps it within -90 to 90.
    /// </summary>
    private float direction;

    private float throwerTargetDistance;
    /// <summary>
    /// Set to 1.3285 on a jump and counted down each frame. IsGrounded stays false until it reaches
    /// 1, so for about 0.33 s the near-zero vertical speed at take-off is not taken as ground.
    /// </summary>
    private float timerToJump;
    /// <summary>
    /// Cooldowns of 1 s between thrower toggles and 0.2 s between option changes.
    /// </summary>
    private float timerToThrowerUse, throwerBaseOptionSelectChangeTimer;
    private bool isSlow;
    private bool isSlipping;
    private bool isClimbAllowed;
    private bool isThrowerUseAllowed, isThrowerUseEnabled;
    private bool isControllerEnabled;
    /// <summary>
    /// 0 is bounce, 1 friction and 2 slippery, matching the switches below.
    /// </summary>
    private int throwerBaseOptionSelected;
    private Vector3 throwerTargetPosition;
    private Quaternion throwerTargetRotation;
    /// <summary>
    /// Holds the preview base while the thrower is enabled. After placement it still references the
    /// placed base.
    /// </summary>
    private GameObject createdBase;


    void Start()
    {
        FetchGameMasterContent();

        rigidbodyComponent = GetComponent<Rigidbody>();
        directionObject = transform.GetChild(0).gameObject;
        terryAnimator = directionObject.transform.GetChild(0).gameObject.GetComponent<Animator>();
        direction = 0; timerToJump = 0; timerToThrowerUse = 0;
        isSlow = false; isSlipping = false;
        isClimbAllowed = false;
        // Thrower use starts allowed from build index 3 upward; SetIsThrowerUseAllowed can change
        // it later.
        if (SceneManager.GetActiveScene().buildIndex >= 3) {
            isThrowerUseAllowed = true;
        }
        else {
            isThrowerUseAllowed = false;
        }
        isThrowerUseEnabled = false;

        isControllerEnabled = true;
    }

    void Update()
    {
        if (isControllerEnabled) {
            // The jump timer falls once a frame, however often IsGrounded is called.
            timerToJump -= Time.deltaTime;
            if (ShouldWalk())
            {
                Walk();
            } else
            {
                if (terryAnimator.GetInteger("walkState") != 0) {
                    terryAnimator.SetInteger("walkState", 0);
                }
            }

            if (ShouldClimb())
            {
                Climb();
            }
            else
            {
                terryAnimator.SetBool("isClimbing", false);
            }

            if (ShouldJump())
            {
                Jump();
            }

            if (ShouldExit())
            {
                Exit();
            }

            if (ShouldRestartLevel())
            {
                RestartLevel();
            }

            if (ShouldUseThrower())
            {
                UseThrower();
            }

            if (ShouldAbsorbBases())
            {
                AbsorbBases();
            }

        }
    }

    private void FetchGameMasterContent() {
		levelChanger = GameMaster.levelChanger;

        bounceBasePrefab = GameMaster.bounceBasePrefab;
        frictionBasePrefab = GameMaster.frictionBasePrefab;
        slipperyBasePrefab = GameMaster.slipperyBasePrefab;
	}

    private bool ShouldWalk()
    {
        return true;
    }

    private void Walk()
    {
        // Up to index 8 the Horizontal axis drives movement; above that, the Vertical axis does.
        float velocity = (SceneManager.GetActiveScene().buildIndex <= 8 ? Input.GetAxis("Horizontal") : Input.GetAxis("Vertical")) * baseWalkVelocity;

        // The flags are cleared on use, so the effect lasts only while a base sets them again each
        // frame.
        if (isSlow) {
            velocity /= 2;
            isSlow = false;
        }
        if (isSlipping) {
            velocity *= 2;
            isSlipping = false;
        }
        // In the air, control drops to a tenth; full input while slowed and airborne gives 1 / 2 /
        // 10 = 0.05.
        if (!IsGrounded()) {
            velocity /= 10;
        }

        // Speeds above baseWalkVelocity, reachable only while slipping, step walkState up by one
        // per frame to 2. Any positive speed sets 1, and negatives mirror this. Reversing
        // direction first resets to 0.
        if (velocity > baseWalkVelocity) {
            if (terryAnimator.GetInteger("walkState") < 0) {
                terryAnimator.SetInteger("walkState", 0);
            }
            else if (terryAnimator.GetInteger("walkState") < 2) {
                terryAnimator.SetInteger("walkState", terryAnimator.GetInteger("walkState") + 1);
            }
        } else if (velocity > 0) {
            if (terryAnimator.GetInteger("walkState") < 0) {
                terryAnimator.SetInteger("walkState", 0);
            }
            else if (terryAnimator.GetInteger("walkState") != 1) {
                terryAnimator.SetInteger("walkState", 1);
            }
        } else if (velocity < -baseWalkVelocity) {
            if (terryAnimator.GetInteger("walkState") > 0) {
                terryAnimator.SetInteger("walkState", 0);
            }
            else if (terryAnimator.GetInteger("walkState") > -2) {
                terryAnimator.SetInteger("walkState", terryAnimator.GetInteger("walkState") - 1);
            }
        } else if (velocity < 0) {
            if (terryAnimator.GetInteger("walkState") > 0) {
                terryAnimator.SetInteger("walkState", 0);
            }
            else if (terryAnimator.GetInteger("walkState") != -1) {
                terryAnimator.SetInteger("walkState", -1);
            }
        } else if (terryAnimator.GetInteger("walkState") != 0) {
            terryAnimator.SetInteger("walkState", 0);
        }

        
        Vector3 velocityVector = rigidbodyComponent.velocity;
        if (SceneManager.GetActiveScene().buildIndex <= 8) {
            // Input only raises speed along the axis. A faster existing velocity, such as one from
            // a bounce, is kept, so 3 units/s survives an input of 1.
            if (System.Math.Abs(velocityVector.z) < System.Math.Abs(velocity)) {
                velocityVector.z = velocity;
            }
        }
        else {
            if (System.Math.Abs(velocityVector.x) < System.Math.Abs(velocity)) {
                // Build index 9 reverses the x direction.
                velocityVector.x = (SceneManager.GetActiveScene().buildIndex == 9) ? -velocity : velocity;
            }

        }
        rigidbodyComponent.velocity = velocityVector;

        Turn();
    }

    private void Turn() {
        float turnSpeed;
        if (SceneManager.GetActiveScene().buildIndex <= 8) {
            // At full input and 60 fps this is 12° per frame, so the 90° limit is reached in 8
            // frames.
            turnSpeed = -1 * baseTurnSpeed * Input.GetAxis("Horizontal") * Time.deltaTime;
        }
        else if (SceneManager.GetActiveScene().buildIndex == 9) {
            turnSpeed = -1 * baseTurnSpeed * Input.GetAxis("Vertical") * Time.deltaTime;
        }
        else {
            turnSpeed = baseTurnSpeed * Input.GetAxis("Vertical") * Time.deltaTime;
        }
        // The clamps stop direction at ±90; from 85 with a 10° step, only 5° is applied.
        if (turnSpeed + direction > 90f) {
            turnSpeed = 90f - direction;
        }
        if (turnSpeed + direction < -90f) {
            turnSpeed = -90f - direction;
        }
        directionObject.transform.Rotate(Vector3.up, turnSpeed);
        direction += turnSpeed;
    }

    private bool ShouldClimb()
    {
        if (isClimbAllowed) {
            return true;
        }
        return false;
    }

    private void Climb()
    {
        float climbCoeficient = Input.GetAxis("Vertical");
        // Climbing moves the transform directly rather than through the rigidbody, scaled by the
        // Vertical axis.
        transform.Translate(Vector3.up * baseClimSpeed * Time.deltaTime * climbCoeficient);
        if (climbCoeficient != 0) {
            terryAnimator.SetBool("isClimbing", true);
        }
    }

    private bool ShouldJump()
    {
        if (Input.GetAxis("Jump") == 1 && IsGrounded() && timerToJump <= 0) {
            return true;
        }
        return false;
    }

    private void Jump()
    {
		GameMaster.audioManager.Play("Jump");

		rigidbodyComponent.useGravity = true;
        // Impulse times mass gives an upward velocity change of baseJumpVelocity, 2 units per
        // second, whatever the mass.
        rigidbodyComponent.AddForce(0f, baseJumpVelocity * rigidbodyComponent.mass, 0f, ForceMode.Impulse);
        terryAnimator.SetTrigger("jump");
        // Blocks another jump for 1.3285 s.
        timerToJump = 1.3285f;
    }

    private bool ShouldExit() {
        Vector3 exitDistance = GameMaster.exitPoint - transform.position;
        // Since && binds tighter than ||, this exits when within 0.3 of the exit point. It also
        // exits in build index 8 when no more than 0.05 below that point, or on Restart at -1 with
        // cheats on.
        if (exitDistance.magnitude < 0.3 || 
                exitDistance.y > -0.05f && SceneManager.GetActiveScene().buildIndex == 8 || 
                (Input.GetAxis("Restart") == -1 && GameMaster.isCheatsEnabled)) {
            return true;
        }
        return false;
    }

    private void Exit() {
        // The flag is true for build indices up to 5 and for index 8, and false otherwise.
        levelChanger.GetComponent<LevelChanger>().FadeToNextLevel(SceneManager.GetActiveScene().buildIndex <= 5 || SceneManager.GetActiveScene().buildIndex == 8);
    }

    private bool ShouldRestartLevel() {
        if (Input.GetAxis("Restart") == 1) {
            return true;
        }
        return false;
    }

    private void RestartLevel() {
        levelChanger.GetComponent<LevelChanger>().ReloadLevel(false);
    }


    public bool IsGrounded()
    {
        // Counts as grounded when vertical speed is below 0.1 and at least 0.3285 s have passed
        // since the last jump.
        if (System.Math.Abs(rigidbodyComponent.velocity.y) < 0.1 && timerToJump <= 1f) {
            return true;
        }
        return false;
    }

    private bool ShouldUseThrower()
    {
        // The cooldown keeps falling even when the thrower is blocked.
        timerToThrowerUse -= Time.deltaTime;
        if (!isThrowerUseAllowed || GameMaster.RemainingPlatforms.GetNumberOfPlatformsLeft() <= 0) {
            return false;
        }

        if (Input.GetAxis("Tertiary") == 1 && timerToThrowerUse <= 0) {
            timerToThrowerUse = 1f;
            isThrowerUseEnabled = !isThrowerUseEnabled;
            if (isThrowerUseEnabled) {
                throwerBaseOptionSelectChangeTimer = 0;
                throwerBaseOptionSelected = 0;
                throwerTargetDistance = minThrowerTargetDistance;
                // The preview always starts as a bounce base at minimum distance. It sits 0.12
                // above the player, toward the mouse's offset from screen centre mapped onto y and
                // z.
                throwerTargetPosition = transform.position + new Vector3(0,0.12f,0) +
                    new Vector3(0, Input.mousePosition.y - Screen.height / 2, Input.mousePosition.x - Screen.width / 2).normalized * throwerTargetDistance;
                throwerTargetRotation = (SceneManager.GetActiveScene().buildIndex <= 8) ? Quaternion.identity : Quaternion.identity * Quaternion.Euler(Vector3.up * 90);
                createdBase = Instantiate(bounceBasePrefab, throwerTargetPosition, throwerTargetRotation);
                // With collider and script off, the preview neither blocks nor pushes the player.
                createdBase.GetComponent<BoxCollider>().enabled = false;
                createdBase.GetComponent<BounceBase>().enabled = false;
            }
            else {
                // Toggling off discards the preview without spending a platform.
                Destroy(createdBase);
            }
        }
        if (isThrowerUseEnabled) {
            return true;
        }
        return false;
    }

    private void UseThrower()
    {
        // Option changes may replace createdBase, so position and rotation are applied afterwards
        // to whichever base is current.
        UpdateThrowerBaseOptionSelected();
        UpdateThrowerTargetPosition();
        UpdateThrowerTargetRotation();

        if (Input.GetAxis("Primary") == 1) {
            switch (throwerBaseOptionSelected) {
                case 0:
                    createdBase.GetComponent<BounceBase>().enabled = true;
                    break;
                case 1:
                    createdBase.GetComponent<FrictionBase>().enabled = true;
                    break;
                case 2:
                    createdBase.GetComponent<SlipperyBase>().enabled = true;
                    break;
            }
            createdBase.GetComponent<BoxCollider>().enabled = true;
            GameMaster.RemainingPlatforms.DecrementNumberOfPlatformsLeft();

            // Bases placed in build indices 7 and 8 survive scene loads and are recorded in
            // GameMaster.
            if (SceneManager.GetActiveScene().buildIndex == 7) {
                DontDestroyOnLoad(createdBase);
                GameMaster.persistentBaseofScene7 = createdBase;
            }
            else if (SceneManager.GetActiveScene().buildIndex == 8) {
                DontDestroyOnLoad(createdBase);
                GameMaster.persistentBaseofScene8 = createdBase;
            }
            // Leaving preview mode means the next base needs another toggle, subject to the 1 s
            // cooldown.
            isThrowerUseEnabled = false;
        }
    }

    private void UpdateThrowerBaseOptionSelected()
    {
        throwerBaseOptionSelectChangeTimer -= Time.deltaTime;
        if (Input.GetAxis("Secundary") == 1 && throwerBaseOptionSelectChangeTimer <= 0) {
            throwerBaseOptionSelectChangeTimer = 0.2f;
            throwerBaseOptionSelected++;
            if (throwerBaseOptionSelected >= 3) {
                throwerBaseOptionSelected = 0;
            }
            // The new prefab reuses the last target position and rotation, then has its script and
            // collider disabled like the first preview.
            Destroy(createdBase);
            switch (throwerBaseOptionSelected) {
                case 0:
                    createdBase = Instantiate(bounceBasePrefab, throwerTargetPosition, throwerTargetRotation);
                    createdBase.GetComponent<BounceBase>().enabled = false;
                    break;
                case 1:
                    createdBase = Instantiate(frictionBasePrefab, throwerTargetPosition, throwerTargetRotation);
                    createdBase.GetComponent<FrictionBase>().enabled = false;
                    break;
                case 2:
                    createdBase = Instantiate(slipperyBasePrefab, throwerTargetPosition, throwerTargetRotation);
                    createdBase.GetComponent<SlipperyBase>().enabled = false;
                    break;
            }
            createdBase.GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void UpdateThrowerTargetPosition() {
        UpdateThrowerTargetDistance();
        // Places the base at the clamped distance along the normalised mouse offset, in the y/z
        // plane up to index 8 and x/y above; a mouse directly above centre puts it straight up. A
        // mouse exactly at centre normalises to zero, leaving the base at the 0.12 offset point.
        throwerTargetPosition = transform.position + new Vector3(0, 0.12f, 0) +
            (SceneManager.GetActiveScene().buildIndex <= 8 ?
            new Vector3(0, Input.mousePosition.y - Screen.height / 2, Input.mousePosition.x - Screen.width / 2) :
            new Vector3(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2, 0)).normalized * throwerTargetDistance;
        createdBase.transform.position = throwerTargetPosition;
    }

    private void UpdateThrowerTargetDistance() {
        // The axis changes the distance at 1 unit per second, clamped to 0.32–0.72.
        throwerTargetDistance += ((SceneManager.GetActiveScene().buildIndex <= 8) ? Input.GetAxis("Vertical") : Input.GetAxis("Horizontal")) * Time.deltaTime;
        if (throwerTargetDistance > maxThrowerTargetDistance) {
            throwerTargetDistance = maxThrowerTargetDistance;
        }
        else if (throwerTargetDistance < minThrowerTargetDistance) {
            throwerTargetDistance = minThrowerTargetDistance;
        }
    }

    private void UpdateThrowerTargetRotation() {
        // Scroll input compounds onto the stored rotation about local x, at up to 360° per second
        // per unit of axis.
        throwerTargetRotation *= Quaternion.Euler(Vector3.right * Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 360);
        createdBase.transform.rotation = throwerTargetRotation;
    }

    private bool ShouldAbsorbBases()
    {
        if (Input.GetAxis("Cancel") == 1) {
            return true;
        }
        return false;
    }

    private void AbsorbBases()
    {
        // Scans every GameObject in the scene. Each one within 0.2 whose name contains "Base" is
        // destroyed, and a platform is refunded for it.
        GameObject[] createdObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject obj in createdObjects) {
            float distance = (transform.position - obj.transform.position).magnitude;
            if (obj.name.Contains("Base") && isThrowerUseAllowed && distance < 0.2) {
                Destroy(obj);
                GameMaster.RemainingPlatforms.IncrementNumberOfPlatformsLeft();
            }
        }
    }

    public void SetIsSlow(bool isSlow) {
        this.isSlow = isSlow;
    }

    public void SetIsSlipping(bool isSlipping) {
        this.isSlipping = isSlipping;
    }

    public void SetIsClimbAllowed(bool isClimbAllowed) {
        this.isClimbAllowed = isClimbAllowed;
    }

    public GameObject GetDirectionObject() {
        return directionObject;
    }

    public void SetIsThrowerUseAllowed(bool isThrowerUseAllowed) {
        this.isThrowerUseAllowed = isThrowerUseAllowed;
    }

    public bool GetIsThrowerUseAllowed() {
        return isThrowerUseAllowed;
    }

    public void Catch() {
        terryAnimator.SetTrigger("catch");
    }

    private void OnCollisionEnter(Collision collision) {
        // Impacts faster than 5 reload the level in build index 8 and above, unless the collider's
        // name contains either listed string.
        if (collision.relativeVelocity.magnitude > 5) {
            if (!collision.collider.name.Contains("Base") && !collision.collider.name.Contains("Parede")) {
                if (SceneManager.GetActiveScene().buildIndex >= 8) {
                    levelChanger.GetComponent<LevelChanger>().ReloadLevel(false);
                }
            }
        }
    }

    public void DisableController() {
        isControllerEnabled = false;
    }
}

/*
 * Runs a staged hand-over of the thrower object. Each stage is gated by a flag and a timer, and a
 * return after a stage begins defers the next check by a frame. The player arriving within 0.2
 * units starts a 2 s wait. Next, a thrower is spawned above the player and lowered onto them over
 * 2 s. After that, a Secundary press calls Catch, and 1.18 s later the thrower is destroyed, two
 * meshes on the player are shown, the platform count is set to 3 and thrower use is enabled.
 */
using UnityEngine;

public class ThrowerDrop : MonoBehaviour {
    private GameObject throwerPrefab;
    private GameObject player;

    private bool hasThePlayerArrived;
    private bool hasTheDropOcurred;
    private bool hasTheThrowerFell;
    private bool isThePlayerWaitingToCatch;

    private float timerToDrop;
    private float timerToTheThrowerFall;
    private float timerToCatch;

    public readonly float offset = 0.2f;
    private GameObject throwerCreated;

    // Start is called before the first frame update
    void Start() {
        this.throwerPrefab = GameMaster.throwerPrefab;
        this.player = GameMaster.player;
        this.hasThePlayerArrived = false;
        this.hasTheDropOcurred = false;
        this.hasTheThrowerFell = false;
        this.isThePlayerWaitingToCatch = false;
    }

    // Update is called once per frame
    void Update() {

        float distance = (this.transform.position - this.player.transform.position).magnitude;

        // This fires once. Later stages do not check distance, so the player may walk away after
        // arriving.
        if (!this.hasThePlayerArrived && distance < 0.2) {
            this.timerToDrop = 2f;
            this.hasThePlayerArrived = true;
            return;
        }

        if (this.hasThePlayerArrived && !this.hasTheDropOcurred) {
            this.timerToDrop -= Time.deltaTime;
            if (this.timerToDrop <= 0) {
                this.timerToTheThrowerFall = 2f;
                this.hasTheDropOcurred = true;
                // The spawn height equals the fall timer plus offset: 2 + 0.2 = 2.2 units above
                // the player.
                this.throwerCreated = Instantiate(this.throwerPrefab, new Vector3(this.player.transform.position.x,
                    this.player.transform.position.y + this.timerToTheThrowerFall + this.offset,
                    player.transform.position.z), Quaternion.identity);
                return;
            }
        }

        if (this.hasTheDropOcurred && !this.hasTheThrowerFell) {
            this.timerToTheThrowerFall -= Time.deltaTime;
            if (this.timerToTheThrowerFall <= 0) {
                this.hasTheThrowerFell = true;
                return;
            } else {
                // The thrower is placed again each frame at the remaining time plus 0.2 above the
                // player, so it drops 1 unit per second and follows the player in x and z. For
                // example, with 0.5 s left it sits 0.7 units up.
                this.throwerCreated.transform.position = new Vector3(this.player.transform.position.x,
                    this.player.transform.position.y + this.timerToTheThrowerFall + this.offset,
                    player.transform.position.z);
                // Gravity is on, but the position written each frame overrides it until the timer
                // runs out. From then on the thrower falls freely.
                this.throwerCreated.GetComponent<Rigidbody>().useGravity = true;
            }
        }

        // No distance check applies here, so the press works from anywhere once the thrower has
        // landed. When thrower use is already allowed, this stage and the wait below are both
        // skipped.
        if (this.hasTheThrowerFell && !this.isThePlayerWaitingToCatch
            && !this.player.GetComponent<Player>().GetIsThrowerUseAllowed()) {
            if (Input.GetAxis("Secundary") == 1) {
                this.player.GetComponent<Player>().Catch();
                this.timerToCatch = 1.18f;
                this.isThePlayerWaitingToCatch = true;
                return;
            }
        } else if (isThePlayerWaitingToCatch && 
            !this.player.GetComponent<Player>().GetIsThrowerUseAllowed()) {

            this.timerToCatch -= Time.deltaTime;
            if (this.timerToCatch <= 0) {
                this.isThePlayerWaitingToCatch = false;
                Destroy(this.throwerCreated);
                // Children 0 and 1 under the player's child 0, then child 1, carry the meshes that
                // are shown once the thrower is taken.
                player.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0)
                    .GetComponent<MeshRenderer>().enabled = true;
                player.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1)
                    .GetComponent<MeshRenderer>().enabled = true;
                GameMaster.RemainingPlatforms.SetNumberOfPlatformsLeft(3);
                this.player.GetComponent<Player>().SetIsThrowerUseAllowed(true);
            }
        }
    }
}

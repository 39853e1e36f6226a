using UnityEngine;

/// <summary>
/// Slows the player each frame they stand close, since the player clears the flag after each use.
/// </summary>
public class FrictionBase : MonoBehaviour
{
    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameMaster.player;
    }

    // Update is called once per frame
    void Update()
    {
        player = GameMaster.player;
        // Scaling y by 10 makes the zone very thin vertically: a 0.035 height gap already reaches
        // the 0.35 limit.
        Vector3 distanceToPoint = transform.position - player.transform.position;
        distanceToPoint.Scale(new Vector3(1, 10, 1));
        if (distanceToPoint.magnitude < 0.35) {
            player.GetComponent<Player>().SetIsSlow(true);
        }
    }
}

using UnityEngine;

/// <summary>
/// Doubles walking speed each frame the player stands close, using the same thin zone as
/// FrictionBase.
/// </summary>
public class SlipperyBase : MonoBehaviour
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
        // The height difference counts tenfold, so only a player level with the platform is
        // affected.
        Vector3 distanceToPoint = transform.position - player.transform.position;
        distanceToPoint.Scale(new Vector3(1, 10, 1));
        if (distanceToPoint.magnitude < 0.35) {
            player.GetComponent<Player>().SetIsSlipping(true);
        }
    }
}

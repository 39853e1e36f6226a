using UnityEngine;

/// <summary>
/// Keeps a fixed offset from the player, re-reading the offset each frame so changes in GameMaster
/// take effect immediately.
/// </summary>
public class Camera_ : MonoBehaviour
{
    private GameObject player;
    private Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        player = GameMaster.player;
        offset = GameMaster.cameraOffset;
        transform.position = player.transform.position + offset;
    }

    // Update is called once per frame
    void Update()
    {
        offset = GameMaster.cameraOffset;
        transform.position = player.transform.position + offset;
    }
}

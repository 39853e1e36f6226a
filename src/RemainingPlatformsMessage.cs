/*
 * Shows the remaining platform count on a canvas each frame. It is coloured grey when throwing is
 * not allowed, red when none remain, and green otherwise.
 */
using TMPro;
using UnityEngine;

public class RemainingPlatformsMessage : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and persists across scene loads; after Deactivate,
    /// the counter stays hidden in later scenes.
    /// </summary>
    static bool isVisible = true;
    private GameObject player;
    private GameObject textObject;

    // Start is called before the first frame update
    void Start()
    {
        player = GameMaster.player;
        textObject = transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        textObject.GetComponent<TextMeshProUGUI>().text = GameMaster.RemainingPlatforms.GetNumberOfPlatformsLeft() + " RP";
        GetComponent<Canvas>().enabled = isVisible;
        if (player.GetComponent<Player>().GetIsThrowerUseAllowed()) {
            if (GameMaster.RemainingPlatforms.GetNumberOfPlatformsLeft() <= 0) {
                textObject.GetComponent<TextMeshProUGUI>().color = Color.red;
            }
            else {
                textObject.GetComponent<TextMeshProUGUI>().color = Color.green;
            }
        }
        else {
            textObject.GetComponent<TextMeshProUGUI>().color = Color.gray;
        }
    }

    public void Deactivate() {
        isVisible = false;
    }
}

/*
 * On Awake, hands its Inspector-assigned audio manager prefab and skybox material to GameMaster,
 * which then sets up each.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public GameObject audioManagerPrefab;
    public Material skyboxPrefab;

    void Awake() {
        GameMaster.audioManagerPrefab = audioManagerPrefab;
        GameMaster.SetAudioManager();

        GameMaster.skyboxPrefab = skyboxPrefab;
        GameMaster.SetSkybox();
    }

}

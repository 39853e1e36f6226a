/*
 * Hands the prefab and skybox references set on this component to GameMaster's static fields, then
 * runs GameMaster's scene set-up and forwards every frame to GameMaster.Update.
 */
using UnityEngine;

public class ScriptCaller : MonoBehaviour
{
    public GameObject playerPrefab, levelChangerPrefab, audioManagerPrefab, settingsMenuPrefab, eventSystemPrefab, throwerPrefab, bounceBasePrefab, frictionBasePrefab, slipperyBasePrefab, cameraPrefab, remainingPlatformsMessagePrefab, munitionPrefab, sunLightPrefab, groundPrefab;
    public Material skyboxPrefab;
    private void Awake()
    {
        GameMaster.playerPrefab = this.playerPrefab;
        GameMaster.levelChangerPrefab = this.levelChangerPrefab;
        GameMaster.audioManagerPrefab = this.audioManagerPrefab;
        GameMaster.settingsMenuPrefab = this.settingsMenuPrefab;
        GameMaster.eventSystemPrefab = this.eventSystemPrefab;
        GameMaster.throwerPrefab = this.throwerPrefab;
        GameMaster.bounceBasePrefab = this.bounceBasePrefab;
        GameMaster.frictionBasePrefab = this.frictionBasePrefab;
        GameMaster.slipperyBasePrefab = this.slipperyBasePrefab;
        GameMaster.cameraPrefab = this.cameraPrefab;
        GameMaster.remainingPlatformsMessagePrefab = this.remainingPlatformsMessagePrefab;
        GameMaster.munitionPrefab = this.munitionPrefab;
        GameMaster.sunLightPrefab = this.sunLightPrefab;
        GameMaster.skyboxPrefab = this.skyboxPrefab;
        GameMaster.groundPrefab = this.groundPrefab;
        // The copies must come first because GameMaster.Awake instantiates from these fields. Each
        // ScriptCaller in a scene repeats the whole set-up, spawning another player, camera and so
        // on.
        GameMaster.Awake();
    }

    private void Update()
    {
        GameMaster.Update();
    }
}

/*
 * Enables cheats in GameMaster when anything enters this trigger.
 */
using UnityEngine;

public class CheatActivator : MonoBehaviour
{
    private void OnTriggerEnter() {
        GameMaster.isCheatsEnabled = true;
    }
}

/*
 * Copies this object's position into GameMaster's exit point each frame.
 */
using UnityEngine;

public class ExitPoint : MonoBehaviour
{
    void Start()
    {
        GameMaster.exitPoint = transform.position;
    }

    void Update()
    {
        GameMaster.exitPoint = transform.position;
    }
}

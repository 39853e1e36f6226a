using UnityEngine;

/// <summary>
/// A fire that ParticleCollision puts out when its particles hit this object's collider.
/// </summary>
public class ExtinguishableFire : MonoBehaviour {
    public void Extinguish() {
        GetComponent<ParticleSystem>().Stop();
    }
}

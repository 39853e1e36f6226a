/*
 * Puts out any ExtinguishableFire hit by this object's particles. For each object hit,
 * GetCollisionEvents fills a reused list with that object's contacts. Every contact whose collider
 * carries the component calls Extinguish, so one fire may be hit several times.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollision : MonoBehaviour {
    List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();
    ParticleSystem m_ParticleSystem;

    void Start () {
        m_ParticleSystem = GetComponent<ParticleSystem> ();
    }

    void OnParticleCollision (GameObject other) {
        int numCollisionEvents = m_ParticleSystem.GetCollisionEvents (other, m_CollisionEvents);

        for (int i = 0; i < numCollisionEvents; i++) {
            ExtinguishableFire fire = m_CollisionEvents[i].colliderComponent.GetComponent<ExtinguishableFire>();
            if (fire != null)
            {
                fire.Extinguish();
            }
        }
    }
}

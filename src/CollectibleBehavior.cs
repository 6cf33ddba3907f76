/*
 * Destroys its own game object when any collider enters its trigger.
 */
using UnityEngine;

public class CollectibleBehavior : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Destroy(gameObject);
    }
}

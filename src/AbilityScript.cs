/*
 * Spawns the collision particle prefab at this object's position and rotation whenever a collider
 * tagged "EnemyProjectile" enters its trigger.
 */
using UnityEngine;

public class AbilityScript : MonoBehaviour
{
    public GameObject constantParticle;

    public GameObject collisionParticle;

    public GameObject particleSpawn;

    public bool isShield;
    

    private void OnTriggerEnter2D(Collider2D col) 
    {
        if (col.CompareTag("EnemyProjectile"))
        {
            Instantiate(collisionParticle, transform.position, transform.rotation);
        }
    }
}

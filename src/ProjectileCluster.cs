/*
 * Spawns clusterAmount copies of clusterProjectile at Spawn, each turned by a random angle, and
 * then destroys this object 5 seconds later. This happens in Start, or on the first qualifying
 * trigger contact when hasToInteract is set. The object can also spin every frame.
 */
using UnityEngine;

public class ProjectileCluster : MonoBehaviour
{
    public GameObject clusterProjectile;
    public GameObject Spawn;
    public int clusterAmount = 1;
    public bool hasToInteract;
    public bool shouldRotate;
    public float rotationSpeed;

    private void Cluster() {
        for (int i = 0; i < clusterAmount; i++) {
            // The int overload returns whole degrees from -180 to 179.
            float randomAngle = Random.Range(-180, 180);
            GameObject newBullet = Instantiate(clusterProjectile, Spawn.transform.position, Quaternion.identity);
            newBullet.transform.Rotate(0f, 0f, randomAngle);
        }
        // The destroy is only scheduled here, so the object keeps existing and spinning for 5 more
        // seconds.
        Destroy(gameObject, 5f);
    }

    void Start() {
        if (hasToInteract == false) {
            Cluster();
        }   
    }

    void Update () {
        if (shouldRotate == true) {
            transform.Rotate(0, 0, rotationSpeed);
        }
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if (hasToInteract == true) {
            // Contacts tagged Player, Don'tTrigger, PlayerProjectile or Level do not set off the
            // cluster.
            if (!col.CompareTag("Player") && !col.CompareTag("Don'tTrigger") && !col.CompareTag("PlayerProjectile") && !col.CompareTag("Level")) {
                Cluster();
                // Spent: later contacts within the 5 seconds spawn no further cluster.
                hasToInteract = false;
            }
        }
    }

}

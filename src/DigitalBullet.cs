/*
 * Spins this object every frame and, on a frame counter, spawns secondBullet near it with the same
 * rotation, half of the parent Projectile's damage and a randomly adjusted speed.
 */
using UnityEngine;

public class DigitalBullet : MonoBehaviour
{
    public float rotationSpeed;
    public GameObject secondBullet;
    public int spawnTime;
    public int spawnTimeMax;
    // Start is called before the first frame update
    void Start(){
        
    }
    // Update is called once per frame
    void Update() {
        spawnTime++;
        // The counter counts frames, not seconds: with spawnTimeMax 10, the first bullet spawns on
        // frame 11, and after the reset to 0 the next one comes 11 frames later.
        if (spawnTime > spawnTimeMax) {
            GameObject newBullet = Instantiate(secondBullet, new Vector3(this.transform.position.x + Random.Range(-0.2f, 0.2f), this.transform.position.y + Random.Range(-0.2f, 0.2f), 0), Quaternion.identity);
            // Integer division rounds down, so a parent damage of 15 gives 7.
            newBullet.GetComponent<Projectile>().damage = this.GetComponentInParent<Projectile>().damage / 2;
            newBullet.transform.rotation = this.transform.rotation;
            // The int overload of Random.Range excludes its maximum, so the speed changes by a
            // whole number from -5 to 4.
            newBullet.GetComponent<Projectile>().speed = this.GetComponentInParent<Projectile>().speed + Random.Range(-5, 5);
            spawnTime = 0;
        }

        this.transform.Rotate(new Vector3(0, 0, rotationSpeed));
    }
}

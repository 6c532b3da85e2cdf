/*
 * Each frame, aims gun at target with the angle limited to plus or minus 85 degrees. When target
 * is within 8 units and canShoot is set, it starts Shoot. Shoot clears canShoot, waits shootDelay,
 * spawns projectile at bulletSpawn's position and rotation, waits timeBetweenProjectiles and then
 * sets canShoot again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretScript : MonoBehaviour
{
    public Transform target;
    public Transform gun;
    public Transform bulletSpawn;
    private Vector3 point;

    public float distance;
    public bool canShoot;

    public GameObject projectile;
    public float shootDelay;
    public float timeBetweenProjectiles;
    public bool burst;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        Vector3 difference = target.transform.position - transform.position;
        difference.Normalize();
        float rot_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

        // The angle is shifted by 90 before clamping: a target straight below (-90) gives 0, and
        // one straight right (0) gives 90, clamped to 85.
        gun.transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Clamp(rot_z + 90f, -85f, 85f));

        //Calculating if the other objects are in detect distance
        distance = Vector3.Distance(transform.position, target.position);

        // Vector3.Distance includes z, so a depth difference counts toward the 8-unit range.
        if(distance <= 8f && canShoot) {
            StartCoroutine(Shoot());
        }
    }

    IEnumerator Shoot() {

        // Clearing the flag before the first wait stops Update from starting another coroutine on
        // every frame while this one waits.
        canShoot = false;

        yield return new WaitForSeconds(shootDelay);
        Instantiate(projectile, bulletSpawn.transform.position, bulletSpawn.transform.rotation);

        yield return new WaitForSeconds(timeBetweenProjectiles);

        canShoot = true;
    }
}

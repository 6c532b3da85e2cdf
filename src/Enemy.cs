/*
 * Runs one enemy's health, damage feedback, death and timed shooting. Update faces the sprites
 * toward the aim arrow and starts the Die coroutine once health reaches zero. It also refills
 * shootTime at one unit per second, up to shootTimeMax. Shoot fires only when the timer is full.
 * ShootIE resets the timer, waits one second and spawns projectiles only if the enemy can still
 * shoot. Damage lowers health and raises tookDamage for immuneTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public int health = 50;
    public int maxHealth = 50;
    public float speed = 1f;
    public float shootTime = 1f;
    public float shootTimeMax = 1f;

    public GameObject projectile;

    public GameObject enemyArrow;

    public float deathTime = 0f;

    public float immuneTime = 0.01f;
    public bool tookDamage = false;

    public GameObject damageEffect;
    public GameObject deathEffect;

    public Transform effectSpawn;

    public bool dead = false;

    public bool deathAnimation = false;

    public GameObject extraSprites;

    public Animator animator;

    // Type of Enemy
    public bool canShoot = false;
    public bool shotgun = false;
    public int splitAmount;
    public int spread;
    public int projectileSpeed;
    public int projectileLife;

    // Start is called before the first frame update
    void Start()
    {
        health = maxHealth;
    }

    // Update is called once per frame
    void Update()
    {
        // Euler z lies in [0, 360). At 45° the extra sprites mirror on x and the arrow flips on y,
        // so the projectile sprite is not upside down. At 90° or more both keep normal scale.
        if (enemyArrow.transform.rotation.eulerAngles.z >= 90f) 
        {
            extraSprites.transform.localScale = new Vector3(1f, 1f, 1f);
            enemyArrow.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (enemyArrow.transform.rotation.eulerAngles.z < 90f)
        {
            extraSprites.transform.localScale = new Vector3(-1f, 1f, 1f);
            enemyArrow.transform.localScale = new Vector3(1f, -1f, 1f);
        }

        animator.SetBool("dead", deathAnimation);

        if (dead) 
        {
            canShoot = false;
        }

        // This runs every frame while the flag is set, so one hit spawns a damage effect on each
        // frame within immuneTime.
        if (tookDamage && !dead) 
        {
            Instantiate(damageEffect, effectSpawn.transform.position, effectSpawn.transform.rotation);
        }

        // The dead flag makes this fire once, so Die is not started again on later frames.
        if (health <= 0 && !dead) 
        {
            dead = true;
            StartCoroutine(Die());
        }

        if (shootTime >= shootTimeMax)
        {
            shootTime = shootTimeMax;
        }
        else 
        {
            shootTime += 1f * Time.deltaTime;
        }
    }

    /// <summary>
    /// Hides the extra sprites and plays the death animation, then waits deathTime before spawning
    /// the death effect and destroying the enemy.
    /// </summary>
    public IEnumerator Die() 
    {
        extraSprites.SetActive(false);

        deathAnimation = true;
        yield return new WaitForSeconds(deathTime);
        Instantiate(deathEffect, effectSpawn.transform.position, effectSpawn.transform.rotation);
        Destroy(gameObject);
    }

    public void Shoot()
    {
        if (shootTime >= shootTimeMax)
        {
            StartCoroutine(ShootIE());
        }
    }

    public IEnumerator ShootIE()
    {
        // Sets the timer to zero, so a second Shoot during the one-second wait is refused.
        shootTime -= shootTime;
        yield return new WaitForSeconds(1f);

        // Checked after the wait, so an enemy that dies in the meantime, which clears canShoot in
        // Update, does not fire.
        if (canShoot) 
        {
            SpawnProjectile();
        }
    }

    public void SpawnProjectile()
    {
        if (shotgun)
        {
            for (int i = 0; i < splitAmount; i++)
            {
                GameObject proj = Instantiate(projectile, enemyArrow.transform.position, enemyArrow.transform.rotation);
                // Integer Random.Range excludes its upper bound, so a spread of 10 gives a
                // whole-degree turn from -10 to 9. A spread of 0 gives no turn.
                proj.transform.Rotate(0, 0, UnityEngine.Random.Range(-spread, spread));
                proj.GetComponent<Projectile>().speed = projectileSpeed;
                proj.GetComponent<Projectile>().despawnTime = projectileLife;
            }
        }
        else
        {
            GameObject proj = Instantiate(projectile, enemyArrow.transform.position, enemyArrow.transform.rotation);
            proj.transform.Rotate(0, 0, UnityEngine.Random.Range(-spread, spread));
            proj.GetComponent<Projectile>().speed = projectileSpeed;
            proj.GetComponent<Projectile>().despawnTime = projectileLife;
        }
    }

    /// <summary>
    /// Health can go negative; death is handled in the next Update.
    /// </summary>
    public void Damage(int damage) 
    {
        health -= damage;
        StartCoroutine(TookDamage());
    }

    public IEnumerator TookDamage() 
    {
        tookDamage = true;
        yield return new WaitForSeconds(immuneTime);
        tookDamage = false;
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Moves a bullet along its local x axis, deals damage by SendMessage, and decides by tag whether a
/// hit destroys it.
/// </summary>
public class Projectile : MonoBehaviour
{
    
    //Bool Shortcuts
    [Header("Effects")]
    public GameObject effects;
    public bool triggerEffects;
    public GameObject effectSpawn;
    public bool canPierce;
    public bool isFriendly;
    public bool isHostile;
    public bool ignoreWalls;
    public bool slowStart;
    public float speedincrease;

    public bool fastDamage;

    [Header("Skills")]
    //Movement Actions
    public float speed = 20f;
    //Effect Actions
    public int damage = 10;

    //Despawn Action
    public float despawnTime = 1f;
    public float destroyTime = 0.5f;

    //Skill Tree Things
    public Enemy enemy;
    public Player player;

    // Start is called before the first frame update
    void Start()
    {
        // Throws on start if no object with the "Enemy" tag exists.
        enemy = GameObject.FindGameObjectWithTag("Enemy").GetComponent<Enemy>();
    }

    // Update is called once per frame
    void Update()
    {
        //Tags
        if (isFriendly) {
            // The tag is applied every frame, so other scripts see the right tag even if the flag
            // changes later.
            gameObject.tag = "PlayerProjectile";
        }

        if (isHostile) {
            gameObject.tag = "EnemyProjectile";
        }

        //Projectile Translation
        if (slowStart) {
            // The cap applies only in slow-start mode; otherwise speed is uncapped.
            if (speed > 30f) {
                speed = 30f;
            }
            // Translation is per frame, not per second: speed 20 moves 0.2 units each frame.
            transform.Translate((speed / 100) + (speedincrease / 100), 0, 0);
        } else {
            transform.Translate(speed / 100, 0, 0);
        }

        //Destroys bullet after time out
        Destroy(this.gameObject, despawnTime);

        if(triggerEffects){
            Effects();
        }

    }

    //Damage Checks
    private IEnumerator OnTriggerEnter2D(Collider2D col) {
        if (isFriendly) {
            if (col.CompareTag("Enemy")) {
                if (fastDamage) {
                    // One Damage message a frame for a second; the checks below run after it.
                    for (float x = 0; x < 1; x += 1 * Time.deltaTime) {
                        col.transform.SendMessage("Damage", damage);
                        print("Sent damage to:" + col.name + " :" + damage + " damage.");
                        yield return null;
                    }
                } else {
                    col.transform.SendMessage("Damage", damage);
                    print("Sent damage to:" + col.name + " :" + damage + " damage.");
                }
            }


            if (canPierce == false) {
                // Since && binds tighter than ||, ignoreWalls applies only to the "Level" tag; the
                // other tags never destroy the bullet.
                if (col.CompareTag("localPlayer") || col.CompareTag("remotePlayer") || col.CompareTag("Don'tTrigger") ||
                    col.CompareTag("PlayerProjectile") || col.CompareTag("Level") && ignoreWalls == true) {
                                                                                                           
                } else {
                    Instantiate(effects, effectSpawn.transform.position, Quaternion.identity);
                    Destroy(this.gameObject); //destryoes projectile if not touching players
                }
            } else {
                if (canPierce == true) { //Make Most Tags Inactive for Pierce
                    // A piercing friendly bullet passes through enemies and ground, so only other
                    // tags stop it.
                    if (col.CompareTag("localPlayer") || col.CompareTag("Untagged") || col.CompareTag("Weapon") ||
                        col.CompareTag("remotePlayer") || col.CompareTag("Don'tTrigger") || col.CompareTag("PlayerProjectile") ||
                        col.CompareTag("Enemy") || (col.CompareTag("Level") && ignoreWalls == true) || col.CompareTag("Ground")) {
                    } else {
                        Instantiate(effects, effectSpawn.transform.position, Quaternion.identity);
                        Destroy(this.gameObject); //destryoes projectile if not touching players
                    }
                }
            }
        } else if (isHostile) {
            // Hostile bullets damage both player tags, but only friendly hits spawn the impact
            // effect.
            if (col.CompareTag("remotePlayer") || col.CompareTag("localPlayer")) {
                col.transform.SendMessage("Damage", damage);
            }


            if (canPierce == false) {
                if (col.CompareTag("Enemy") || col.CompareTag("Don'tTrigger")) {
                } else {
                    Destroy(this.gameObject); //destryoes projectile if not touching objects
                }
            } else {
                if (canPierce == true) { //Make Most Tags Inactive for Pierce
                    if (col.CompareTag("Enemy") || col.CompareTag("Don'tTrigger") || col.CompareTag("Player") || col.CompareTag("localPlayer") || col.CompareTag("remotePlayer")) { //If not colliding with these tags it will destroy the projectile
                    } else {
                        Destroy(this.gameObject);
                    }
                }
            }
        }
    }
    //Effects
    public void Effects() {
        //Spawn Effect
        if(effects!= null){
            // The effect object is destroyed after destroyTime, while the effect spawned on impact
            // is left to clean itself up.
            GameObject eff = Instantiate(effects, effectSpawn.transform.position, Quaternion.identity);
            Destroy(eff, destroyTime);
        }

    }
}

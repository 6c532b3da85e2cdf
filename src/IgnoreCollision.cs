/*
 * Turns off collision between this collider and any Player, Enemy or PlayerProjectile it hits,
 * after the first contact.
 */
using UnityEngine;


public class IgnoreCollision : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Enemy" || coll.gameObject.tag == "PlayerProjectile")
        {
            print(coll.collider.name + " is colliding with " + gameObject.name);
            // The ignore applies only to this pair of colliders, and the first contact has already
            // been resolved.
            Physics2D.IgnoreCollision(coll.collider, GetComponent<Collider2D>());
        }
    }
}

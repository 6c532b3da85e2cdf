/*
 * Destroys a platform shortly after anything collides with it. fallTime seconds after contact, the
 * body's constraints are replaced so that only x position and rotation stay frozen, which frees
 * vertical motion. After destroyTime more seconds the object is removed. Every collision starts
 * another coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingPlatform : MonoBehaviour
{   
    public Rigidbody2D rb;

    public float fallTime = 1f;
    public float destroyTime = 1f;

    private IEnumerator Fall()
    {
        yield return new WaitForSeconds(fallTime);
        rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        yield return new WaitForSeconds(destroyTime);
        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        StartCoroutine(Fall());
    }
}

/*
 * Receives Unity 2D collision-enter callbacks in a handler that takes no action.
 */
using UnityEngine;

public class Woosh : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        
    }
}

/*
 * Kill zone that takes 100000 health from any player-tagged collider entering the trigger.
 */
using UnityEngine;

public class Kill : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("localPlayer") || col.CompareTag("remotePlayer")) 
        {
            // The collider's object must carry a Player component.
            col.transform.GetComponent<Player>().health -= 100000;
        }
    }
}

/*
 * Keeps the player's canJump flag in step with contact between this trigger and colliders tagged
 * "Ground".
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    public PlayerControls pc;
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Ground"))
        {
            pc.canJump = true;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Setting the flag again on every physics step means that leaving one ground collider
        // while still touching another only clears the flag briefly.
        if (collision.CompareTag("Ground"))
        {
            pc.canJump = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Ground"))
        {
            pc.canJump = false;
        }
    }


}

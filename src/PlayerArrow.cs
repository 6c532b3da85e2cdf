/*
 * Each frame, turns this object toward the mouse in world space and flips flippedObject left or
 * right depending on which side of its screen position the mouse is on. The flip also resets the
 * sorting order of every child SpriteRenderer and mirrors additionalFlippedObject on y.
 * PlayerControls reads mouse and playerScreenPoint to decide facing and backwards walking.
 */
using UnityEngine;

public class PlayerArrow : MonoBehaviour
{
    public PlayerControls pc;

    public Component[] weapon;

    public Vector2 mouse;
    public Vector3 playerScreenPoint;

    public Transform flippedObject;
    public Transform additionalFlippedObject;

    // Update is called once per frame
    void Update()
    {
        //Rotates the player
        Vector3 difference = Camera.main.ScreenToWorldPoint(Input.mousePosition)
            - transform.position;
        difference.Normalize();
        // Atan2 measures the angle from +x, so a mouse straight above the object gives 90 degrees
        // and one straight to its left gives 180.
        float rotation_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, rotation_z);

        //Flips and changes sprite orders
        mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        // Only x is compared below, so flipping the mouse y against Screen.height does not change
        // the result. A mouse exactly level with the player counts as right.
        playerScreenPoint = Camera.main.WorldToScreenPoint(flippedObject.transform.position);

        if (mouse.x < playerScreenPoint.x) {
            FlipLeft();
        } else { 
            FlipRight();
        }
    }

    public void FlipLeft() {
        //Flips and changes sprite orders
        Vector3 flipScale = flippedObject.localScale;
        // The x scale is set outright to -1, so any other scale magnitude on flippedObject is
        // lost.
        flipScale.x = -1f;
        flippedObject.localScale = flipScale;

        // GetComponentsInChildren also includes this object's own renderer, and it is queried
        // again on every flip, so renderers added later are picked up.
        weapon = GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer s in weapon) {
            // Facing left puts these sprites at sorting order 8, while FlipRight uses 11.
            s.sortingOrder = 8;
        }

        // additionalFlippedObject is optional: when it is null, only flippedObject flips.
        if (additionalFlippedObject != null) {
            Vector3 flipScaleScarf = additionalFlippedObject.localScale;
            flipScaleScarf.y = -1f;
            additionalFlippedObject.localScale = flipScaleScarf;
        }
    }

    public void FlipRight() {
        //Flips and changes sprite order
        Vector3 flipScale = flippedObject.localScale;
        flipScale.x = 1f;
        flippedObject.localScale = flipScale;

        weapon = GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer s in weapon) {
            s.sortingOrder = 11;
        }

        if (additionalFlippedObject != null) {
            Vector3 flipScaleScarf = additionalFlippedObject.localScale;
            flipScaleScarf.y = 1f;
            additionalFlippedObject.localScale = flipScaleScarf;
        }
    }
}

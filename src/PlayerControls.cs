/*
 * Reads keyboard input each frame to move the player with transform.Translate, jump with
 * Rigidbody2D impulses and drive animator flags. Facing comes from PlayerArrow's mouse and
 * playerScreenPoint. Update runs in a fixed order: it sets facing and speed, runs the move
 * methods, refills jumps and sends the flags to the animator, and only then recomputes isFalling,
 * isIdleing and isRunning. So the animator receives those three as they stood at the end of the
 * previous frame.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class PlayerControls : MonoBehaviour
{
    //Keybinds
    [Header("Key Binds")]
    public string moveUp = "space";
    /// <summary>
    /// These names are passed straight to Input.GetKey and GetKeyDown, so they must match Unity's
    /// key names.
    /// </summary>
    public string moveLeft = "a";
    public string moveDown = "s";
    public string moveRight = "d";
    public int primaryAbility = 1;
    public string ability1 = "alpha1";
    public string ability2 = "alpha2";

    //Ground Movement Variables
    public int jumpCount;
    public int jumpCountMax = 1;
    public float jumpForce = 10f; //make higher for higher jump
    /// <summary>
    /// Update overwrites speed on every frame, so the inspector value has no effect.
    /// </summary>
    public float speed = 1f; //move speed of character

    //Abilities
    [Header("Abilities")]
 
    //Specializing Tree
    [Header("Specializing")]
    public int specialized;

    //Active Items
    [Header("Activatable Items")]
    public bool hasItem;
    public bool selectedItem;
    public GameObject[] activeItems;

    //Other Info
    [Header("Other Info")]
    public bool canShoot;
    public bool canJump;
    public bool isPlayer;

    public bool isBackwards;

    public int fire;

    public bool left;
    public bool right;

    //Animation Varibles
    public bool isRunning;
    public bool isIdleing;
    public bool isFalling;
    public Animator animator;
    public Animation anim;

    //Rigidbody2d and PlayerArrow
    public Rigidbody2D rb;
    public PlayerArrow pa;

    // Update is called once per frame
    public void Update()
    {
        //Flipping Character Left
        if(pa.mouse.x > pa.playerScreenPoint.x){
            left = false;
            right = true;
        }
        // When the x values are equal, neither branch runs and left and right keep their previous
        // values.
        if (pa.mouse.x < pa.playerScreenPoint.x) {
            left = true;
            right = false;
        }

        // isBackwards was set by the previous frame's MoveLeft or MoveRight, so the slower 0.4
        // speed takes effect one frame after backwards walking starts.
        if (isBackwards == true) {
            speed = 0.4f; //Backwards speed
        } else {
            speed = 0.5f; //regular speed
        }

        MoveUP();
        MoveLeft();
        MoveRight();

        //Jump Mechanics
        if (canJump == true) {
            // jumpCount is refilled on every frame that canJump holds, so air jumps are only used
            // up once the player is off the ground.
            jumpCount = jumpCountMax; //this makes it so that if you have double jump, you can jump twice
        }

        //Animation Mechanics

        animator.SetBool("isRun", isRunning);
        animator.SetBool("isIdle", isIdleing);
        animator.SetBool("isWalk", isBackwards);
        animator.SetBool("isFalling", isFalling);


        //Bool Activators
        if (canJump == true) {
            isFalling = false;
        } else {
            isFalling = true;
        }

        //Animation Bool Activators
        if (isFalling == false) {
            // Holding up or down on the ground clears idle and run but leaves isBackwards
            // unchanged.
            if (Input.GetKey(moveUp) || Input.GetKey(moveDown)) {
                isIdleing = false;
                isRunning = false;
            } else if (Input.GetKey(moveLeft) || Input.GetKey(moveRight)) {
                isIdleing = false;
                if (isBackwards == false) {
                    isRunning = true;
                }
            }
            else {
                isIdleing = true;
                isRunning = false;
                // Standing still with no keys held also ends backwards walking.
                isBackwards = false;
            }
        } else if (isFalling == true) {
            // In the air, all ground animation flags are cleared.
            isIdleing = false;
            isBackwards = false;
            isRunning = false;
        }
    }

    public void MoveUP() {
        if (Input.GetKeyDown(moveUp) && canJump == true) {
            // When canJump holds and jumpCount is above zero, a single press runs both blocks,
            // adding the jumpForce impulse and then the doubled impulse, and spending one count.
            rb.AddForce(transform.up * jumpForce, ForceMode2D.Impulse); //Jump Ontop of ground
        }
        if (Input.GetKeyDown(moveUp) && jumpCount > 0) {
            // Clearing the velocity first makes the air jump's height independent of how fast the
            // player was falling.
            rb.velocity = new Vector3(0, 0, 0);
            rb.AddForce(transform.up * jumpForce * 2, ForceMode2D.Impulse); //raising force of jump in air
            jumpCount--;
        }
    }

    public void MoveLeft() {    
        if (Input.GetKey(moveLeft)) {
            // Holding left while the mouse is to the right of the player means walking backwards.
            // Running is cleared so the animator shows the walk instead.
            if (pa.mouse.x > pa.playerScreenPoint.x) {
                isBackwards = true;
                isRunning = false;
                isIdleing = false;
            } else {
                isBackwards = false;
            }
            // The step is per frame, not scaled by time: at speed 0.5 it moves 0.05 units each
            // frame, and backwards at 0.4 it moves 0.04.
            transform.Translate(-0.1f * speed, 0f, 0f);
        }
    }

    public void MoveRight() {
        if (Input.GetKey(moveRight)) {
            if (pa.mouse.x < pa.playerScreenPoint.x) {
                isBackwards = true;
                isRunning = false;
                isIdleing = false;
            } else {
                isBackwards = false;
            }
            transform.Translate(0.1f * speed, 0f, 0f);
        }
    }
}

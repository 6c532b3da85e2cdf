/*
 * Drives a weapon pedestal. A player inside the trigger of a closed pedestal turns on the
 * highlight and lets E call Active, which marks the child Weapon as held, opens the pedestal and
 * destroys the highlight. Update copies isOpen into the animator every frame, and a pedestal
 * without an item opens itself.
 */
using UnityEngine;

public class Pedestal : MonoBehaviour
{
    public Animator animator;
    public bool isOpen;
    public bool hasItem;
    public bool canPickup;
    public GameObject highlight;
    public GameObject pedestalItem;
    public GameObject item;
    public Weapon weaponScript;
    public WeaponManager weaponManager;

    // Start is called before the first frame update
    void Start()
    {
        isOpen = false;
        highlight.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        animator.SetBool("isOpen", isOpen);

        if (hasItem == true) {
            // weaponScript is looked up again each frame while an item is present, and Active
            // relies on it being set.
            weaponScript = GetComponentInChildren<Weapon>();
        } else {
            isOpen = true;
        }
        if (canPickup == true) {
            if (Input.GetKeyDown(KeyCode.E)) {
                Active();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("localPlayer") || collision.CompareTag("remotePlayer")) {
            if (isOpen == false) {
                highlight.SetActive(true);
                canPickup = true;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision) {
        // The Enter handler checks for the localPlayer and remotePlayer tags, but this handler
        // checks for Player.
        if (collision.CompareTag("Player")) {
            if (isOpen == false) {
                highlight.SetActive(true);
                canPickup = true;
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if (isOpen == false) {
            highlight.SetActive(false);
        }
        // canPickup is cleared when any collider leaves, whatever its tag.
        canPickup = false;
    }

    public void Active() {
        weaponScript.holding = true;
        isOpen = true;
        hasItem = false;
        // Setting isOpen first keeps the trigger handlers from touching the highlight after it is
        // destroyed, since they only use it while isOpen is false.
        Destroy(highlight);
    }
}

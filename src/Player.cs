using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Holds player health and rebuilds its colors every frame from the shared CharacterColors values,
/// unless liveColors keeps the colors pushed to it.
/// </summary>
public class Player : MonoBehaviour
{
    public Color scarfColor;
    public Color playerSpriteColor;
    public SpriteRenderer scarf;
    public SpriteRenderer playerSprite;

    public bool liveColors;
    public bool immune;

    public int health = 100;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetColors() {
        scarf.color = scarfColor;
        playerSprite.color = playerSpriteColor;
    }

    // Update is called once per frame
    void Update()
    {

        SetColors();

        // Channel values are stored as 0-255 and divided to fit Color's 0-1 range, e.g. 128
        // becomes about 0.502.
        if (!liveColors) {
            scarfColor = new Color(CharacterColors.scarfR / 255f, CharacterColors.scarfG / 255f, CharacterColors.scarfB / 255f, CharacterColors.scarfA / 255f);
            playerSpriteColor = new Color(CharacterColors.playerR / 255f, CharacterColors.playerG / 255f, CharacterColors.playerB / 255f, CharacterColors.playerA / 255f);
        }

        scarf.color = scarfColor;
        playerSprite.color = playerSpriteColor;

        if (health <= 0) {
            // Death reloads the first scene in the build list rather than respawning.
            SceneManager.LoadScene(0);
        }
    }

    public void Damage(int damage) {
        // While immune, damage is dropped entirely rather than reduced.
        if (immune == false) {
            health -= damage;
        }
    }
}

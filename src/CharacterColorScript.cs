/*
 * Holds scarf and body colour channels on a 0–255 scale, shows them in the UI and applies them to
 * the player every frame. Start seeds the channels from the static CharacterColors, then from
 * saved PlayerPrefs. The per-channel setters change only the working fields. Nothing is saved
 * until SetColours copies the fields back to both stores. CharacterColors is static, so its values
 * last for the whole run, across scene loads, while PlayerPrefs carries them between runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterColorScript : MonoBehaviour
{
    /// <summary>
    /// Receives the scarf and body colours built in Update; it must be assigned, or every frame
    /// fails.
    /// </summary>
    public Player player;
    public int firstTimeSetup;

    /// <summary>
    /// Channel fields use 0–255 rather than Unity's 0–1, and every use divides by 255.
    /// </summary>
    public float scarfR = 255f;
    public float scarfG = 255f;
    public float scarfB = 255f;
    public float scarfA = 255f;

    public float playerR = 255f;
    public float playerG = 255f;
    public float playerB = 255f;
    public float playerA = 255f;

    public Image scarfRDisplay;
    public Image scarfGDisplay;
    public Image scarfBDisplay;
    public Image scarfADisplay;
    public Image scarfRGBADisplay;

    public Image playerRDisplay;
    public Image playerGDisplay;
    public Image playerBDisplay;
    public Image playerADisplay;
    public Image playerRGBADisplay;

    public Text scarfRText;
    public Text scarfGText;
    public Text scarfBText;
    public Text scarfAText;
    public Text scarfRGBAText;

    public Text playerRText;
    public Text playerGText;
    public Text playerBText;
    public Text playerAText;
    public Text playerRGBAText;

    // Start is called before the first frame update
    void Start()
    {
        scarfR = CharacterColors.scarfR;
        scarfG = CharacterColors.scarfG;
        scarfB = CharacterColors.scarfB;
        scarfA = CharacterColors.scarfA;

        playerR = CharacterColors.playerR;
        playerG = CharacterColors.playerG;
        playerB = CharacterColors.playerB;
        playerA = CharacterColors.playerA;

        // The static value read just above is the fallback, so a saved key wins over the session
        // value, and both fall back to 255 when neither has been set.
        scarfR = PlayerPrefs.GetFloat("ScarfR", scarfR);
        scarfG = PlayerPrefs.GetFloat("ScarfG", scarfG);
        scarfB = PlayerPrefs.GetFloat("ScarfB", scarfB);
        scarfA = PlayerPrefs.GetFloat("ScarfA", scarfA);

        playerR = PlayerPrefs.GetFloat("PlayerR", playerR);
        playerG = PlayerPrefs.GetFloat("PlayerG", playerG);
        playerB = PlayerPrefs.GetFloat("PlayerB", playerB);
        playerA = PlayerPrefs.GetFloat("PlayerA", playerA);
    }

    // Update is called once per frame
    void Update()
    {
        // Convert the floats to ints for displaying colour
        int scarfRInt = Mathf.RoundToInt(scarfR);
        int scarfGInt = Mathf.RoundToInt(scarfG);
        int scarfBInt = Mathf.RoundToInt(scarfB);
        int scarfAInt = Mathf.RoundToInt(scarfA);

        int playerRInt = Mathf.RoundToInt(playerR);
        int playerGInt = Mathf.RoundToInt(playerG);
        int playerBInt = Mathf.RoundToInt(playerB);
        int playerAInt = Mathf.RoundToInt(playerA);

        // Set the colour display of the given colours
        scarfRDisplay.color = new Color(scarfRInt / 255f, 0, 0, 255);
        scarfGDisplay.color = new Color(0, scarfGInt / 255f, 0, 255);
        scarfBDisplay.color = new Color(0, 0, scarfBInt / 255f, 255);
        scarfADisplay.color = new Color(0, 0, 0, scarfAInt / 255f);

        // The combined swatch and the player colours use the unrounded floats, so they can differ
        // slightly from the rounded numbers in the text.
        scarfRGBADisplay.color = new Color(scarfR / 255, scarfG / 255, scarfB / 255, scarfA / 255);

        playerRDisplay.color = new Color(playerRInt / 255f, 0, 0, 255);
        playerGDisplay.color = new Color(0, playerGInt / 255f, 0, 255);
        playerBDisplay.color = new Color(0, 0, playerBInt / 255f, 255);
        playerADisplay.color = new Color(0, 0, 0, playerAInt / 255f);

        playerRGBADisplay.color = new Color(playerR / 255, playerG / 255, playerB / 255, playerA / 255);

        player.scarfColor = new Color(scarfR / 255, scarfG / 255, scarfB / 255, scarfA / 255);
        player.playerSpriteColor = new Color(playerR / 255, playerG / 255, playerB / 255, playerA / 255);

        // Set the text display of the given colours
        scarfRText.text = scarfRInt.ToString();
        scarfGText.text = scarfGInt.ToString();
        scarfBText.text = scarfBInt.ToString();
        scarfAText.text = scarfAInt.ToString();

        scarfRGBAText.text = scarfRInt.ToString() + ", " + scarfGInt.ToString() + ", " + scarfBInt.ToString() + ", " + scarfAInt.ToString();

        playerRText.text = playerRInt.ToString();
        playerGText.text = playerGInt.ToString();
        playerBText.text = playerBInt.ToString();
        playerAText.text = playerAInt.ToString();

        playerRGBAText.text = playerRInt.ToString() + ", " + playerGInt.ToString() + ", " + playerBInt.ToString() + ", " + playerAInt.ToString();
    }

    /// <summary>
    /// Commits the working values: it writes them to CharacterColors for the current run and to
    /// PlayerPrefs under the same keys that Start reads.
    /// </summary>
    public void SetColours()
    {
        CharacterColors.scarfR = scarfR;
        CharacterColors.scarfG = scarfG;
        CharacterColors.scarfB = scarfB;
        CharacterColors.scarfA = scarfA;

        CharacterColors.playerR = playerR;
        CharacterColors.playerG = playerG;
        CharacterColors.playerB = playerB;
        CharacterColors.playerA = playerA;

        PlayerPrefs.SetFloat("ScarfR", scarfR);
        PlayerPrefs.SetFloat("ScarfG", scarfG);
        PlayerPrefs.SetFloat("ScarfB", scarfB);
        PlayerPrefs.SetFloat("ScarfA", scarfA);

        PlayerPrefs.SetFloat("PlayerR", playerR);
        PlayerPrefs.SetFloat("PlayerG", playerG);
        PlayerPrefs.SetFloat("PlayerB", playerB);
        PlayerPrefs.SetFloat("PlayerA", playerA);
    }

    /// <summary>
    /// Each of these eight setters takes one float and stores it in the matching working channel;
    /// it does no clamping or saving.
    /// </summary>
    public void ScarfR(float value)
    {
        scarfR = value;
    }

    public void ScarfG(float value)
    {
        scarfG = value;
    }

    public void ScarfB(float value)
    {
        scarfB = value;
    }

    public void ScarfA(float value)
    {
        scarfA = value;
    }

    public void PlayerR(float value)
    {
        playerR = value;
    }

    public void PlayerG(float value)
    {
        playerG = value;
    }

    public void PlayerB(float value)
    {
        playerB = value;
    }

    public void PlayerA(float value)
    {
        playerA = value;
    }
}

/// <summary>
/// Static session store for the chosen colours, defaulting to opaque white (255 on every channel).
/// </summary>
public static class CharacterColors 
{
    public static float scarfR = 255f;
    public static float scarfG = 255f;
    public static float scarfB = 255f;
    public static float scarfA = 255f;

    public static float playerR = 255f;
    public static float playerG = 255f;
    public static float playerB = 255f;
    public static float playerA = 255f;
}

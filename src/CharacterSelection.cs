/*
 * Lets the player enter a name and choose one of five weapon specialties, numbered 1 to 5. The
 * choices go into the static CharacterStatsMaster, which keeps them across scenes. Each specialty
 * method sets the number and shows only its own highlight object. Update copies both fields into
 * the static class every frame, so the latest local values always overwrite it. The name is loaded
 * from PlayerPrefs at Start and saved by SaveCharacter.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelection : MonoBehaviour
{
    public GameObject shotgunHighlight;
    public GameObject burstHighlight;
    public GameObject autoHighlight;
    public GameObject semiHighlight;
    public GameObject explosiveHighlight;

    public InputField inputField;
    public string playerName;
    public int specialty;

    public bool createdCharacter;

    void Start()
    {
        // An empty string comes back when the "playerName" key has never been saved.
        playerName = PlayerPrefs.GetString("playerName");
    }

    void Update()
    {
        CharacterStatsMaster.specialty = specialty;
        CharacterStatsMaster.playerName = playerName;
    }
    
    /// <summary>
    /// Saves the playerName field as it stands; the input argument is not read.
    /// </summary>
    public void SaveCharacter(string input) 
    {
        PlayerPrefs.SetString("playerName", playerName);
    }

    /// <summary>
    /// Reads the name from the input field itself rather than from the argument.
    /// </summary>
    public void PlayerName(string input) 
    {
        playerName = inputField.text;
        CharacterStatsMaster.playerName = playerName;
    }

    /// <summary>
    /// Specialty codes: 1 shotgun, 2 burst, 3 auto, 4 semi, 5 explosive. Each method turns on its
    /// own highlight and turns off the other four.
    /// </summary>
    public void ShotgunSpecial() 
    {
        CharacterStatsMaster.specialty = 1;
        specialty = 1;
        shotgunHighlight.SetActive(true);
        burstHighlight.SetActive(false);
        autoHighlight.SetActive(false);
        semiHighlight.SetActive(false);
        explosiveHighlight.SetActive(false);
    }

    public void BurstSpecial() 
    {
        CharacterStatsMaster.specialty = 2;
        specialty = 2;
        shotgunHighlight.SetActive(false);
        burstHighlight.SetActive(true);
        autoHighlight.SetActive(false);
        semiHighlight.SetActive(false);
        explosiveHighlight.SetActive(false);
    }

    public void AutoSpecial() 
    {
        CharacterStatsMaster.specialty = 3;
        specialty = 3;
        shotgunHighlight.SetActive(false);
        burstHighlight.SetActive(false);
        autoHighlight.SetActive(true);
        semiHighlight.SetActive(false);
        explosiveHighlight.SetActive(false);
    }

    public void SemiSpecial() 
    {
        CharacterStatsMaster.specialty = 4;
        specialty = 4;
        shotgunHighlight.SetActive(false);
        burstHighlight.SetActive(false);
        autoHighlight.SetActive(false);
        semiHighlight.SetActive(true);
        explosiveHighlight.SetActive(false);
    }

    public void ExplosiveSpecial() 
    {
        CharacterStatsMaster.specialty = 5;
        specialty = 5;
        shotgunHighlight.SetActive(false);
        burstHighlight.SetActive(false);
        autoHighlight.SetActive(false);
        semiHighlight.SetActive(false);
        explosiveHighlight.SetActive(true);
    }
}

/// <summary>
/// Static character state read across scenes; health starts at 100, and the multipliers start at 1,
/// which leaves values unchanged.
/// </summary>
public static class CharacterStatsMaster 
{
    public static int level;

    public static int health = 100;
    public static int jumpCount = 1;
    public static int specialty;
    public static string playerName;

    public static float damageMultiplier = 1f;
    public static float accuracyMultiplier = 1f;
}

/*
 * Loads the Character Select scene by name when LoadCharacterScreen is called.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class PlayGame : MonoBehaviour
{

    public void LoadCharacterScreen() {
        SceneManager.LoadScene("Character Select");
    }

}

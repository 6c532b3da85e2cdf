/*
 * Button handlers that load scenes by name; each name must match a scene included in the build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    public void Title() 
    {
        SceneManager.LoadScene("TitleScreen");
    }

    public void CharacterSelect() 
    {
        SceneManager.LoadScene("Character Select");
    }

    public void MainMenu() 
    {
        SceneManager.LoadScene("MainMenu");
    }
}

/*
 * Handles the main menu panels and buttons. Start shows the main panel and hides the host/join and
 * options panels. Play and Options open their own panel, and Back closes Options and reopens
 * Host/Join. Host and Join only log a message, PlayGame loads the scene named in PlayLevelName,
 * and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{
    public string PlayLevelName;

    public GameObject MainMenu;
    public GameObject HostJoinMenu;
    public GameObject OptionsMenu;

    void Start()
    {
        MainMenu.SetActive(true);
        HostJoinMenu.SetActive(false);
        OptionsMenu.SetActive(false);
    }

    public void PlayButton()
    {
        HostJoinMenu.SetActive(true);
    }

    public void HostButton()
    {
        print("Hosting game...");
    }

    public void JoinButton()
    {
        print("Joining game...");
    }

    public void PlayGame()
    {
        // PlayLevelName must name a scene in the build.
        SceneManager.LoadScene(PlayLevelName);
    }

    public void OptionsButton()
    {
        OptionsMenu.SetActive(true);
    }

    public void BackButton()
    {
        OptionsMenu.SetActive(false);
        HostJoinMenu.SetActive(true);
    }

    public void QuitButton()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }
}

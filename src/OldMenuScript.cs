/*
 * Drives a character menu by switching which panel GameObjects are active: a selection list, name,
 * color and specialty steps, and a settings panel. Progress lives in the "CreatedCharacter"
 * PlayerPrefs int, which Start reads to choose between the creation flow and the selection list.
 * Creation runs CreateCharacter, ConfirmName, ConfirmColor, then ConfirmSpecial, each hiding the
 * current panel and showing the next. ConfirmSpecial marks the character created here, in
 * PlayerPrefs and on the CharacterSelection reference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DatabaseControl;

public class OldMenuScript : MonoBehaviour {
	public CharacterSelection cs;

	/// <summary>
	/// 0 means no character yet and 1 means created; it mirrors the "CreatedCharacter" key and
	/// Update reads it every frame.
	/// </summary>
	public int createdCharacter;

	public GameObject warning;


	public bool isTitle;

	public bool isMenu;

	public bool confirmedName;

	public GameObject selectionList;

	public GameObject nameSelection;

	public GameObject colorSelection;

	public GameObject specialtySelection;

	public GameObject settingsMenu;

	public GameObject confirmButton;

	public GameObject continueButton;

	public GameObject settingsButton;

	public Text levelDisplay;

	public Text nameDisplay;

	public Button specialtyConfirmButton;

	void Start(){
		print (name + ": Start();");
		selectionList.SetActive (true);
		nameSelection.SetActive (false);
		colorSelection.SetActive (false);
		specialtySelection.SetActive (false);
		print (name + ": Default menu settings applied");
		// GetInt returns 0 for a missing key, so a fresh install takes the creation branch.
		createdCharacter = PlayerPrefs.GetInt ("CreatedCharacter");
		print (name + ": checking if this account created a character");
		if (createdCharacter == 0) {
			// A new account starts from empty preferences, once, so what creation saves is kept.
			PlayerPrefs.DeleteAll ();
			CreateCharacter ();
			print (name + ": Start(); calling CreateCharacter(); Void");
			continueButton.SetActive (true);
			confirmButton.SetActive (false);
			settingsButton.SetActive (false);
			print (name + ": switching buttons to continue");
		} else {
			// A returning account goes through ConfirmSpecial, which shows the selection list and
			// writes 1 again.
			ConfirmSpecial ();
			print (name + ": Start(); calling ConfirmSpecial(); Void");
			continueButton.SetActive (false);
			confirmButton.SetActive (true);
			settingsButton.SetActive (true);
			print (name + ": switching buttons to confirm");
		}
	}

	/// <summary>
	/// While createdCharacter is 0, confirmedName is set back to false every frame, so the true set
	/// by ConfirmColor lasts only until the next Update.
	/// </summary>
	void Update(){
		if (createdCharacter == 1) {
			settingsButton.SetActive (true);
		} else {
			confirmedName = false;
		}
	}

	public void Logout(){
		// Loads the scene at build index 0.
		SceneManager.LoadScene (0);
	}

	public void SettingsMenu(){
		settingsMenu.SetActive (true);
		colorSelection.SetActive (false);
		selectionList.SetActive (false);
	}

	public void Back(){
		settingsMenu.SetActive (false);
		colorSelection.SetActive(false);
		selectionList.SetActive (true);
	}

	public void ChangeColors(){
		// Reuses ConfirmName to open the color panel, then reverses its button swap so confirm is
		// shown instead of continue.
		ConfirmName ();
		continueButton.SetActive (false);
		confirmButton.SetActive (true);
	}

	public void ShowCharacter(){
		selectionList.SetActive (true);
	}

	public void DeleteCharacterWarning(){
		warning.SetActive (true);
	}

	/// <summary>
	/// Clears the creation flags and saves without reloading, so the next Start takes the creation
	/// branch.
	/// </summary>
	public void ResetStartupPrefs(){
		createdCharacter = 0;
		PlayerPrefs.SetInt ("CreatedCharacter", 0);
		PlayerPrefs.SetInt ("firstTimeSetup", 0);
		PlayerPrefs.Save ();
	}

	public void CreateCharacter(){
		selectionList.SetActive (false);
		nameSelection.SetActive (true);
		colorSelection.SetActive (false);
		specialtySelection.SetActive (false);
	}

	public void ConfirmName(){
		selectionList.SetActive (false);
		nameSelection.SetActive (false);
		colorSelection.SetActive (true);
		specialtySelection.SetActive (false);
		continueButton.SetActive (true);
		confirmButton.SetActive (false);
		confirmedName = false;
	}

	public void ConfirmColor(){
		selectionList.SetActive (false);
		nameSelection.SetActive (false);
		colorSelection.SetActive (false);
		specialtySelection.SetActive (true);
		confirmedName = true;
	}

	public void ConfirmSpecial(){	
		selectionList.SetActive (true);
		nameSelection.SetActive (false);
		colorSelection.SetActive (false);
		specialtySelection.SetActive (false);
		cs.createdCharacter = true;
		createdCharacter = 1;
		// The value is not saved here; it is kept only once PlayerPrefs is saved, such as on
		// application quit.
		PlayerPrefs.SetInt ("CreatedCharacter", 1);
	}


	public void ResetALLPlayerPrefs(){
		createdCharacter = 0;
		PlayerPrefs.DeleteAll ();
		// After the wipe, scarf and player colors are reset to 255 on every channel and saved
		// before the title scene loads.
		PlayerPrefs.SetFloat ("ScarfR", 255);
		PlayerPrefs.SetFloat ("ScarfG", 255);
		PlayerPrefs.SetFloat ("ScarfB", 255);
		PlayerPrefs.SetFloat ("ScarfA", 255);
		PlayerPrefs.SetFloat ("PlayerR", 255);
		PlayerPrefs.SetFloat ("PlayerG", 255);
		PlayerPrefs.SetFloat ("PlayerB", 255);
		PlayerPrefs.SetFloat ("PlayerA", 255);
		PlayerPrefs.Save ();
		SceneManager.LoadScene ("TitleScreen");
	}
}

/*
 * Shows the current weapon's reserve ammo, loaded ammo and name in UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public Text ReserveText;
	public Text AmmoText;
	public Text WeaponNameText;

	public Weapon currentWeaponScript;
	public GameObject weaponHolder;

	void OnEnable()
	{
	}

	void Update()
	{
        // Text Update
        currentWeaponScript = weaponHolder.GetComponentInChildren<Weapon>();

        ReserveText.text = currentWeaponScript.ammoRes.ToString();
		AmmoText.text = currentWeaponScript.ammoUse.ToString();
		WeaponNameText.text = currentWeaponScript.weaponName;
    }


}

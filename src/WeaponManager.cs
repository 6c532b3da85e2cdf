using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the held weapons and activates only the one at the front of the list.
/// </summary>
public class WeaponManager : MonoBehaviour
{
    public List<GameObject> weapons;
    public int weaponSwap = 0;

    public int weaponListSize;

    // Start is called before the first frame update
    void Start()
    {
        // Reads the list itself, since Update only assigns weaponListSize later.
        if (weapons.Count > 1)
        {    
            RefreshList();
        }
    }

    // Update is called once per frame
    void Update()
    {
        weaponListSize = weapons.Count;

        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (weaponListSize > 1)
            {
                RefreshList();
            }
        }
    }

    /// <summary>
    /// Rotates the list left by one, moving the first weapon to the end, then enables only the new
    /// first and disables the rest. An empty list throws.
    /// </summary>
    public void RefreshList()
    {
        GameObject firstWeapon = weapons[0];
        weapons.Remove(firstWeapon);
        weapons.Add(firstWeapon);
        foreach (GameObject item in weapons)
        {
            if (item == weapons[0].gameObject)
            {
                print("first item: " + item.name);
                item.SetActive(true);
                
            }

            else
            {
                print("disable item: " + item.name);
                item.SetActive(false);
            }
        }
    }
}

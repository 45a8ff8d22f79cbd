/*
 * Loads the weapon and armor choice from PlayerPrefs, unless setPowers keeps the inspector values,
 * and hands both to the PlayerController on the same object, which is disabled during this and
 * re-enabled afterwards.
 */
using UnityEngine;

public class PlayerProperties : MonoBehaviour {

	public bool setPowers;
	public int weaponType;
	public int armorType;
    public int characterType;

    public void Awake()
    {
        GetComponent<PlayerController>().enabled = false;

        if (!setPowers)
        {
            weaponType = PlayerPrefs.GetInt("Weapon");
            armorType = PlayerPrefs.GetInt("Armor");
        }

        characterType = PlayerPrefs.GetInt("Char");
        SetProperties();
    }
    void SetProperties()
    {        
        GetComponent<PlayerController>().weapon = weaponType;
        GetComponent<PlayerController>().armor = armorType;
        GetComponent<PlayerController>().enabled = true;

    }

    void Update()
    {
    }
}

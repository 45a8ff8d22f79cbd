using UnityEngine;

/// <summary>
/// Shows the character chosen in the store (the "Unit" string, a character row's name) on the sprites of
/// this object's children. characterSprites holds one sprite per name in characterNames; the first is
/// shown when none is chosen.
/// </summary>
public class CharacterInit : MonoBehaviour {

	public string[] characterNames;
	public Sprite[] characterSprites;

	void Start () {
		ResetAll();
	}

	public void ResetAll()
	{
		int index = System.Array.IndexOf(characterNames, PlayerPrefs.GetString("Unit"));
		if(index < 0)
			index = 0;

		for(int i=0; i<transform.childCount; i++)
		{
			transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = characterSprites[index];
		}
	}
}

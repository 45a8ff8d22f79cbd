using UnityEngine;

/// <summary>
/// Shows the digger's weapon and armour levels (0-4): under each holder only the child of that level
/// is active.
/// </summary>
public class PowerController : MonoBehaviour {

	public Transform weaponHolder;
	public Transform armorHolder;

	public void Start () {
		ShowLevel(weaponHolder, GetComponent<PlayerController>().weapon);
		ShowLevel(armorHolder, GetComponent<PlayerController>().armor);
	}

	void ShowLevel(Transform holder, int level)
	{
		for(int i=0; i<holder.childCount; i++)
		{
			holder.GetChild(i).gameObject.SetActive(i == level);
		}
	}
}

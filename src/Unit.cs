using UnityEngine;

/// <summary>
/// A store row: the name it is saved under and its price (diamonds for characters, gold for armour
/// and weapons).
/// </summary>
public class Unit : MonoBehaviour {

	public string unitName;
	public int price;
}

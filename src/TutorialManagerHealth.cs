using UnityEngine;

/// <summary>
/// Shows the health tutorial panel (child 0) the first time the energy runs out in a level. Later calls
/// change nothing.
/// </summary>
public class TutorialManagerHealth : MonoBehaviour {

	private bool isShown;

	public void ShowHealthTutorial()
	{
		if(isShown)
			return;

		isShown = true;
		transform.GetChild(0).gameObject.SetActive(true);
	}
}

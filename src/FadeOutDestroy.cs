using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a floating text out over about a second once isActive is set, then destroys it.
/// </summary>
public class FadeOutDestroy : MonoBehaviour {

	public bool isActive;

	void Update () {
		if(!isActive)
			return;

		Text text = GetComponent<Text>();
		Color color = text.color;
		color.a -= Time.deltaTime;
		text.color = color;
		if(color.a <= 0f)
		{
			isActive = false;
			Destroy(gameObject);
		}
	}
}

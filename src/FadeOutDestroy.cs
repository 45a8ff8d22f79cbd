using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a floating text out over about a second once isActive is set, then destroys it.
/// </summary>
public class FadeOutDestroy : MonoBehaviour {

	public bool isActive;
	public float fadeTime = 1f;

	void Update () {
		if(!isActive)
			return;

		Text text = GetComponent<Text>();
		Color color = text.color;
		color.a -= Time.deltaTime / fadeTime;
		text.color = color;
		if(color.a <= 0f)
		{
			isActive = false;
			Destroy(gameObject);
		}
	}
}

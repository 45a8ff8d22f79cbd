using UnityEngine;

/// <summary>
/// Added to a pickup once it is found: shrinks it away over about half a second, then destroys it.
/// </summary>
public class FindObject : MonoBehaviour {

	private float shrinkTime = 0.5f;
	private Vector3 startScale;
	private float timer;

	void Start () {
		startScale = transform.localScale;
	}

	void Update () {
		timer += Time.deltaTime;
		transform.localScale = startScale * Mathf.Clamp(1f - timer / shrinkTime, 0f, 1f);
		if(timer >= shrinkTime)
		{
			Destroy(gameObject);
		}
	}
}

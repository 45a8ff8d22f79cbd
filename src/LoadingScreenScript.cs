/*
 * Fills a loading bar while the game is paused, then loads a scene. LoadScene sets timeScale to 0,
 * shows the first child and starts a coroutine. Each frame the coroutine takes progress from real
 * elapsed time divided by lerpingTime, because scaled time is stopped. Once lerpingTime has
 * passed, it restores timeScale and loads targetLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScreenScript : MonoBehaviour {
	
	
	public float totalWidth;
	public float timer;
	public Image filledImage;
	public GameObject loadingCursor;
	public bool anim;
	public float startTime;
	public float lerpingTime;
	
	void Start () {
	
	
	}
	

	void Update () {
	
	
	}
	
	public void LoadScene(string targetLevel)
	{		
		Time.timeScale = 0;
		transform.GetChild(0).gameObject.SetActive (true);
		startTime = Time.realtimeSinceStartup;
		anim = true;
		StartCoroutine (TimeIndependentLerp(targetLevel));
		
	}
	
	
	
	IEnumerator TimeIndependentLerp(string targetLevel)
	{
		while (anim)
		{
			Debug.Log("hi");
			timer = (Time.realtimeSinceStartup - startTime) / lerpingTime;
			filledImage.fillAmount = timer;
			// Maps progress 0–1 to an x from −142 to 142; for example, 0.5 gives 0.
			loadingCursor.GetComponent<RectTransform>().anchoredPosition = new Vector2(timer * 284 - 142,0);
			if (Time.realtimeSinceStartup - startTime >= lerpingTime)
			{
				startTime = Time.realtimeSinceStartup;
				Debug.Log("hi2");
				Time.timeScale = 1;
				Application.LoadLevel(targetLevel);
			}
			yield return 0;
		}
		
	}
	
	
	
	
	
}

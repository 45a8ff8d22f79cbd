/*
 * Runs the splash sequence. Start fires the Animator's "Splash" trigger and starts two coroutines.
 * Through the "GAv3" object, it then starts a Google Analytics session and logs the "Splash"
 * screen.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

	public AudioClip Bubble;
	bool SplashFlag;
	public GoogleAnalyticsV3 googleAnalytics;

	
	
	void Start () {

		GetComponent<Animator>().SetTrigger ("Splash");
		StartCoroutine (SoundDelays ());
		StartCoroutine(Delay());
		
		googleAnalytics = GameObject.Find ("GAv3").GetComponent <GoogleAnalyticsV3>();
		googleAnalytics.StartSession();
		googleAnalytics.LogScreen ("Splash");


		
	}

	IEnumerator SoundDelays ()
	{
		// The waits add up, so the sound plays at 0.1, 0.6 and 0.9 seconds.
		yield return new WaitForSeconds (0.1f);
		GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (0.5f);	
		GetComponent<AudioSource> ().Play ();
		yield return new WaitForSeconds (0.3f);
		GetComponent<AudioSource> ().Play ();
		
	}

	IEnumerator Delay()
	{
	
			yield return new WaitForSeconds (2.3f);
			
			
			// Loads build index 1 at 2.3 seconds, after the last sound has started.
			Application.LoadLevel (1);
	

	}
}

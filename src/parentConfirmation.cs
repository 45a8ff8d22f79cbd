/*
 * Shows a gate that asks for a swipe with several fingers in a random direction, then fades away.
 * init picks a direction and a count of two or three fingers, and sizes the per-finger arrays. It
 * also writes the instruction text to the first child, wires the second child's button to exit and
 * starts a fade-in. While runApp is set, Update counts idle time, runs the fades, records where
 * each touch began and passes moves to Swipe. Swipe classifies the drag and marks that finger
 * correct if the direction matches. When every finger is correct, or on exit or timeout, the panel
 * fades out and stops taking raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class parentConfirmation : MonoBehaviour {

	/// <summary>
	/// Minimum drag, in screen pixels along the dominant axis, before Swipe assigns any direction.
	/// </summary>
	public int treshold = 10;

	/// <summary>
	/// Seconds without a touch before Update calls exit; any touch resets the count.
	/// </summary>
	public float appTime = 10;

	int direction;

	/// <summary>
	/// 0 or 1, set by init. The required finger count is fingerCount + 2, and this value also
	/// indexes fingerInstructionText.
	/// </summary>
	int fingerCount;

	/// <summary>
	/// Indexed by fingerCount, so it needs one entry for each of the values 0 and 1.
	/// </summary>
	string[] fingerInstructionText = new string[]{"iki","üç"};
	/// <summary>
	/// Indexed by direction, so its order must match directionVectors.
	/// </summary>
	string[] directionInstructionText = new string[] {"sağa","sola","yukarı","aşağı"};

	/// <summary>
	/// One flag per required finger. Once Swipe sets a flag, only the next init clears it.
	/// </summary>
	bool[] correctMoves;

	/// <summary>
	/// Right, left, up and down; Swipe compares its result against the entry at direction.
	/// </summary>
	Vector2[] directionVectors = new Vector2[4]{new Vector2(1,0),new Vector2(-1,0),new Vector2(0,1),new Vector2(0,-1)};
	/// <summary>
	/// Last direction classified for each finger. It stays zero until a drag passes treshold.
	/// </summary>
	Vector2[] inputDirectionVectors;
	Vector2[] firstPressPos;
	Vector2[] secondPressPos;
	Vector3 currentSwipe; 

	bool runApp;

	bool fadeIn;
	bool fadeOut;

	float fadeValue;
	Color bgColor;
	Color txtColor;
	Color exitColor;

	float waitingTime;

	public void init()
	{
		// Integer Random.Range excludes the maximum, so direction is 0–3 and fingerCount is 0–1.
		direction = Random.Range(0, 4);
		fingerCount = Random.Range(0, 2);

		// Every per-finger array holds fingerCount + 2 entries, one for each required finger.
		inputDirectionVectors = new Vector2[fingerCount + 2];
		firstPressPos = new Vector2[fingerCount + 2];
		secondPressPos = new Vector2[fingerCount + 2];
		correctMoves = new bool[fingerCount + 2];
		for (int i = 0; i < correctMoves.Length; i++)
		{
			correctMoves [i] = false;
		}

		transform.GetChild (0).gameObject.GetComponent<Text> ().text =  "Bu özelliğe erişebilmek için " +  fingerInstructionText [fingerCount] + " parmağınızla " +  directionInstructionText [direction] + " doğru swipe hareketi yapın";

	    // Base colours are captured here so that the fades change only alpha.
	    bgColor = GetComponent<Image>().color;
	    txtColor = transform.GetChild (0).gameObject.GetComponent<Text> ().color;
	    exitColor = transform.GetChild(1).gameObject.GetComponent<Image>().color;

		// Removing listeners first keeps repeated init calls from stacking exit handlers.
		transform.GetChild (1).gameObject.GetComponent<Button> ().onClick.RemoveAllListeners ();
		transform.GetChild (1).gameObject.GetComponent<Button> ().onClick.AddListener (() => {exit();});


		runApp = true;
		fadeIn = true;
		fadeOut = false;

		// Turning raycasts on lets the panel catch input while the gate is active.
		GetComponent<Image> ().raycastTarget = true;
		transform.GetChild (0).gameObject.GetComponent<Text> ().raycastTarget = true;
		transform.GetChild (1).gameObject.GetComponent<Image> ().raycastTarget = true;
		waitingTime += Time.deltaTime;
	}
		
	void Update (){
		// All of Update runs only while runApp is set; the end of the fade-out clears it.
		if (runApp) {

			waitingTime += Time.deltaTime;
			// exit resets waitingTime, so the timeout starts only one fade-out.
			if (waitingTime > appTime)
			{
				exit ();
			}

			if (Input.touchCount > 0)
			{
				waitingTime = 0;
			}

		if (fadeIn) {
			// Eases toward 1 by a fraction of deltaTime × 3 each frame. At 60 fps that closes 5%
			// of the remaining gap per frame, so alpha passes 0.99 after about 90 frames (1.5 s)
			// when starting from 0.
			fadeValue = Mathf.Lerp(fadeValue,1,Time.deltaTime * 3.0f);
			GetComponent<Image>().color = new Color(bgColor.r,bgColor.g,bgColor.b,fadeValue);
			transform.GetChild (0).gameObject.GetComponent<Text> ().color = new Color(txtColor.r,txtColor.g,txtColor.b,fadeValue);
			transform.GetChild (1).gameObject.GetComponent<Image>().color = new Color(exitColor.r,exitColor.g,exitColor.b,fadeValue);
			if (fadeValue > 0.99f)
			{
				fadeIn = false;
			}
		}

		if (fadeOut) {
			// Fade-out overrides any fade-in still in progress.
			fadeIn = false;
			fadeValue = Mathf.Lerp(fadeValue,0,Time.deltaTime * 3.0f);
			GetComponent<Image>().color = new Color(bgColor.r,bgColor.g,bgColor.b,fadeValue);
			transform.GetChild (0).gameObject.GetComponent<Text> ().color = new Color(txtColor.r,txtColor.g,txtColor.b,fadeValue);
			transform.GetChild (1).gameObject.GetComponent<Image>().color = new Color(exitColor.r,exitColor.g,exitColor.b,fadeValue);
			// The Lerp never reaches 0, so below 0.1 alpha is forced to 0 and the gate
			// deactivates.
			if (fadeValue < 0.1f)
			{
				GetComponent<Image>().color = new Color(bgColor.r,bgColor.g,bgColor.b,0);
				transform.GetChild (0).gameObject.GetComponent<Text> ().color = new Color(txtColor.r,txtColor.g,txtColor.b,0);
				transform.GetChild (1).gameObject.GetComponent<Image>().color = new Color(exitColor.r,exitColor.g,exitColor.b,0);
				fadeOut = false;
				runApp = false;
			}
		}

		// Each finger's start is kept as it begins; moves count only when exactly the required
		// number of fingers are down.
		if (Input.touchCount > 0) {
			waitingTime = 0;
				for (int i = 0; i < Input.touchCount; i++) {


					// Touch index i serves as the finger slot; the length check skips touches
					// beyond the required count.
					if (Input.GetTouch (i).phase == TouchPhase.Began && i < firstPressPos.Length) {
						firstPressPos [i] = Input.GetTouch (i).position;	
					}
					// Each move is measured from the touch's start point, so Swipe sees the whole
					// drag so far, not only the last frame's change.
					if (Input.touchCount == fingerCount + 2 && Input.GetTouch (i).phase == TouchPhase.Moved && i < secondPressPos.Length) {
						secondPressPos [i] = new Vector2 (Input.GetTouch (i).position.x, Input.GetTouch (i).position.y);
						Swipe (firstPressPos [i], secondPressPos [i], i);
				
					}
				}
		
			}

			// Flags stay set once earned, so different fingers may pass on different frames.
			bool allcorrect = true;
		
			for (int i = 0; i < correctMoves.Length; i++) {
				if (!correctMoves [i])
				{
					allcorrect = false;
					break;
				}
			}
		
			// Because correctMoves stays set, the !fadeOut check is what stops Successful and the
			// fade-out setup from running again every frame.
			if (allcorrect && !fadeOut) {

				GetComponent<Image> ().raycastTarget = false;
				transform.GetChild (0).gameObject.GetComponent<Text> ().raycastTarget = false;
				transform.GetChild (1).gameObject.GetComponent<Image> ().raycastTarget = false;

				waitingTime = 0;
				fadeOut = true;
				fadeIn = false;

				Successful ();
			}
		}
	}

	/// <summary>
	/// Classifies the drag by which component dominates and its sign, and that component's
	/// magnitude must exceed treshold. For example, a drag of (30, 80) meets only the up test (y ≥
	/// x, y ≥ 0, sum &gt; 0, 80 &gt; 10). A drag of (5, 8) meets none.
	/// </summary>
	public void Swipe (Vector2 first, Vector2 second, int i)
	{
		
		currentSwipe = new Vector3 (second.x - first.x, second.y - first.y);

		if (currentSwipe.y >= currentSwipe.x && currentSwipe.y >= 0 && currentSwipe.y + currentSwipe.x > 0 && Mathf.Abs (currentSwipe.y) > treshold)
		{
			inputDirectionVectors[i] = new Vector2(0,1);
		}
		
		if (currentSwipe.y <= currentSwipe.x && currentSwipe.y <= 0 && currentSwipe.y + currentSwipe.x < 0 && Mathf.Abs (currentSwipe.y) > treshold)
		{
			inputDirectionVectors[i]  = new Vector2(0,-1);
		}
		
		if (currentSwipe.y >= currentSwipe.x && currentSwipe.x <= 0 && currentSwipe.y + currentSwipe.x < 0 && Mathf.Abs (currentSwipe.x) > treshold)
		{
			inputDirectionVectors[i]  = new Vector2(-1,0);
		}
		
		if (currentSwipe.y <= currentSwipe.x && currentSwipe.x >= 0 && currentSwipe.y + currentSwipe.x > 0 && Mathf.Abs (currentSwipe.x) > treshold)
		{
			inputDirectionVectors[i] =  new Vector2(1,0);
		}

		// If no test matched, the previous classification is compared. That is zero until a drag
		// first passes treshold, and zero equals no direction vector.
		if (inputDirectionVectors [i] == directionVectors [direction]) {
			correctMoves [i] = true;
		}
	}

	/// <summary>
	/// Starts the fade-out without marking success. Raycasts are turned off first so input passes
	/// through while the panel fades.
	/// </summary>
	public void exit () {

		GetComponent<Image> ().raycastTarget = false;
		transform.GetChild (0).gameObject.GetComponent<Text> ().raycastTarget = false;
		transform.GetChild (1).gameObject.GetComponent<Image> ().raycastTarget = false;

		waitingTime = 0;
		fadeOut = true;
		fadeIn = false;
	}

	public void Successful () {

	}
}

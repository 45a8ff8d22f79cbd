/*
 * Drives a digging player: Update probes the point under the player to find which numbered ground
 * layer it is in, and while dig input is held it moves forward through Move, whose speed and
 * energy cost depend on that layer, the weapon and the armor. FixedUpdate steers from the
 * joystick, blends the dig sound, drains health while energy is empty, and collects pickups by
 * tag, which feed the gold, diamond, map and health state. Gold, diamond and map totals are loaded
 * from PlayerPrefs in Start or StartWithStore and written back as they change, while the shown
 * counters ease toward their targets each step. Pause, win and game-over screens stop play by
 * setting Time.timeScale to 0.
 */
using Math = System.Math;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerController: MonoBehaviour {

	/// <summary>
	/// Volume currently on the dig sound; FixedUpdate eases it toward targetDigVolume, which Update
	/// sets to 1 while digging and 0 when not.
	/// </summary>
	public float digVolume;
	public float targetDigVolume;
	public int mapCount;
	public Text mapCountText;
	public CNJoystick movementJoy;
	public float targetAngle;
	private float xAxis;
	private float yAxis;
	public Text playerDiamondText;
	/// <summary>
	/// Shown counter values; they move toward targetDiamond and targetGold each FixedUpdate, while
	/// the targets hold the real totals that get saved.
	/// </summary>
	public float playerDiamond;
	public float targetDiamond;
	public Text playerGoldText;
	public float playerGold;
	public float targetGold;
	[Header("Character")]
	public int weapon;
	public int armor;
	private int weaponIndex;
	private int armorIndex;
	public Image energyBar;
	/// <summary>
	/// Energy from 0 to 100, clamped in Update; energyIndex multiplies every drain in Move.
	/// </summary>
	public float energyPower;
	public float energyIndex;
	public GameObject healthImage;
	/// <summary>
	/// Health in half hearts, kept between 0 and 10 by ChangeHealth, so at most five hearts are
	/// filled.
	/// </summary>
	public int healthValue;
	public float healthTimer;
	public Image healthCountDown;
	public float speed;
	public float movementSpeed;
	public float extraSpeed;
	/// <summary>
	/// Highest ground layer number under the probe, or 0 when not on ground; it selects the case in
	/// Move, and values outside 1 to 4 match no case.
	/// </summary>
	public int positionIndex;
	public bool isActive;
	/// <summary>
	/// Distance dug since the last marker; a new marker is dropped once it exceeds threshHoldMode.
	/// </summary>
	public float threshHoldIndex;
	public float threshHoldMode;
	public Transform marker;
	public Transform arrow;
	public Transform effect;
	public Transform allMarkers;
	public Vector3 lastPos;
	/// <summary>
	/// Pickup modes: each is set by touching its item and cleared by the next gold or diamond it
	/// changes.
	/// </summary>
	public bool coalMode;
	public Image coalImage;
	public bool meteorMode;
	public Image meteorImage;
	public bool rubyMode;
	public Image rubyImage;
	public bool digActive;
	public bool turnLeftActive;
	public bool turnRightActive;


	/// <summary>
	/// UI button hooks: these flags stay true while pressed and are OR-ed with the keyboard input
	/// in Update.
	/// </summary>
	public void LeftButton(bool isActive)
	{
		this.turnLeftActive = isActive;
	}

	public void RightButton(bool isActive)
	{
		this.turnRightActive = isActive;
	}

	public void DigButton(bool isActive)
	{
		this.digActive = isActive;
	}

	/// <summary>
	/// Toggles pause. Pausing mutes the dig sound; resuming leaves the volume alone, and the next
	/// FixedUpdate, which doesn't run while timeScale is 0, writes digVolume back.
	/// </summary>
	public void PauseResume()
	{
		if(GameObject.Find("S&M") != null)
		{   		
			GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
		}
		if(Time.timeScale == 0)
		{
			Time.timeScale = 1;
			GameObject.Find("PausePanel").transform.GetChild(0).gameObject.SetActive(false);
		}
		else
		{
			if(GameObject.Find("S&M"))
			{
				GameObject.Find("S&M").transform.GetChild(2).GetComponent<AudioSource>().volume = 0f;
			}
			Time.timeScale = 0;
			GameObject.Find("PausePanel").transform.GetChild(0).gameObject.SetActive(true);
		}
	}

	public void Restart()
	{
		if(GameObject.Find("S&M") != null)
		{   		
			GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
		}
		// timeScale persists across scene loads, so it is reset before reloading in case the game
		// was paused.
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void Back()
	{
		
		if(GameObject.Find("S&M") != null)
		{   		
			GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
		}
		Application.LoadLevel("Menu");
	}

	public void OpenScene(string sceneName)
	{
		if(GameObject.Find("S&M") != null)
		{   		
			GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
		}
		Application.LoadLevel(sceneName);
	}

	/// <summary>
	/// Draws hearts from healthValue in half-heart units: with healthValue 5, hearts 0 and 1 are
	/// full (5 / 2 = 2), heart 2 is half because 5 is odd, and the rest are empty.
	/// </summary>
	private void CheckHealth()
	{
		for(int i=0; i<healthImage.transform.childCount; i++)
		{
			if(i < healthValue / 2)
			{
				healthImage.transform.GetChild(i).GetChild(0).gameObject.SetActive(true); // Full heart
				healthImage.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
			}
			else if(i == healthValue / 2 && healthValue % 2 == 1)
			{
				healthImage.transform.GetChild(i).GetChild(0).gameObject.SetActive(false); 
				healthImage.transform.GetChild(i).GetChild(1).gameObject.SetActive(true); // Half heart
			}
			else
			{
				healthImage.transform.GetChild(i).GetChild(0).gameObject.SetActive(false); 
				healthImage.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
			}
		}
	}

	public void ChangeHealth(int value)
	{
		healthValue += value;
		healthValue = Mathf.Clamp(healthValue, 0, 10);
		CheckHealth();
		// Clamping before the redraw keeps CheckHealth within 0 to 10; every call that leaves
		// health at 0 opens the game-over screen again.
		if(healthValue <= 0)
		{
			OpenGameOverScreen();
		}
	}

	/// <summary>
	/// Spawns a floating "+value" label from the GoldText or DiamondText resource under CanvasWorld
	/// at the pickup's spot; the world position times 100 becomes its local position on that
	/// canvas.
	/// </summary>
	private void CreateTextMessage(Vector3 pos, int value, bool isGold)
	{
		Debug.Log("text");
		Transform newText = null;
		if(isGold)
			newText = Instantiate(Resources.Load<Transform>("GoldText"));
		else
			newText = Instantiate(Resources.Load<Transform>("DiamondText"));

		newText.SetParent(GameObject.Find("CanvasWorld").transform);
		newText.GetComponent<Text>().text = "+" +value.ToString();
		newText.localScale = Vector3.one;

		newText.localPosition = new Vector2(pos.x * 100, pos.y * 100);
		newText.gameObject.AddComponent<FadeOutDestroy>().isActive = true;
	}

	void FixedUpdate()
	{
		// Eases the dig sound toward its target by 1.5 × deltaTime of the gap each step, so
		// starting and stopping digging fades instead of cutting.
		digVolume = Mathf.Lerp (digVolume, targetDigVolume, Time.deltaTime * 1.5f);
		if(GameObject.Find("S&M"))
		{
			GameObject.Find("S&M").transform.GetChild(2).GetComponent<AudioSource>().volume = digVolume;
		}

		mapCountText.text = mapCount + "/4";

		// Keeps the player between -500 and 3.4 on y; above 3.25 Update treats it as on the
		// surface.
		this.transform.position = new Vector3(this.transform.position.x, 
			Mathf.Clamp(this.transform.position.y, -500f, 3.4f), this.transform.position.z);
		xAxis = movementJoy.GetAxis ("Horizontal");
		yAxis = movementJoy.GetAxis ("Vertical");
		// Stick direction in degrees: x 1, y 1 gives 45, and rotating to 45 - 90 = -45 points the
		// local up axis, which Move and Update translate along, at the stick.
		float angle = Mathf.Atan2 (yAxis, xAxis) * Mathf.Rad2Deg;

		targetAngle = angle;


		// Turning needs both axes non-zero, so a stick held exactly on an axis, or released, keeps
		// the current heading; it turns at up to 500 degrees per second.
		if (xAxis != 0f && yAxis != 0f) {	
			transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.Euler (new Vector3 (0, 0, angle - 90f)), Time.deltaTime * 500f);
		}
	
		if (Input.GetKeyDown (KeyCode.S)) {
			GameObject.Find ("ParentConf").transform.GetChild (0).GetComponent<parentConfirmation> ().init ();
		} else if (Input.GetKeyDown (KeyCode.W)) {
			GameObject.Find ("ParentConf").transform.GetChild (0).GetComponent<parentConfirmation> ().exit ();
		}

		if (coalMode) {
			coalImage.gameObject.SetActive (true);
		} else {
			coalImage.gameObject.SetActive (false);
		}

		if (meteorMode) {
			meteorImage.gameObject.SetActive (true);
		} else {
			meteorImage.gameObject.SetActive (false);
		}

		if (rubyMode) {
			rubyImage.gameObject.SetActive (true);
		} else {
			rubyImage.gameObject.SetActive (false);
		}
			

		// Energy drain into health only runs while no StoreCanvas is open.
		if(GameObject.Find("StoreCanvas") == null)
		{
			// With energy empty, one half heart is lost every 5 seconds; the count-down fill shows
			// the time left, e.g. after 2 seconds (5 - 2) / 5 = 0.6.
			if(energyPower <= 0f)
			{
				GameObject.Find("TutorialCanvas").GetComponent<TutorialManagerHealth>().ShowHealthTutorial();
				healthTimer += Time.deltaTime;
				healthCountDown.fillAmount = (5f - healthTimer) / 5f;
				if(healthTimer >= 5f)
				{
					healthTimer = 0f;
					ChangeHealth(-1);
				}
				GameObject.Find("EnergyBg").GetComponent<Animator>().SetBool("Anim", true);
			}
			else
			{
				GameObject.Find("EnergyBg").GetComponent<Animator>().SetBool("Anim", false);
				healthCountDown.fillAmount = 1f;
				healthTimer = 0f;
			}
		}

		// Pickups are found with a 0.2 radius circle around the player, wider than the 0.05 ground
		// probe in Update.
		Collider2D[] colliders = Physics2D.OverlapCircleAll(this.transform.position,0.2f);
		for(int i=0; i<colliders.Length; i++)
		{
			if(colliders[i].gameObject.tag == "Home")
			{
				// Standing at Home recharges 20 energy per second; Update clamps it to 100.
				energyPower += Time.deltaTime * 20f;
			}
				
			if(colliders[i].gameObject.tag == "Diamond")
			{
				if(GameObject.Find("S&M"))
				{
					GameObject.Find("S&M").transform.GetChild(1).GetComponent<SoundManager>().PlaySound(1);
				}

				// A pending meteor raises this diamond from 10 to 15 and is used up.
				if(meteorMode)
				{
					meteorMode = false;
					EarnDiamond(15);
					CreateTextMessage (colliders [i].gameObject.transform.position, 15, false);
				}
				else
				{
					EarnDiamond(10);
					CreateTextMessage (colliders [i].gameObject.transform.position, 10, false);
				}
				Destroy(colliders[i].gameObject);
			}
			else if(colliders[i].gameObject.tag == "Gold")
			{
				if(GameObject.Find("S&M"))
				{
					GameObject.Find("S&M").transform.GetChild(1).GetComponent<SoundManager>().PlaySound(2);
				}

				// Gold is 25, or 20 if coal is pending, doubled by a pending ruby: ruby alone
				// gives 50, ruby with coal 40; both modes are used up.
				int multiplier = 1;
				if(rubyMode)
				{
					rubyMode = false;
					multiplier = 2;
				}

				if(coalMode)
				{
					coalMode = false;
					EarnGold(20 * multiplier);
					CreateTextMessage (colliders [i].gameObject.transform.position, 20 * multiplier, true);
				}
				else
				{
					EarnGold(25 * multiplier);
					CreateTextMessage (colliders [i].gameObject.transform.position, 25 * multiplier, true);
				}
				Destroy(colliders[i].gameObject);
			}
			else if(colliders[i].gameObject.tag == "Root")
			{
				// The collider is turned off at once so the overlap doesn't hit this item again
				// next step; FindObject is added instead of destroying it here.
				colliders[i].gameObject.GetComponent<CircleCollider2D>().enabled = false;
				colliders[i].gameObject.AddComponent<FindObject>();
				ChangeHealth(-1);
			}
			else if(colliders[i].gameObject.tag == "Coal")
			{
				coalMode = true;

				colliders[i].gameObject.GetComponent<CircleCollider2D>().enabled = false;
				colliders[i].gameObject.AddComponent<FindObject>();
			}
			else if(colliders[i].gameObject.tag == "Meteor")
			{
				meteorMode = true;
				colliders[i].gameObject.GetComponent<CircleCollider2D>().enabled = false;
				colliders[i].gameObject.AddComponent<FindObject>();
			}
			else if(colliders[i].gameObject.tag == "Ruby")
			{
				rubyMode = true;
				colliders[i].gameObject.GetComponent<CircleCollider2D>().enabled = false;
				colliders[i].gameObject.AddComponent<FindObject>();
			}
			else if(colliders[i].gameObject.tag == "Snake")
			{
				if(GameObject.Find("S&M"))
				{
					GameObject.Find("S&M").transform.GetChild(1).GetComponent<SoundManager>().PlaySound(0);
				}

				// A snake costs 10 energy; going below 0 is clamped back in Update.
				energyPower -= 10f;
				colliders[i].gameObject.GetComponent<CircleCollider2D>().enabled = false;
				colliders[i].gameObject.AddComponent<FindObject>();
			}
			else if(colliders[i].gameObject.tag == "Heart")
			{
				colliders[i].gameObject.GetComponent<CircleCollider2D>().enabled = false;
				colliders[i].gameObject.AddComponent<FindObject>();
				ChangeHealth(1);
			}
			else if(colliders[i].gameObject.tag == "Map")
			{
				if(GameObject.Find("S&M"))
				{
					GameObject.Find("S&M").transform.GetChild(1).GetComponent<SoundManager>().PlaySound(4);
				}

				// While mapCount is below 3 a map adds one to it and to the saved MapCount;
				// otherwise the saved count resets to 0, the display shows 4/4 and the win screen
				// opens two seconds later.
				if(mapCount < 3)
				{
					mapCount++;
					PlayerPrefs.SetInt("MapCount", PlayerPrefs.GetInt ("MapCount") + 1);
				}
				else
				{
					PlayerPrefs.SetInt("MapCount", 0);
					mapCount = 4;
					StartCoroutine(WinEvents());
				}
				
				colliders[i].gameObject.GetComponent<CircleCollider2D>().enabled = false;
				colliders[i].gameObject.AddComponent<FindObject>();
			}
		}
		// Shown counters walk toward their targets at 100 diamonds and 300 gold per second, and
		// the text shows the truncated whole number.
		playerDiamond = Mathf.MoveTowards(playerDiamond, targetDiamond, Time.deltaTime * 100f);
		playerDiamondText.text = ((int)playerDiamond).ToString();

		playerGold = Mathf.MoveTowards(playerGold, targetGold, Time.deltaTime * 300f);
		playerGoldText.text = ((int)playerGold).ToString();
	}

	/// <summary>
	/// Targets are saved to PlayerPrefs at once, so a collected amount persists even while the
	/// shown counter is still catching up.
	/// </summary>
	public void EarnGold(int value)
	{
		targetGold += value;
		PlayerPrefs.SetInt ("Gold", (int)targetGold);
	}

	public void EarnDiamond(int value)
	{
		targetDiamond += value;
		PlayerPrefs.SetInt ("Diamond", (int)targetDiamond);
	}

	private IEnumerator WinEvents()
	{
		// WaitForSeconds uses scaled time, so the delay also stops while the game is paused.
		yield return new WaitForSeconds(2f);
		OpenWinScreen();
	}

	public void OpenWinScreen()
	{
		if(GameObject.Find("S&M"))
		{
			GameObject.Find("S&M").transform.GetChild(2).GetComponent<AudioSource>().volume = 0f;
		}
		Time.timeScale = 0f;
		GameObject.Find("WinPanel").transform.GetChild(0).gameObject.SetActive(true);
	}

	public void OpenGameOverScreen()
	{
		if(GameObject.Find("S&M"))
		{
			GameObject.Find("S&M").transform.GetChild(2).GetComponent<AudioSource>().volume = 0f;
		}
		if(GameObject.Find("S&M"))
		{
			GameObject.Find("S&M").transform.GetChild(2).GetComponent<AudioSource>().volume = 0f;
		}
		Time.timeScale = 0f;
		GameObject.Find("GameOverPanel").transform.GetChild(0).gameObject.SetActive(true);
	}


    /// <summary>
    /// Same loading as Start, except energyPower is not reset to 100 and keeps its current value.
    /// </summary>
    public void StartWithStore()
    {

        digVolume = targetDigVolume;
        mapCount = PlayerPrefs.GetInt("MapCount");

        playerGold = PlayerPrefs.GetInt("Gold");
        targetGold = playerGold;
        playerDiamond = PlayerPrefs.GetInt("Diamond");
        targetDiamond = playerDiamond;

        CheckHealth();

        positionIndex = 0;
        energyIndex = 1f;
    }

	/// <summary>
	/// Loads saved map, gold and diamond totals and starts both counters at them so nothing
	/// animates on entry; hearts are drawn from the current healthValue, which isn't loaded from
	/// PlayerPrefs.
	/// </summary>
	public void Start () {       
        digVolume = targetDigVolume;
        mapCount = PlayerPrefs.GetInt("MapCount");
        playerGold = PlayerPrefs.GetInt("Gold");
        targetGold = playerGold;
        playerDiamond = PlayerPrefs.GetInt("Diamond");
        targetDiamond = playerDiamond;

        CheckHealth();
        positionIndex = 0;
        energyIndex = 1f;
        energyPower = 100f;
    }

    /// <summary>
    /// Tints the second child red while on ground (isActive) and white otherwise.
    /// </summary>
    void CheckState()
    {

		if(isActive)
		{
			this.transform.GetChild (1).gameObject.GetComponent<SpriteRenderer> ().color = new Color (0.9f, 0f, 0f, 1f);
		}
		else
		{
			this.transform.GetChild (1).gameObject.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
		}

        Debug.Log(isActive);
    }
		
    /// <summary>
    /// Advances one frame of digging through ground layer positionIndex. Deeper layers lower
    /// weaponIndex and raise armorIndex, so weak gear is slower and costs more; energy drops by
    /// deltaTime × 4 × energyIndex × armorIndex and speed is movementSpeed × (weaponIndex +
    /// extraSpeed) × 1.2. Example: layer 3, weapon 2, armor 1 gives weaponIndex 1 and armorIndex 2,
    /// draining 8 × energyIndex per second.
    /// </summary>
    void Move()
    {
        switch (positionIndex)
        {
            case 1:
                switch (armor)
                {
                    case 0:
                        armorIndex = 1;
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        armorIndex = 0;
                        break;

                }

                switch (weapon)
                {
                    case 0:
                        weaponIndex = 1;
                        break;

                    case 1:
                        weaponIndex = 2;
                        break;
                    case 2:
                        weaponIndex = 3;
                        break;

                    case 3:
                        weaponIndex = 4;
                        break;

                    case 4:
                        weaponIndex = 4;
                        break;
                }
                // With weaponIndex 0 nothing is drained and the sound target isn't set here, but
                // the player still moves at extraSpeed alone, which means no movement when
                // extraSpeed is 0.
                if (weaponIndex != 0)
                {
                    energyPower -= Time.deltaTime * 4f * energyIndex * armorIndex;
                    targetDigVolume = 1f;
                }

                this.transform.Translate(Vector3.up * Time.deltaTime * movementSpeed * (weaponIndex + extraSpeed) * 1.2f, Space.Self);
                break;

            case 2:
                switch (armor)
                {
                    case 0:
                        armorIndex = 2;
                        break;
                    case 1:
                        armorIndex = 1;
                        break;
                    case 2:
                    case 3:
                    case 4:
                        armorIndex = 0;
                        break;

                }

                switch (weapon)
                {
                    case 0:
                        weaponIndex = 0;
                        break;

                    case 1:
                        weaponIndex = 1;
                        break;
                    case 2:
                        weaponIndex = 2;
                        break;

                    case 3:
                        weaponIndex = 3;
                        break;

                    case 4:
                        weaponIndex = 4;
                        break;
                }
                if (weaponIndex != 0)
                {
                    energyPower -= Time.deltaTime * 4f * energyIndex * armorIndex;
                    targetDigVolume = 1f;
                }

                this.transform.Translate(Vector3.up * Time.deltaTime * movementSpeed * (weaponIndex + extraSpeed) * 1.2f, Space.Self);
                break;

            case 3:
                switch (armor)
                {
                    case 0:
                        armorIndex = 3;
                        break;
                    case 1:
                        armorIndex = 2;
                        break;
                    case 2:
                        armorIndex = 1;
                        break;
                    case 3:
                    case 4:
                        armorIndex = 0;
                        break;

                }

                switch (weapon)
                {
                    case 0:
                        weaponIndex = 0;
                        break;

                    case 1:
                        weaponIndex = 0;
                        break;
                    case 2:
                        weaponIndex = 1;
                        break;

                    case 3:
                        weaponIndex = 2;
                        break;

                    case 4:
                        weaponIndex = 3;
                        break;
                }
                if (weaponIndex != 0)
                {
                    energyPower -= Time.deltaTime * 4f * energyIndex * armorIndex;
                    targetDigVolume = 1f;
                }

                this.transform.Translate(Vector3.up * Time.deltaTime * movementSpeed * (weaponIndex + extraSpeed) * 1.2f, Space.Self);
                break;

            case 4:
                switch (armor)
                {
                    case 0:
                        armorIndex = 4;
                        break;
                    case 1:
                        armorIndex = 3;
                        break;
                    case 2:
                        armorIndex = 2;
                        break;
                    case 3:
                        armorIndex = 1;
                        break;
                    case 4:
                        armorIndex = 0;
                        break;

                }

                switch (weapon)
                {
                    case 0:
                        weaponIndex = 0;
                        break;

                    case 1:
                        weaponIndex = 0;
                        break;
                    case 2:
                        weaponIndex = 0;
                        break;

                    case 3:
                        weaponIndex = 1;
                        break;

                    case 4:
                        weaponIndex = 2;
                        break;
                }
                if (weaponIndex != 0)
                {
                    energyPower -= Time.deltaTime * 4f * energyIndex * armorIndex;
                    targetDigVolume = 1f;
                }

                this.transform.Translate(Vector3.up * Time.deltaTime * movementSpeed * (weaponIndex + extraSpeed) * 1.2f, Space.Self);
                break;
        }
    }

    /// <summary>
    /// Shows the ground probe: the same point and 0.05 radius that Update checks.
    /// </summary>
    void OnDrawGizmos()
    {
		Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(this.transform.GetChild(0).transform.position, 0.05f);

    }

	void Update () {            
		
		// The dig animation runs at targetDigVolume, so it plays at full speed only while dig
		// input is held.
		GameObject.Find ("Char").transform.GetChild (1).GetComponent<Animator> ().speed = targetDigVolume;

		// Above y 3.25 the player is on the surface: the walking sprite replaces the digging one,
		// and it animates only with horizontal input.
		if (this.transform.position.y > 3.25f) {
			GameObject.Find ("Char").transform.GetChild (1).gameObject.SetActive (false);
			GameObject.Find ("Char").transform.GetChild (0).gameObject.SetActive (true);

			if (Mathf.Abs (movementJoy.GetAxis ("Horizontal")) > 0f) {
				GameObject.Find ("Char").transform.GetChild (0).GetComponent<Animator> ().speed = 1f;
			} else {
				GameObject.Find ("Char").transform.GetChild (0).GetComponent<Animator> ().speed = 0f;
			}

			float surfaceScale = 1.337168f;
		
			// Facing is set by flipping the walker's y scale and turning the body to 270 (local up
			// pointing right) or 90 (left); with no input, angles above 200 snap to 270 and below
			// 90 to 90, so a leftover digging heading becomes sideways.
			if (movementJoy.GetAxis ("Horizontal") > 0f) {
				GameObject.Find ("Char").transform.GetChild (0).localScale = new Vector3 (surfaceScale, surfaceScale, surfaceScale);
				this.transform.eulerAngles = new Vector3 (0f, 0f, 270f);
			} else if (movementJoy.GetAxis ("Horizontal") < 0f) {
				GameObject.Find ("Char").transform.GetChild (0).localScale = new Vector3 (surfaceScale, -surfaceScale, surfaceScale);
				this.transform.eulerAngles = new Vector3 (0f, 0f, 90f);
			} else {
				if (this.transform.eulerAngles.z > 200f) {
					this.transform.eulerAngles = new Vector3 (0f, 0f, 270f);
				} else if (this.transform.eulerAngles.z < 90f) {
					this.transform.eulerAngles = new Vector3 (0f, 0f, 90f);
				}
			}


			// Pulling the stick down moves straight down at one unit per second, which is how the
			// player leaves the surface.
			if (movementJoy.GetAxis ("Vertical") < 0f) {
				this.transform.Translate (Vector3.down * Time.deltaTime, Space.World);
			}

		} else {
			GameObject.Find ("Char").transform.GetChild (1).gameObject.SetActive (true);
			GameObject.Find ("Char").transform.GetChild (0).gameObject.SetActive (false);
		}

//		energy
		energyBar.fillAmount = energyPower / 100f;

        // Any Ground collider at the probe sets isActive and the highest layer number among them;
        // Ground names must parse as integers or int.Parse throws. Any Marker or Home hit clears
        // isActive and stops the scan, whatever its place in the array.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(this.transform.GetChild(0).transform.position, 0.05f);
        if(colliders.Length > 0)
        {
            positionIndex = 0;

            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject.tag == "Ground")
                {
                    int collIndex = int.Parse(colliders[i].gameObject.name);

                    if (collIndex > positionIndex)
                    {
                        positionIndex = collIndex;
                    }
                    isActive = true;

                }
                else if (colliders[i].gameObject.tag == "Marker" || colliders[i].gameObject.tag == "Home")
                {
                    isActive = false;
                    positionIndex = 0;
                    threshHoldIndex = 0f;
                    break;
                }

                Debug.Log(colliders[i].gameObject.name);
            }
        }
        else
        {
            isActive = false;
        }

        if (isActive)
        {
            // Distance accumulates only while on ground; e.g. with threshHoldMode 1, moving 0.3
            // per frame drops a marker on the fourth frame (1.2 > 1).
            threshHoldIndex += Vector3.Distance(lastPos, this.transform.position);
        }
        else
        {
            threshHoldIndex = 0f;
            positionIndex = 0;
        }

        if (threshHoldIndex > threshHoldMode)
        {
            threshHoldIndex = 0f;
            // The marker is spawned at the arrow and kept under allMarkers; the effect appears at
            // the third child.
            Transform newMark = Instantiate(marker, this.arrow.transform.position, Quaternion.identity);
            newMark.transform.SetParent(allMarkers);

			Instantiate(effect, this.transform.GetChild(2).position, Quaternion.identity);
        }

        // Stored after the threshold check so the next frame measures only its own movement.
        lastPos = this.transform.position;

        CheckState();
        // Digging starts with the up arrow, the dig button, or a stick pushed so far that |x| +
        // |y| > 1: x 0.8, y 0.5 gives 1.3 and digs, x 0.6, y 0.3 gives 0.9 and doesn't. These axes
        // come from FixedUpdate.
        if (Input.GetKey(KeyCode.UpArrow) || digActive || Math.Abs(xAxis) + Math.Abs(yAxis) > 1f)
        {
			if (isActive) {
				if (energyPower > 0f) {
					Move ();
				}
			} else {
				// Off ground the player moves at a fixed movementSpeed × 2.4 with no energy cost,
				// whatever the gear.
				targetDigVolume = 1f;
				this.transform.Translate (Vector3.up * Time.deltaTime * movementSpeed * 2.4f, Space.Self);
			}
        }
        else
        {
            targetDigVolume = 0f;
        }


        // Clamping after Move keeps energy, and the energy bar next frame, within 0 to 100.
        energyPower = Mathf.Clamp(energyPower, 0f, 100f);

        // Left and right turn at speed degrees per second, left being positive z.
        if (Input.GetKey(KeyCode.LeftArrow) || turnLeftActive)
        {
            this.transform.Rotate(0, 0, Time.deltaTime * speed);
        }
        if (Input.GetKey(KeyCode.RightArrow) || turnRightActive)
        {
            this.transform.Rotate(0, 0, Time.deltaTime * -speed);
        }
    }
}

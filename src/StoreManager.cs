/*
 * Runs the in-game store. It loads the gold and diamond balances from PlayerPrefs, binds each
 * store button to a purchase handler, and redraws every card's label, badge and enabled state from
 * the saved prefs and the current balance. Start does the loading and binding, and OpenStoreCanvas
 * runs it again, so every opening rereads the prefs. Purchases go through BuyItem (consumables and
 * units) or BuyPower (armor and weapons). Each of these lowers targetGold or targetDiamond, writes
 * it back to PlayerPrefs and calls the Check methods. FixedUpdate then slides the displayed
 * counters toward those targets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// The code expects a fixed child layout on each card. Child 2 is the action button; its child 0 is
/// the button label and its child 1 is hidden once the entry is owned or maxed. On list cards child
/// 0 is the name Text. On the two upgrade cards child 0 is an Image and child 1 is a name Text.
/// </summary>
public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// These are swapped by OpenStoreCanvas and closeDelay. While the store is open, storeCanvas is
    /// shown and the other four are hidden.
    /// </summary>
    public Transform storeCanvas;
    public Transform pausePanel;
    public Transform mainCanvas;
    public Transform CNcamera;
    public Transform pauseButton;

    /// <summary>
    /// Every child of these three panels must carry a Unit component. Its unitName is the
    /// PlayerPrefs ownership key (1 means owned). For the armor and weapon panels it is also the
    /// name that BuyPower, CheckArmors and CheckWeapons match against.
    /// </summary>
    public Transform contentPanel;
    public Transform contentPanelArmor;
    public Transform contentPanelWeapon;

    /// <summary>
    /// Upgrade cards driven by the saved "Weapon" and "Armor" levels, which run from 0 (the default
    /// for a missing key) up to 4.
    /// </summary>
    public Transform weaponObject;
    public Transform armorObject;
    /// <summary>
    /// These arrays are indexed by the saved level. Prices and sprites use the level itself, while
    /// names use level + 1, so below the maximum names need one more entry than prices. For
    /// example, Weapon = 2 shows weaponSprites[2] and weaponNames[3] and charges weaponPrices[2].
    /// At level 4, sprite index 3 and name index 4 are used.
    /// </summary>
    public int[] weaponPrices;
    public int[] armorPrices;
    public string[] weaponNames;
    public Sprite[] weaponSprites;
    public string[] armorNames;
    public Sprite[] armorSprites;

    /// <summary>
    /// Consumable cards. The object itself holds the Button, and child 2 is a count badge whose
    /// child 0 is the count Text.
    /// </summary>
    public Transform carrotObject;
    public Transform cakeObject;
    public Transform helmetObject;
    public Transform radarObject;

    public Text playerDiamondText;
    /// <summary>
    /// playerDiamond is only the animated on-screen value. targetDiamond is the real balance:
    /// purchases lower it and it is what gets saved to "Diamond".
    /// </summary>
    public float playerDiamond;
    public float targetDiamond;

    public Text playerGoldText;
    /// <summary>
    /// The same split as the diamond pair: targetGold is the real balance saved to "Gold", and
    /// playerGold trails it for display.
    /// </summary>
    public float playerGold;
    public float targetGold;

    /// <summary>
    /// Assigned by lookup in Start outside the "Play" scene; inside that scene it keeps whatever
    /// was set on the component.
    /// </summary>
    public GoogleAnalyticsV3 googleAnalytics;
    


    /// <summary>
    /// Loads balances, rebinds buttons and redraws every card. Unity calls it once on its own, and
    /// OpenStoreCanvas calls it again on each opening.
    /// </summary>
    void Start()
    {
        // The analytics object is looked up by name only in scenes other than "Play". A failed
        // Find there would make the GetComponent call throw.
        if (Application.loadedLevelName != "Play")
        {
            googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
            googleAnalytics.LogScreen("Store");
        }

        // WaitForSeconds runs on scaled time, so if the time scale were 0 when the store opens,
        // closeDelay would never finish and the canvases would never swap back.
        Time.timeScale = 1.0f;
        // A missing key reads as 0. The shown and target values start equal so the counter does
        // not animate when the store opens.
        playerGold = PlayerPrefs.GetInt("Gold");
        targetGold = playerGold;

        playerDiamond = PlayerPrefs.GetInt("Diamond");
        targetDiamond = playerDiamond;

        // Initialize must come first, because it sets every list button interactable with generic
        // labels. The Check calls then overwrite those labels and states from the prefs and
        // balances.
        Initialize();
        CheckPowers();
        CheckUnits();
        CheckArmors();
        CheckWeapons();
        CheckItems();
    }


    /// <summary>
    /// Opens the store over the running game by hiding the main UI, camera controls and pause UI.
    /// </summary>
    public void OpenStoreCanvas()
    {
        // Rerunning Start picks up gold, diamonds and items saved during play since the last
        // opening.
        Start();

        mainCanvas.gameObject.SetActive(false);
        CNcamera.gameObject.SetActive(false);
        pauseButton.gameObject.SetActive(false);
        pausePanel.gameObject.SetActive(false);

        storeCanvas.gameObject.SetActive(true);

    }

    /// <summary>
    /// Reruns the setup methods on the character and player components so that equipment chosen in
    /// the store takes effect, then defers the canvas swap to closeDelay.
    /// </summary>
    public void CloseStoreCanvas()
    {
        GameObject.Find("Char").GetComponent<CharacterInit>().ResetAll();
        GameObject.Find("Player").GetComponent<PlayerProperties>().Awake();
        GameObject.Find("Player").GetComponent<PowerController>().Start();
        GameObject.Find("Player").GetComponent<PlayerController>().StartWithStore();

        StartCoroutine(closeDelay());

    }

    /// <summary>
    /// Waits 0.15 seconds of scaled time, then restores the game UI and hides the store. The delay
    /// sits between the player setup calls in CloseStoreCanvas and the swap.
    /// </summary>
    IEnumerator closeDelay()
    {
        yield return new WaitForSeconds(0.15f);

        CNcamera.gameObject.SetActive(true);
        pauseButton.gameObject.SetActive(true);

        storeCanvas.gameObject.SetActive(false);
        mainCanvas.gameObject.SetActive(true);
    }


    /// <summary>
    /// Plays click sound 0 when the "S&amp;M" object exists, then loads the named scene. Scenes
    /// without that object still load, just silently.
    /// </summary>
    public void OpenScene(string levelName)
    {
        if (GameObject.Find("S&M") != null)
        {
            // Child index 3 of "S&M" must hold the OtherSounds component. Index 0 serves clicks
            // and consumables; index 1 is used for equipment and unit purchases.
            GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
        }

        Application.LoadLevel(levelName);
    }

    /// <summary>
    /// Buys one consumable for gold: Carrot costs 50, and Cake, Helmet and Radar cost 100 each.
    /// Nothing here checks the balance; affordability is enforced only by CheckItems disabling the
    /// buttons. An unknown name changes nothing but still redraws.
    /// </summary>
    public void BuyItem(string objectType)
    {
        switch (objectType)
        {
            case "Carrot":
                // Example: with 120 gold, buying Cake raises its count by one and saves 20 gold.
                // CheckItems then disables all four buttons, since 20 is below 50.
                PlayerPrefs.SetInt("Carrot", PlayerPrefs.GetInt("Carrot") + 1);
                targetGold -= 50;
                PlayerPrefs.SetInt("Gold", (int)targetGold);

                if (GameObject.Find("S&M") != null)
                {
                    GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
                }
                break;

            case "Cake":
                PlayerPrefs.SetInt("Cake", PlayerPrefs.GetInt("Cake") + 1);
                targetGold -= 100;
                PlayerPrefs.SetInt("Gold", (int)targetGold);

                if (GameObject.Find("S&M") != null)
                {
                    GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
                }
                break;

            case "Helmet":
                PlayerPrefs.SetInt("Helmet", PlayerPrefs.GetInt("Helmet") + 1);
                targetGold -= 100;
                PlayerPrefs.SetInt("Gold", (int)targetGold);

                if (GameObject.Find("S&M") != null)
                {
                    GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
                }
                break;

            case "Radar":
                PlayerPrefs.SetInt("Radar", PlayerPrefs.GetInt("Radar") + 1);
                targetGold -= 100;
                PlayerPrefs.SetInt("Gold", (int)targetGold);

                if (GameObject.Find("S&M") != null)
                {
                    GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
                }
                break;

            // An unmatched name changes no prefs and plays no sound.
            default: break;
        }

        

        // CheckPowers runs as well because the upgrade buttons depend on the gold that just
        // dropped.
        CheckItems();
        CheckPowers();
    }

    /// <summary>
    /// Shows each consumable's count badge only when the count is above zero. It then enables each
    /// buy button only if targetGold covers that item's cost.
    /// </summary>
    void CheckItems()
    {
        if(PlayerPrefs.GetInt("Carrot")>0)
        {
            // The count Text is rewritten only while the badge is visible, and a hidden badge
            // keeps its last number.
            carrotObject.GetChild(2).gameObject.SetActive(true);
            carrotObject.GetChild(2).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Carrot").ToString();
        }
        else
        {
            carrotObject.GetChild(2).gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Cake")>0)
        {
            cakeObject.GetChild(2).gameObject.SetActive(true);
            cakeObject.GetChild(2).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Cake").ToString();
        }
        else
        {
            cakeObject.GetChild(2).gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Helmet")>0)
        {
            helmetObject.GetChild(2).gameObject.SetActive(true);
            helmetObject.GetChild(2).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Helmet").ToString();
        }
        else
        {
            helmetObject.GetChild(2).gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Radar")>0)
        {
            radarObject.GetChild(2).gameObject.SetActive(true);
            radarObject.GetChild(2).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Radar").ToString();
        }
        else
        {
            radarObject.GetChild(2).gameObject.SetActive(false);
        }



        // These thresholds must match the costs charged in BuyItem(string): 50 for Carrot and 100
        // for the rest.
        if (targetGold >= 50)
        {
            carrotObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            carrotObject.GetComponent<Button>().interactable = false;
        }

        if (targetGold >= 100)
        {
            helmetObject.GetComponent<Button>().interactable = true;
            radarObject.GetComponent<Button>().interactable = true;
            cakeObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            cakeObject.GetComponent<Button>().interactable = false;
            helmetObject.GetComponent<Button>().interactable = false;
            radarObject.GetComponent<Button>().interactable = false;
        }


    }

    /// <summary>
    /// Redraws the two upgrade cards from the saved levels. At level 4 the card shows the last
    /// sprite and name and disables the button. Below 4 it shows the current sprite, the next name
    /// and the upgrade price, enabled only when gold covers it.
    /// </summary>
    void CheckPowers()
    {

        // Only the exact value 4 takes the maxed branch. Any value above 4 goes to the else branch
        // and indexes past the usual array sizes.
        if (PlayerPrefs.GetInt("Weapon") == 4)
        {
            weaponObject.GetChild(0).GetComponent<Image>().sprite = weaponSprites[3];
            weaponObject.GetChild(1).GetComponent<Text>().text = weaponNames[4];
            weaponObject.GetChild(2).GetChild(0).GetComponent<Text>().text = "Maksimum";
            weaponObject.GetChild(2).GetComponent<Button>().interactable = false;
            weaponObject.GetChild(2).GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            // Example: Armor = 0 shows armorSprites[0] and armorNames[1], with armorPrices[0]
            // after the label text.
            weaponObject.GetChild(0).GetComponent<Image>().sprite = weaponSprites[PlayerPrefs.GetInt("Weapon")];
            weaponObject.GetChild(1).GetComponent<Text>().text = weaponNames[PlayerPrefs.GetInt("Weapon") + 1];
            weaponObject.GetChild(2).GetChild(0).GetComponent<Text>().text = "Yükselt " + weaponPrices[PlayerPrefs.GetInt("Weapon")].ToString();
            if (targetGold >= weaponPrices[PlayerPrefs.GetInt("Weapon")])
            {
                weaponObject.GetChild(2).GetComponent<Button>().interactable = true;
            }
            else
            {
                weaponObject.GetChild(2).GetComponent<Button>().interactable = false;
            }
        }


        if (PlayerPrefs.GetInt("Armor") == 4)
        {
            armorObject.GetChild(0).GetComponent<Image>().sprite = armorSprites[3];
            armorObject.GetChild(1).GetComponent<Text>().text = armorNames[4];
            armorObject.GetChild(2).GetChild(0).GetComponent<Text>().text = "Maksimum";
            armorObject.GetChild(2).GetComponent<Button>().interactable = false;
            armorObject.GetChild(2).GetChild(1).gameObject.SetActive(false);
        }

        else
        {
            armorObject.GetChild(0).GetComponent<Image>().sprite = armorSprites[PlayerPrefs.GetInt("Armor")];
            armorObject.GetChild(1).GetComponent<Text>().text = armorNames[PlayerPrefs.GetInt("Armor") + 1];
            armorObject.GetChild(2).GetChild(0).GetComponent<Text>().text = "Yükselt " + armorPrices[PlayerPrefs.GetInt("Armor")].ToString();
            if (targetGold >= armorPrices[PlayerPrefs.GetInt("Armor")])
            {
                armorObject.GetChild(2).GetComponent<Button>().interactable = true;
            }
            else
            {
                armorObject.GetChild(2).GetComponent<Button>().interactable = false;
            }
        }


    }

    /// <summary>
    /// Rebinds every store button and writes starting labels. Each binding is removed first, so
    /// calling it again on every opening does not stack handlers.
    /// </summary>
    void Initialize()
    {
        // RemoveAllListeners clears only listeners added from code. Without it, each reopening
        // would add another handler, and one click would run the purchase several times.
        weaponObject.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
        armorObject.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
        // The lambda reads the level from PlayerPrefs at click time, so it always targets the next
        // name and current price. The level advances only if that name is one of BuyPower's cases.
        weaponObject.GetChild(2).GetComponent<Button>().onClick.AddListener(() => { BuyPower(weaponNames[PlayerPrefs.GetInt("Weapon") + 1], weaponPrices[PlayerPrefs.GetInt("Weapon")]); });
        armorObject.GetChild(2).GetComponent<Button>().onClick.AddListener(() => { BuyPower(armorNames[PlayerPrefs.GetInt("Armor") + 1], armorPrices[PlayerPrefs.GetInt("Armor")]); });

        // Unit cards are bound to the diamond overload of BuyItem, while the armor and weapon
        // panels below go to BuyPower.
        for (int i = 0; i < contentPanel.childCount; i++)
        {
            Transform current = contentPanel.GetChild(i);
            current.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
            // The locals are declared inside the loop body, so each lambda captures its own unit
            // name and price rather than the last iteration's.
            string currentUnit = contentPanel.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanel.GetChild(i).GetComponent<Unit>().price;
            // The visible name comes from the GameObject's name, not from Unit.unitName.
            current.GetChild(0).GetComponent<Text>().text = current.gameObject.name;

            // Both branches end with the button enabled and bound to the same call. The owned
            // label and enabled state set here are replaced by CheckUnits right after.
            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                current.GetChild(2).GetChild(0).GetComponent<Text>().text = "Satın alındı";
                current.GetChild(2).GetComponent<Button>().interactable = false;

                Button myButton = current.GetChild(2).GetComponent<Button>();
                myButton.interactable = true;
                // For an owned unit the click only re-equips it, because BuyItem charges only
                // while the ownership pref is 0.
                myButton.onClick.AddListener(() => { BuyItem(currentUnit, currentPrice); });

            }
            else
            {
                current.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();

                Button myButton = current.GetChild(2).GetComponent<Button>();
                myButton.interactable = true;
                myButton.onClick.AddListener(() => { BuyItem(currentUnit, currentPrice); });
            }
        }


        //Armor And Weapons
        for (int i = 0; i < contentPanelArmor.childCount; i++)
        {
            Transform current = contentPanelArmor.GetChild(i);
            current.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
            string currentUnit = contentPanelArmor.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanelArmor.GetChild(i).GetComponent<Unit>().price;


            // Owned entries still call BuyPower with their price, and BuyPower's owned branch then
            // only equips without charging.
            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                current.GetChild(2).GetChild(0).GetComponent<Text>().text = "Satın alındı";
                current.GetChild(2).GetComponent<Button>().interactable = false;

                Button myButton = current.GetChild(2).GetComponent<Button>();
                myButton.interactable = true;
                myButton.onClick.AddListener(() => { BuyPower(currentUnit, currentPrice); });

            }
            else
            {
                current.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();

                Button myButton = current.GetChild(2).GetComponent<Button>();
                myButton.interactable = true;
                myButton.onClick.AddListener(() => { BuyPower(currentUnit, currentPrice); });

            }

        }

        for (int i = 0; i < contentPanelWeapon.childCount; i++)
        {
            Transform current = contentPanelWeapon.GetChild(i);
            current.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();

            string currentUnit = contentPanelWeapon.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanelWeapon.GetChild(i).GetComponent<Unit>().price;

            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                current.GetChild(2).GetChild(0).GetComponent<Text>().text = "Satın alındı";
                current.GetChild(2).GetComponent<Button>().interactable = false;

                Button myButton = current.GetChild(2).GetComponent<Button>();
                myButton.interactable = true;
                myButton.onClick.AddListener(() => { BuyPower(currentUnit, currentPrice); });
            }
            else
            {
                current.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();

                Button myButton = current.GetChild(2).GetComponent<Button>();
                myButton.interactable = true;
                myButton.onClick.AddListener(() => { BuyPower(currentUnit, currentPrice); });
            }

        }


    }

    /// <summary>
    /// Calls that pass only a name charge 0. A name that matches no case changes no prefs and only
    /// redraws the panels.
    /// </summary>
    void BuyPower(string powerName, int price = 0)
    {
        // Every name follows the same pattern. An owned name only sets the level; an unowned one
        // is charged, marked owned and set as the level, with sound 1.
        Debug.Log("Buy: " + powerName + " - " + price);

        switch (powerName)
        {
            case "Bez Zırh":
                // An owned entry is re-equipped for free, which is also how a lower level can be
                // chosen again.
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Armor", 1);
                    break;
                }
                else
                {
                    // No balance check happens here; the buttons are enabled only when
                    // CheckArmors, CheckWeapons or CheckPowers found the price affordable.
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Armor", 1);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                    break;
                }

            case "Bakır Zırh":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Armor", 2);
                    break;
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Armor", 2);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                    break;
                }

            case "Demir Zırh":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Armor", 3);
                    break;
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Armor", 3);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                    break;
                }

            case "Çelik Zırh":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Armor", 4);
                    break;
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Armor", 4);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                    break;
                }


            // Weapon cases mirror the armor ones but write the "Weapon" level, 1 through 4.
            case "Tahta Eldiven":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Weapon", 1);
                    break;
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Weapon", 1);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                    break;
                }

            case "Bakır Eldiven":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Weapon", 2);
                    break;
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Weapon", 2);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                    break;
                }

            case "Demir Eldiven":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Weapon", 3);
                    break;
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Weapon", 3);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                    break;
                }

            case "Çelik Eldiven":
                if (PlayerPrefs.GetInt(powerName) == 1)
                {
                    PlayerPrefs.SetInt("Weapon", 4);
                    break;
                }
                else
                {
                    targetGold -= price;
                    PlayerPrefs.SetInt("Gold", (int)targetGold);
                    PlayerPrefs.SetInt(powerName, 1);
                    PlayerPrefs.SetInt("Weapon", 4);
                    if (GameObject.Find("S&M") != null)
                    {
                        GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
                    }
                    break;
                }
        }

        // All four views are redrawn because one purchase changes both ownership and gold, and
        // both affect every card's state.
        CheckArmors();
        CheckWeapons();
        CheckPowers();
        CheckItems();
    }


    /// <summary>
    /// Sets each armor card to one of three states: equipped (disabled), owned but unequipped
    /// (enabled to equip), or unowned (showing its price, enabled only if gold covers it).
    /// </summary>
    void CheckArmors()
    {
        for (int i = 0; i < contentPanelArmor.childCount; i++)
        {
            Transform current = contentPanelArmor.GetChild(i);
            string currentUnit = contentPanelArmor.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanelArmor.GetChild(i).GetComponent<Unit>().price;
            // A name outside the four cases keeps index 0, which equals the Armor level before
            // anything is bought.
            int index = 0;

            switch (currentUnit)
            {
                case "Bez Zırh": index = 1; break;
                case "Bakır Zırh": index = 2; break;
                case "Demir Zırh": index = 3; break;
                case "Çelik Zırh": index = 4; break;
            }

            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                // Example: with "Armor" at 3, only the card whose name maps to index 3 is shown as
                // in use and disabled.
                if (PlayerPrefs.GetInt("Armor") == index)
                {
                    current.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullanılıyor";
                    current.GetChild(2).GetComponent<Button>().interactable = false;
                }
                else
                {
                    current.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullan";
                    current.GetChild(2).GetComponent<Button>().interactable = true;
                }

                // Child 1 of the button is hidden for owned entries only; nothing in this class
                // shows it again.
                current.GetChild(2).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                current.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();

                Button myButton = current.GetChild(2).GetComponent<Button>();

                // A price equal to the balance counts as affordable.
                if (currentPrice <= targetGold)
                {
                    myButton.interactable = true;
                }
                else
                {
                    myButton.interactable = false;
                }
            }
        }

    }

    /// <summary>
    /// Same three-state logic as CheckArmors, using the glove names and the "Weapon" level.
    /// </summary>
    void CheckWeapons()
    {
        for (int i = 0; i < contentPanelWeapon.childCount; i++)
        {
            Transform current = contentPanelWeapon.GetChild(i);
            string currentUnit = contentPanelWeapon.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanelWeapon.GetChild(i).GetComponent<Unit>().price;
            int index = 0;

            switch (currentUnit)
            {
                case "Tahta Eldiven": index = 1; break;
                case "Bakır Eldiven": index = 2; break;
                case "Demir Eldiven": index = 3; break;
                case "Çelik Eldiven": index = 4; break;
            }

            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                if (PlayerPrefs.GetInt("Weapon") == index)
                {
                    current.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullanılıyor";
                    current.GetChild(2).GetComponent<Button>().interactable = false;
                }
                else
                {
                    current.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullan";
                    current.GetChild(2).GetComponent<Button>().interactable = true;
                }

                current.GetChild(2).GetChild(1).gameObject.SetActive(false);

            }
            else
            {
                current.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();

                Button myButton = current.GetChild(2).GetComponent<Button>();

                if (currentPrice <= targetGold)
                {
                    myButton.interactable = true;
                }
                else
                {
                    myButton.interactable = false;
                }
            }


        }
    }

    /// <summary>
    /// Same three-state logic for the unit list. It compares the equipped unit by the "Unit" string
    /// pref rather than by a level number, and checks affordability against diamonds instead of
    /// gold.
    /// </summary>
    void CheckUnits()
    {
        for (int i = 0; i < contentPanel.childCount; i++)
        {
            Transform current = contentPanel.GetChild(i);
            string currentUnit = contentPanel.GetChild(i).GetComponent<Unit>().unitName;
            int currentPrice = contentPanel.GetChild(i).GetComponent<Unit>().price;

            if (PlayerPrefs.GetInt(currentUnit) == 1)
            {
                if (PlayerPrefs.GetString("Unit") == currentUnit)
                {
                    current.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullanılıyor";
                    current.GetChild(2).GetComponent<Button>().interactable = false;
                }
                else
                {
                    current.GetChild(2).GetChild(0).GetComponent<Text>().text = "Kullan";
                    current.GetChild(2).GetComponent<Button>().interactable = true;
                }

                current.GetChild(2).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                current.GetChild(2).GetChild(0).GetComponent<Text>().text = currentPrice.ToString();

                Button myButton = current.GetChild(2).GetComponent<Button>();

                if (currentPrice <= targetDiamond)
                {
                    myButton.interactable = true;
                }
                else
                {
                    myButton.interactable = false;
                }

            }
        }
    }

    /// <summary>
    /// Charges diamonds only the first time a unit is bought, then always makes it the equipped
    /// unit. A repeat click therefore switches units for free.
    /// </summary>
    void BuyItem(string unitName, int price)
    {
        // A missing key reads as 0, so any unit never seen before is treated as unowned and
        // charged.
        if (PlayerPrefs.GetInt(unitName) == 0)
        {
            PlayerPrefs.SetInt(unitName, 1);
            targetDiamond -= price;
            PlayerPrefs.SetInt("Diamond", (int)targetDiamond);

            if (GameObject.Find("S&M") != null)
            {
                GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(1);
            }
        }

        PlayerPrefs.SetString("Unit", unitName);
        // Only the unit list is redrawn, because gold and levels did not change.
        CheckUnits();

        Debug.Log(unitName + "-" + price);
    }




    /// <summary>
    /// Eases each shown counter toward its target by a fixed amount per second: diamonds at 100 and
    /// gold at 300. Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s gold moves
    /// by 6 per tick. A 100-gold purchase finishes in about a third of a second.
    /// </summary>
    void FixedUpdate()
    {
        playerDiamond = Mathf.MoveTowards(playerDiamond, targetDiamond, Time.deltaTime * 100);
        // The cast truncates the fraction, so a counter still moving shows whole numbers only.
        playerDiamondText.text = ((int)playerDiamond).ToString();

        playerGold = Mathf.MoveTowards(playerGold, targetGold, Time.deltaTime * 300);
        playerGoldText.text = ((int)playerGold).ToString();
    }
}

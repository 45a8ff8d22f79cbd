/*
 * Shows a list of other games only when a fixed web page can be reached. At start it reads the
 * opening characters of that page synchronously and shows the more-games button only if they
 * contain a marker string. It then downloads a JSON list, reuses or creates one prefab entry for
 * each listed game other than gameID, and labels each entry with default art. A second coroutine
 * downloads the list again and fills in the icons in the same order. Clicks map back to the list
 * through each entry's object name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

public class MoreGamesChecker : MonoBehaviour
{
    /// <summary>
    /// Position of the last filled entry in uiObjects; -1 means none. Both coroutines advance it
    /// only for games whose id differs from gameID.
    /// </summary>
    private int uiObjectsIndex = -1;
    public const int gameID = 11;
    public GameObject uiPrefab;
    public GameObject uiPanel;
    public List<GameObject> uiObjects;
    public RawImage defImage;
    IEnumerator coroutine;
    public EventSystem eventSystem;
    JSONObject obj;
    public GameObject moreButton;

    public string GetHtmlFromUri(string resource)
    {
        WWW wwwTmp = new WWW(resource);      

        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);

        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                // Any status from 200 to 298 counts as success; other statuses, like the
                // exceptions caught below, give an empty string.
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We are limiting the array to 80 so we don't have
                        //to parse the entire html document feel free to 
                        //adjust (probably stay under 300)
                        char[] cs = new char[80];
                        // At most 80 characters are read, and Start's marker check sees only
                        // these.
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch  
        {
            return string.Empty;
        }
        return html;
    }

    IEnumerator CheckMoreGames()
    {
        WWW www = new WWW("http://games.example/more_games/more.php");
        yield return www;

        // Regex.Unescape turns escape sequences in the response back into characters before the
        // JSON is parsed.
        obj = new JSONObject(Regex.Unescape(www.text));
        if (obj.list.Count != 0)
        {
            int len = obj.list.Count;
            Debug.Log(len);
            for (int i = 0; i < len; i++)
            {
                Debug.Log(int.Parse(obj.list[i].GetField("id").str));
                if (int.Parse(obj.list[i].GetField("id").str) != gameID)
                {
                    uiObjectsIndex++;
                    GameObject obj1;
                    // Existing entries are reused; a new one is created only when the index has
                    // moved one past the pool. It is named with i, its position in obj.list, which
                    // OpenLink parses back.
                    if (uiObjectsIndex == uiObjects.Count)
                    {
                        obj1 = Instantiate(uiPrefab, uiPanel.transform);
                        uiObjects.Add(obj1);
                        obj1.name = i.ToString();
                    }
                    GameObject entry = uiObjects[uiObjectsIndex];
                    JSONObject item = obj.list[i];
                    entry.GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        OpenLink();
                    });

                    uiObjects[uiObjectsIndex].transform.GetChild(0).GetChild(0).gameObject.GetComponent<RawImage>().texture = defImage.texture;
                    uiObjects[uiObjectsIndex].transform.GetChild(1).gameObject.GetComponent<Text>().text = item.GetField("name").str.Replace('ı', 'I').Replace('i', 'İ').ToUpper();
                }
            }
        }

        // Icons start loading only after every label has been set.
        coroutine = ImageDownloader();
        StartCoroutine(coroutine);
    }

    IEnumerator ImageDownloader()
    {
        // Create a download object
        WWW www = new WWW("http://games.example/more_games/more.php");

        yield return www;

        // The list is fetched again and replaces obj, so OpenLink then indexes this copy.
        obj = new JSONObject(Regex.Unescape(www.text));
        if (obj.list.Count == 0) yield break;
        int numberOfMoreGamesInServer = obj.list.Count;
        // Resetting to -1 and repeating the same id filter puts each icon in the slot
        // CheckMoreGames labelled for that game, as long as the server returns the same order.
        uiObjectsIndex = -1;
        for (int i = 0; i < numberOfMoreGamesInServer; i++)
        {
            if (int.Parse(obj.list[i].GetField("id").str) != gameID)
            {
                uiObjectsIndex++;
                JSONObject item = obj.list[i];

                WWW icon = new WWW(item.GetField("icon").str);
                // Icons download one at a time, each waiting for the one before.
                yield return icon;
                uiObjects[uiObjectsIndex].transform.GetChild(0).GetChild(0).gameObject.GetComponent<RawImage>().texture = icon.texture;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // This blocks the main thread until the request finishes or fails.
        string html = GetHtmlFromUri("http://google.com");
        if (html == string.Empty)
        {
            moreButton.SetActive(false);
        }
        else if (!html.Contains("schema.org/WebPage"))
        {
            moreButton.SetActive(false);
        }
        else
        {
            moreButton.SetActive(true);
            coroutine = CheckMoreGames();
            StartCoroutine(coroutine);
        }
    }

    void OpenLink()
    {
        // The clicked entry is the selected object, and its name is the game's index in obj.list.
        string name = eventSystem.currentSelectedGameObject.name;
        Debug.Log(name);
        int no = int.Parse(name);
        Debug.Log("Game Link ANDROID: " + obj.list[no].GetField("android"));
        Application.OpenURL(obj.list[no].GetField("android").str);
    }
}

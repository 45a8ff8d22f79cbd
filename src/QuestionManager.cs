/*
 * Runs a small addition quiz in a sliding panel before showing moreGamesPanel. openPanel builds a
 * question and slides the panel up. A correct answer hides the panel and reveals moreGamesPanel,
 * while a wrong one slides the panel down and deactivates it when the tween ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionManager : MonoBehaviour {
    public Text question;
    public List<Text> textList;

    public GameObject moreGamesPanel;
    public Transform up, down;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void openPanel()
    {
        setQuestions();
        transform.GetChild(0).gameObject.SetActive(true);
        iTween.MoveTo(transform.GetChild(0).GetChild(0).gameObject, iTween.Hash("position", up.position, "time", 1f, "easetype", iTween.EaseType.linear));
    }

    public void closePanel()
    {
        // When the tween completes, iTween calls finishPanel on this object to deactivate the
        // panel.
        iTween.MoveTo(transform.GetChild(0).GetChild(0).gameObject, iTween.Hash("position", down.position, "time", .5f, "easetype", iTween.EaseType.linear, "oncomplete", "finishPanel", "oncompletetarget", gameObject));
    }
    public void finishPanel()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }
    void setQuestions()
    {
        // Integer Random.Range excludes its maximum, so addend1 is 1 to 8 and addend2 is 1 to 9
        // minus addend1, which keeps sum at most 9; for addend1 = 3, addend2 is 1 to 6.
        int addend1 = Random.Range(1, 9),
               addend2 = Random.Range(1, 10 - addend1),
               sum = addend1 + addend2,
                out2result = Random.Range(1, 10);
        // Draws again until each wrong answer differs from the sum and from the other wrong
        // answer.
        for (; sum == out2result; out2result = Random.Range(1, 10)) ;
        int out1result = Random.Range(1, 10);
        for (; sum == out1result || out2result == out1result; out1result = Random.Range(1, 10)) ;

        question.text = addend1 + " + " + addend2;

        // Expects exactly three texts: the correct one is picked and removed, the other two get
        // wrong answers, and the correct one is appended back at the end, so the list keeps three
        // entries.
        int randomIndex = Random.Range(0, 3);
        Text correct = textList[randomIndex];
        correct.text = sum.ToString();
        textList.RemoveAt(randomIndex);
        Button correctButton = correct.transform.parent.GetComponent<Button>();
        // Clearing listeners drops those from earlier rounds, since a button may change role
        // between rounds.
        correctButton.onClick.RemoveAllListeners();
        correctButton.onClick.AddListener(delegate ()
        {
            correctAnswer();
        });

        textList[0].text = out2result.ToString();
        textList[1].text = out1result.ToString();

        Button b1 = textList[0].transform.parent.GetComponent<Button>();
        b1.onClick.RemoveAllListeners();
        b1.onClick.AddListener(delegate ()
        {
            wrongAnswer();
        });

        Button b2 = textList[1].transform.parent.GetComponent<Button>();
        b2.onClick.RemoveAllListeners();
        b2.onClick.AddListener(delegate () { 
            wrongAnswer();
        });
        textList.Add(correct);
    }

    public void correctAnswer()
    {
        // Snapping back to down resets the start point for the next openPanel slide.
        transform.GetChild(0).GetChild(0).position = down.position;
        transform.GetChild(0).gameObject.SetActive(false);
        moreGamesPanel.SetActive(true);
    }

    public void wrongAnswer()
    {
        Debug.Log("Wrong");
        closePanel();
    }
}

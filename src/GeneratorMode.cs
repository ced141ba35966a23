/*
 * Deals a randomly chosen action card plus a question and answer card pair onto two mirrored sets
 * of panels. It also runs a 15-second countdown shown as one sprite per whole second, and keeps
 * four player scores displayed as text. On enable, a list of 500 distinct question indices is
 * generated; RefreshCard then walks it in order, and RecalculateList draws a fresh list and deals
 * again. The six Instance fields hold the cards currently on the boards, so each new deal destroys
 * them before cloning replacements. The Switch methods show or hide the timer and the hide panel.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class GeneratorMode : MonoBehaviour
{
	//Reference
	[BoxGroup("Objective Panels for Instance")] public GameObject ActionPanel;
	[BoxGroup("Objective Panels for Instance")] public GameObject QuestionPanel;
	[BoxGroup("Objective Panels for Instance")] public GameObject AnswerPanel;

	[BoxGroup("Objective Panels for Instance")] public GameObject ActionPanel2;
	[BoxGroup("Objective Panels for Instance")] public GameObject QuestionPanel2;
	[BoxGroup("Objective Panels for Instance")] public GameObject AnswerPanel2;

	[BoxGroup("Prefabs Choosen for Instance")] public GameObject ActionChoosen;
	[BoxGroup("Prefabs Choosen for Instance")] public GameObject QuestionChoosen;
	[BoxGroup("Prefabs Choosen for Instance")] public GameObject AnswerChoosen;

	[BoxGroup("Current Choosen Instance")] public GameObject ActionInstance;
	[BoxGroup("Current Choosen Instance")] public GameObject QuestionInstance;
	[BoxGroup("Current Choosen Instance")] public GameObject AnswerInstance;

	[BoxGroup("Current Choosen Instance")] public GameObject ActionInstance2;
	[BoxGroup("Current Choosen Instance")] public GameObject QuestionInstance2;
	[BoxGroup("Current Choosen Instance")] public GameObject AnswerInstance2;


	/// <summary>
	/// Actions needs at least 41 entries, because the action index is drawn from 0 to 40. Questions
	/// and Answers need 500 entries each, and one index picks both the question card and the answer
	/// card.
	/// </summary>
	[TabGroup("Actions")] public List <GameObject> Actions;
	[TabGroup("Questions")] public List <GameObject> Questions;
	[TabGroup("Answers")] public List <GameObject> Answers;

	//Variables
	[BoxGroup("Prefab Value Choosen")] public int [] QandA;
	[BoxGroup("Prefab Value Choosen")] public int Action;

	[BoxGroup("Prefab Value Choosen")] public int CurrentQuestion;
	[BoxGroup("Prefab Value Choosen")] public int QuestionsAnswered;

	//Timer
	[BoxGroup("Timer")] public bool TimerOn;
	[BoxGroup("Timer")] public bool TimerReset;
	[BoxGroup("Timer")] public float TimerRealValue;
	[BoxGroup("Timer")] public int TimerValue;
	[BoxGroup("Timer")] public Image TimerObject;
	/// <summary>
	/// Indexed by the rounded timer value, so it needs 16 sprites, for the values 0 to 15.
	/// </summary>
	[BoxGroup("Timer")] public Sprite [] TimerIndicators;
	[BoxGroup("Timer")] public GameObject Score1;
	[BoxGroup("Timer")] public GameObject Score2;
	[BoxGroup("Timer")] public GameObject Score3;
	[BoxGroup("Timer")] public GameObject Score4;
	[BoxGroup("Timer")] public int PScore1;
	[BoxGroup("Timer")] public int PScore2;
	[BoxGroup("Timer")] public int PScore3;
	[BoxGroup("Timer")] public int PScore4;

	/// <summary>
	/// These flags decide whether Timer and HidePanel are shown, and the Switch methods flip them.
	/// </summary>
	[BoxGroup("Tools")] public bool ActivateTimer;
	[BoxGroup("Tools")] public bool ActivateHideAnswer;
	[BoxGroup("Tools")] public GameObject Timer;
	[BoxGroup("Tools")] public GameObject HidePanel;

    public void OnEnable()
    {	
    	// Because count equals the span, this yields every integer from 0 to 499 exactly once.
    	QandA = Generator (500, 0, 500);
		QuestionsAnswered = 0;
		CurrentQuestion = QandA [QuestionsAnswered];

		// Random.Range with int arguments excludes the upper bound, so this gives 0 to 40.
		Action = UnityEngine.Random.Range (0,41);
		TimerRealValue = 15;

		ActionChoosen = Actions [Action];
		QuestionChoosen = Questions [CurrentQuestion];
		AnswerChoosen = Answers [CurrentQuestion];

		ActionInstance = Instantiate (ActionChoosen, ActionPanel.transform);
		QuestionInstance = Instantiate (QuestionChoosen, QuestionPanel.transform);
		AnswerInstance = Instantiate (AnswerChoosen, AnswerPanel.transform);

		// The same prefabs are cloned again under the second panel set, so both boards show the
		// same cards.
		ActionInstance2 = Instantiate (ActionChoosen, ActionPanel2.transform);
		QuestionInstance2 = Instantiate (QuestionChoosen, QuestionPanel2.transform);
		AnswerInstance2 = Instantiate (AnswerChoosen, AnswerPanel2.transform);

		PScore1 = 0;
		PScore2 = 0;
		PScore3 = 0;
		PScore4 = 0;

		Score1.GetComponent<TextMeshProUGUI>().text = "" + PScore1;
		Score2.GetComponent<TextMeshProUGUI>().text = "" + PScore2;
		Score3.GetComponent<TextMeshProUGUI>().text = "" + PScore3;
		Score4.GetComponent<TextMeshProUGUI>().text = "" + PScore4;
    }

    // Update is called once per frame
    public void Update()
    {	
    	// The reset is applied before the sprite is picked, so the frame that sees the flag
    	// already shows 15.
    	if (TimerReset == true)
    	{
    		TimerRealValue = 15;
    		TimerReset = false;
    	}

    	// Rounds to the nearest second, so 7.4 shows sprite 7 and 7.6 shows sprite 8.
    	TimerValue = Mathf.RoundToInt(TimerRealValue);
		TimerObject.sprite = TimerIndicators [TimerValue];

    	if (TimerOn == true)
    	{
	    	// Counts down in real seconds. Once the value reaches zero or below, the timer stops
	    	// and the value stays there until a reset.
	    	TimerRealValue -= 1 * Time.deltaTime;

			if (TimerRealValue <= 0)
			{
				TimerOn = false;
			}
    	}
    }

    public void TimerStart()
    {
    	// Resumes from whatever time remains; it does not refill the timer to 15.
    	TimerOn = true;
    }

    public void ResetTimer ()
    {
    	// Only sets the flag; Update restores the value to 15 on its next run.
    	TimerReset = true;
    	TimerOn = false;
    }

	public void RefreshCard ()
	{	
		Debug.Log ("Card Refreshed");
		Destroy (ActionInstance);
		Destroy (QuestionInstance);
		Destroy (AnswerInstance);

		Destroy (ActionInstance2);
		Destroy (QuestionInstance2);
		Destroy (AnswerInstance2);

		// Advances through the list but stops at the last entry, so with 500 entries the card at
		// position 499 is dealt again on every later refresh.
		if (QuestionsAnswered < QandA.Length - 1)
		{
			QuestionsAnswered = QuestionsAnswered + 1;
		}

		CurrentQuestion = QandA [QuestionsAnswered];

		Action = UnityEngine.Random.Range (0,41);

		ActionChoosen = Actions[Action];
		QuestionChoosen = Questions[CurrentQuestion];
		AnswerChoosen = Answers[CurrentQuestion];

		ActionInstance = Instantiate (ActionChoosen, ActionPanel.transform);
		QuestionInstance = Instantiate (QuestionChoosen, QuestionPanel.transform);
		AnswerInstance = Instantiate (AnswerChoosen, AnswerPanel.transform);
		ActionInstance2 = Instantiate (ActionChoosen, ActionPanel2.transform);
		QuestionInstance2 = Instantiate (QuestionChoosen, QuestionPanel2.transform);
		AnswerInstance2 = Instantiate (AnswerChoosen, AnswerPanel2.transform);

		// While hiding is switched on, the hide panel is shown again over each new card.
		if (ActivateHideAnswer == true)
		{
			HidePanel.SetActive (true);
		}
	}

	public void ResetList ()
	{
		// No list exists until RecalculateList or OnEnable assigns a new one.
		QandA = null;
	}

	public void RecalculateList ()
	{	
		QandA = Generator (500, 0, 500);
		// Both boards are dealt the new list's first card in place of the old, and counting
		// starts again from there.
		QuestionsAnswered = 0;
		CurrentQuestion = QandA [0];
		Action = UnityEngine.Random.Range (0,41);

		ActionChoosen = Actions [Action];
		QuestionChoosen = Questions [CurrentQuestion];
		AnswerChoosen = Answers [CurrentQuestion];

		Destroy (ActionInstance);
		Destroy (QuestionInstance);
		Destroy (AnswerInstance);
		Destroy (ActionInstance2);
		Destroy (QuestionInstance2);
		Destroy (AnswerInstance2);

		// Unlike RefreshCard, this deal does not turn the hide panel back on.
		ActionInstance = Instantiate (ActionChoosen, ActionPanel.transform);
		QuestionInstance = Instantiate (QuestionChoosen, QuestionPanel.transform);
		AnswerInstance = Instantiate (AnswerChoosen, AnswerPanel.transform);
		ActionInstance2 = Instantiate (ActionChoosen, ActionPanel2.transform);
		QuestionInstance2 = Instantiate (QuestionChoosen, QuestionPanel2.transform);
		AnswerInstance2 = Instantiate (AnswerChoosen, AnswerPanel2.transform);
	}

	public int[] Generator (int count, int min, int max)
    {
        // Returns null when the span holds fewer than count values, e.g. (5, 0, 4).
        if (count > max - min)
            return null;

        HashSet<int> candidates = new HashSet<int>();

        // Each draw falls between min and max minus one, and a duplicate leaves the count
        // unchanged. The loop therefore runs until enough distinct values have been drawn; when
        // count equals the span, that means every value in it.
        while (candidates.Count < count)
        {
            // May strike a duplicate.
            candidates.Add(UnityEngine.Random.Range(min, max));
        }

        // The array takes the set's enumeration order.
        return new List<int>(candidates).ToArray ();
    }

    /// <summary>
    /// Each increase or decrease changes the number and rewrites its TextMeshPro label. There is no
    /// lower or upper bound, so scores can go negative.
    /// </summary>
    public void Score1Increase ()
    {
    	PScore1 = PScore1 + 1;
    	Score1.GetComponent<TextMeshProUGUI>().text = "" + PScore1;
    }

    public void Score2Increase ()
    {
    	PScore2 = PScore2 + 1;
    	Score2.GetComponent<TextMeshProUGUI>().text = "" + PScore2;
    }

    public void Score3Increase ()
    {
    	PScore3 = PScore3 + 1;
    	Score3.GetComponent<TextMeshProUGUI>().text = "" + PScore3;
    }

    public void Score4Increase ()
    {
    	PScore4 = PScore4 + 1;
    	Score4.GetComponent<TextMeshProUGUI>().text = "" + PScore4;
    }

    public void Score1Decrease ()
    {
    	PScore1 = PScore1 - 1;
    	Score1.GetComponent<TextMeshProUGUI>().text = "" + PScore1;
    }

    public void Score2Decrease ()
    {
    	PScore2 = PScore2 - 1;
    	Score2.GetComponent<TextMeshProUGUI>().text = "" + PScore2;
    }

    public void Score3Decrease ()
    {
    	PScore3 = PScore3 - 1;
    	Score3.GetComponent<TextMeshProUGUI>().text = "" + PScore3;
    }

    public void Score4Decrease ()
    {
    	PScore4 = PScore4 - 1;
    	Score4.GetComponent<TextMeshProUGUI>().text = "" + PScore4;
    }

    public void SwitchTimer ()
    {
    	// Flips the flag, then sets the Timer object's visibility to match. The countdown state
    	// itself is left untouched.
    	if (ActivateTimer == true)
    	{
    		ActivateTimer = false;
    	}
    	else
    	{
    		ActivateTimer = true;
    	}

    	if (ActivateTimer == true)
    	{
    		Timer.SetActive (true);
    	}
    	else
    	{
    		Timer.SetActive (false);
    	}
    }

    public void SwitchHideAnswer ()
    {
    	// Same toggle pattern; switching it off also deactivates the panel currently shown.
    	if (ActivateHideAnswer == true)
    	{
    		ActivateHideAnswer = false;
    	}
    	else
    	{
    		ActivateHideAnswer = true;
    	}

    	if (ActivateHideAnswer == true)
    	{
    		HidePanel.SetActive (true);
    	}
    	else
    	{
    		HidePanel.SetActive (false);
    	}
    }
}

/*
 * Runs a timed multiple-choice quiz over a bank of 500 question indices. Each round,
 * TriggerQuestionOrStats resets the 15-second timer and calls the mode method whose flag is set;
 * that method places the question on the question panel and four answers on four buttons in random
 * order. A button press records the choice and stops the timer, and CheckAnswer then scores it; a
 * timeout is scored as wrong instead. Both paths toggle the windows and wait 1.8 seconds before
 * TriggerQuestionOrStats asks the next question or, once the mode's count is reached, shows the
 * stats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;


public class TriviaMode : MonoBehaviour
{
    /// <summary>
    /// Looked up in Start and used only for the right and wrong sounds.
    /// </summary>
    public CallToManager CallToManager;

    /// <summary>
    /// Which quiz length is running. TriggerQuestionOrStats acts on every flag that is set, and
    /// ResetMode clears all four.
    /// </summary>
    [BoxGroup("Mode Selected")] public bool Q20;
    [BoxGroup("Mode Selected")] public bool Q100;
    [BoxGroup("Mode Selected")] public bool Q300;
    [BoxGroup("Mode Selected")] public bool QALL;
    
    /// <summary>
    /// Q_Answered counts every scored question, whether right, wrong or timed out. It is also the
    /// position in QandANumber of the next question.
    /// </summary>
    [BoxGroup("Current Stats")] public int Q_Answered;
    [BoxGroup("Current Stats")] public int Q_Answered_Right;
    [BoxGroup("Current Stats")] public int Q_Answered_Wrong;

    [BoxGroup("Timer")] public bool TimerOn = false;
    [BoxGroup("Timer")] public bool TimerReset = false;
    /// <summary>
    /// Seconds left, counting down from 15. TimerValue is its rounded copy and indexes
    /// TimerIndicators, which therefore needs at least 16 sprites.
    /// </summary>
    [BoxGroup("Timer")] public float TimerRealValue;
    [BoxGroup("Timer")] public int TimerValue;
    [BoxGroup("Timer")] public Image TimerObject;
    [BoxGroup("Timer")] public Sprite[] TimerIndicators;

    /// <summary>
    /// Parallel lists: the answer at index i belongs to the question at index i. Other answers are
    /// read at Q_Answered plus 10 to 399, so Answers needs entries up to that index too.
    /// </summary>
    [TabGroup("Answers")] public List<GameObject> Answers;
    [TabGroup("Questions")] public List<GameObject> Questions;
    /// <summary>
    /// Filled in Start with each of 0 to 499 exactly once and read in order by Q_Answered. No
    /// question repeats within one run of a mode.
    /// </summary>
    public int[] QandANumber;

    [BoxGroup("Objectives for Instance")] public GameObject QuestionPanel;
    [BoxGroup("Objectives for Instance")] public GameObject[] AnswerButton;
    [BoxGroup("Question and Right Answer Instanced")] public GameObject QuestionChoosen;
    [BoxGroup("Question and Right Answer Instanced")] public GameObject AnswerChoosen;
    /// <summary>
    /// Objects shown for the current round. Each new round destroys them before creating the next
    /// set, so the panels hold only current items when CheckAnswer reads them.
    /// </summary>
    [BoxGroup("Current Choosen Instance")] public GameObject QuestionInstance;
    [BoxGroup("Current Choosen Instance")] public GameObject Answer1Instance;
    [BoxGroup("Current Choosen Instance")] public GameObject Answer2Instance;
    [BoxGroup("Current Choosen Instance")] public GameObject Answer3Instance;
    [BoxGroup("Current Choosen Instance")] public GameObject Answer4Instance;
    /// <summary>
    /// A permutation of 0 to 3 drawn each round. Entry 0 picks the slot for the right answer, e.g.
    /// {2,0,3,1} puts it on the third button.
    /// </summary>
    public int[] ButtonsNumbers;
    /// <summary>
    /// Each flag is set by its ButtonNPressed method and cleared by CheckAnswer after scoring.
    /// </summary>
    public bool B_Answer1;
    public bool B_Answer2;
    public bool B_Answer3;
    public bool B_Answer4;
    /// <summary>
    /// Last components read by CheckAnswer. An answer is right when both QandA_ItemValue values are
    /// equal.
    /// </summary>
    public ItemValue Qvalue;
    public ItemValue Avalue;
    public int QuestionCurrValue;
    public int AnswerCurrValue;

    public GameObject RightIndicator;
    public GameObject WrongIndicator;

    public GameObject LoneRiderWindow;
    public GameObject QuestionWindow;
    public GameObject AnswerWindow;
    public GameObject StatsWindow;
    public UIExpander LoneRiderWin;
    public UIExpander QuestionWin;
    public UIExpander AnswerWin;
    public UIExpander StatsWin;

    public GameObject TotalQ;
    public GameObject RightOfTotalQ;

    void Start()
    {
        CallToManager = FindObjectOfType<CallToManager>();
        // The count equals the range size, so the result holds every index from 0 to 499 once.
        QandANumber = Generator(500, 0, 500);
        // The timer starts at 15 but stays off until ResetTimer raises TimerReset.
        TimerRealValue = 15;

        // Each window object must carry a UIExpander, since the quiz drives all four windows
        // through Toggle.
        LoneRiderWin = LoneRiderWindow.GetComponent<UIExpander>();
        QuestionWin = QuestionWindow.GetComponent<UIExpander>();
        AnswerWin = AnswerWindow.GetComponent<UIExpander>();
        StatsWin = StatsWindow.GetComponent<UIExpander>();
    }

    // Update is called once per frame
    void Update()
    {
        // The reset runs before the sprite update, so a restarted timer shows its full value in
        // the same frame.
        if (TimerReset == true) 
        {
            TimerRealValue = 15;
            TimerReset = false;
            TimerOn = true;
        }

        // Rounds to the nearest whole second, e.g. 14.6 shows sprite 15 and 0.3 shows sprite 0.
        TimerValue = Mathf.RoundToInt(TimerRealValue);
        TimerObject.sprite = TimerIndicators[TimerValue];
        
        if (TimerOn == true) 
        {
            TimerRealValue -= 1f * Time.deltaTime;

            // Running out of time is scored as wrong, like a wrong pick but without the sound.
            if (TimerRealValue <= 0) 
            {
                TimerOn = false;
                TimerStop();
                NoAnswerReceived();
            } 

        }
            
    }

    /// <summary>
    /// Pressing only records the choice and freezes the timer; scoring waits for CheckAnswer.
    /// </summary>
    public void Button1Pressed() 
    {
        B_Answer1 = true;
        TimerStop();
    }
    public void Button2Pressed()
    {
        B_Answer2 = true;
        TimerStop();
    }
    public void Button3Pressed()
    {
        B_Answer3 = true;
        TimerStop();
    }
    public void Button4Pressed()
    {
        B_Answer4 = true;
        TimerStop();
    }
    public void TimerStart() 
    {
        TimerOn = true;
    }
    public void TimerStop() 
    {
        TimerOn = false;
    }
    public void ResetTimer() 
    {
        TimerReset = true;
    }
    /// <summary>
    /// Scores a timeout as answered and wrong and shows the wrong indicator. It toggles both
    /// windows just as CheckAnswer does, so the next round's toggles restore them, then continues
    /// after the delay.
    /// </summary>
    public void NoAnswerReceived()
    {
        Q_Answered++;
        Q_Answered_Wrong++;

        WrongIndicator.SetActive(true);
        QuestionWin.Toggle();
        AnswerWin.Toggle();
        
        StartCoroutine(WaitForContinue());
    }

    /// <summary>
    /// Draws random integers in [min, max) into a set until it holds count distinct ones, so
    /// duplicates are simply drawn again. It returns null when count exceeds the range size, e.g.
    /// (5, 0, 4). With count equal to the size, e.g. (4, 0, 4), every value in the range appears
    /// once.
    /// </summary>
    public int[] Generator(int count, int min, int max)
    {
        if (count > max - min)
            return null;

        HashSet<int> items = new HashSet<int>();
        while (items.Count < count)
            items.Add(UnityEngine.Random.Range(min, max));
        return new List<int>(items).ToArray();
    }
    /// <summary>
    /// Only the first raised flag, in order 1 to 4, is scored and cleared. With no flag raised
    /// nothing happens and no continue is scheduled. The question's value comes from the first
    /// ItemValue found under QuestionPanel.
    /// </summary>
    public void CheckAnswer() 
    {
        Qvalue = QuestionPanel.GetComponentInChildren<ItemValue>();
        QuestionCurrValue = Qvalue.QandA_ItemValue;

        if (B_Answer1 == true)
        {
            Avalue = AnswerButton[0].GetComponentInChildren<ItemValue>();
            AnswerCurrValue = Avalue.QandA_ItemValue;

            // Right and wrong both count as answered, toggle both windows and schedule the next
            // step. They differ only in counter, indicator and sound.
            if (AnswerCurrValue == QuestionCurrValue) 
            {
                Q_Answered++;
                Q_Answered_Right++;
                
                RightIndicator.SetActive(true);
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                CallToManager.RightSound();

            } 
            else 
            {
                Q_Answered++;
                Q_Answered_Wrong++;

                WrongIndicator.SetActive(true);  
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                CallToManager.WrongSound();
            }

            B_Answer1 = false;
            StartCoroutine(WaitForContinue());
        }
        else if (B_Answer2 == true)
        {
            Avalue = AnswerButton[1].GetComponentInChildren<ItemValue>();
            AnswerCurrValue = Avalue.QandA_ItemValue;

            if (AnswerCurrValue == QuestionCurrValue) 
            {
                Q_Answered++;
                Q_Answered_Right++;
                
                RightIndicator.SetActive(true);
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                CallToManager.RightSound();

            } 
            else 
            {
                Q_Answered++;
                Q_Answered_Wrong++;

                WrongIndicator.SetActive(true);  
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                CallToManager.WrongSound();
            }

            B_Answer2 = false;
            StartCoroutine(WaitForContinue());

        }
        else if (B_Answer3 == true)
        {
            Avalue = AnswerButton[2].GetComponentInChildren<ItemValue>();
            AnswerCurrValue = Avalue.QandA_ItemValue;

            if (AnswerCurrValue == QuestionCurrValue) 
            {
                Q_Answered++;
                Q_Answered_Right++;
                
                RightIndicator.SetActive(true);
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                CallToManager.RightSound();

            } 
            else 
            {
                Q_Answered++;
                Q_Answered_Wrong++;

                WrongIndicator.SetActive(true);  
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                CallToManager.WrongSound();
            }

            B_Answer3 = false;
            StartCoroutine(WaitForContinue());

        }
        else if (B_Answer4 == true)
        {
            Avalue = AnswerButton[3].GetComponentInChildren<ItemValue>();
            AnswerCurrValue = Avalue.QandA_ItemValue;

            if (AnswerCurrValue == QuestionCurrValue)
            {
                Q_Answered++;
                Q_Answered_Right++;

                RightIndicator.SetActive(true);
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                CallToManager.RightSound();

            } 
            else 
            {
                Q_Answered++;
                Q_Answered_Wrong++;

                WrongIndicator.SetActive(true);  
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                CallToManager.WrongSound();
            }

            B_Answer4 = false;
            StartCoroutine(WaitForContinue());
        } 

    }

    /// <summary>
    /// Builds one round of the 20-question mode. Setting Q20 is what makes later
    /// TriggerQuestionOrStats calls come back here, and the early return stops a round from being
    /// built once 20 are answered.
    /// </summary>
    public void Questions20_Mode()
    {
        Q20 = true;

        if (Q_Answered == 20) 
        {
            return;
        }
    
        ButtonsNumbers = Generator(4, 0, 4); //To randomize the movement of the buttons

        if (QuestionInstance != null)
        {
            Destroy(QuestionInstance);
            Destroy(Answer1Instance);
            Destroy(Answer2Instance);
            Destroy(Answer3Instance);
            Destroy(Answer4Instance);
        }

        // The question and its right answer share the index QandANumber[Q_Answered].
        QuestionChoosen = Questions[QandANumber[Q_Answered]];
        AnswerChoosen = Answers[QandANumber[Q_Answered]];

        QuestionInstance = Instantiate(QuestionChoosen, QuestionPanel.transform);
        // The right answer goes into the slot named by ButtonsNumbers[0]. The other three come
        // from separate index bands above Q_Answered (10 to 99, 125 to 199, 225 to 399), so they
        // are never the same entry as each other.
        Answer1Instance = Instantiate(AnswerChoosen, AnswerButton[ButtonsNumbers[0]].transform);
        Answer2Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(10, 100)], AnswerButton[ButtonsNumbers[1]].transform);
        Answer3Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(125, 200)], AnswerButton[ButtonsNumbers[2]].transform);
        Answer4Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(225, 400)], AnswerButton[ButtonsNumbers[3]].transform);

    }

    /// <summary>
    /// Questions100_Mode, Questions300_Mode and QuestionsALL_Mode repeat Questions20_Mode with
    /// limits of 100, 300 and 500 and their own flags.
    /// </summary>
    public void Questions100_Mode()
    {
        Q100 = true;

        if (Q_Answered == 100)
        {
            return;

        } 

        ButtonsNumbers = Generator(4, 0, 4); //To randomize the movement of the buttons

        if (QuestionInstance != null)
        {
            Destroy(QuestionInstance);
            Destroy(Answer1Instance);
            Destroy(Answer2Instance);
            Destroy(Answer3Instance);
            Destroy(Answer4Instance);
        }

        QuestionChoosen = Questions[QandANumber[Q_Answered]];
        AnswerChoosen = Answers[QandANumber[Q_Answered]];

        QuestionInstance = Instantiate(QuestionChoosen, QuestionPanel.transform);
        Answer1Instance = Instantiate(AnswerChoosen, AnswerButton[ButtonsNumbers[0]].transform);
        Answer2Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(10, 100)], AnswerButton[ButtonsNumbers[1]].transform);
        Answer3Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(125, 200)], AnswerButton[ButtonsNumbers[2]].transform);
        Answer4Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(225, 400)], AnswerButton[ButtonsNumbers[3]].transform);

    }

    public void Questions300_Mode()
    {
        Q300 = true;

        if (Q_Answered == 300) 
        {
            return;
        } 

        ButtonsNumbers = Generator(4, 0, 4); //To randomize the movement of the buttons

        if (QuestionInstance != null)
        {
            Destroy(QuestionInstance);
            Destroy(Answer1Instance);
            Destroy(Answer2Instance);
            Destroy(Answer3Instance);
            Destroy(Answer4Instance);
        }

        QuestionChoosen = Questions[QandANumber[Q_Answered]];
        AnswerChoosen = Answers[QandANumber[Q_Answered]];

        QuestionInstance = Instantiate(QuestionChoosen, QuestionPanel.transform);
        Answer1Instance = Instantiate(AnswerChoosen, AnswerButton[ButtonsNumbers[0]].transform);
        Answer2Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(10, 100)], AnswerButton[ButtonsNumbers[1]].transform);
        Answer3Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(125, 200)], AnswerButton[ButtonsNumbers[2]].transform);
        Answer4Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(225, 400)], AnswerButton[ButtonsNumbers[3]].transform);

    }

    public void QuestionsALL_Mode()
    {
        QALL = true;

        // 500 is the length of QandANumber, so this mode can use the whole bank.
        if (Q_Answered == 500)
        {
            return;
        }

        ButtonsNumbers = Generator(4, 0, 4); //To randomize the movement of the buttons

        if (QuestionInstance != null)
        {
            Destroy(QuestionInstance);
            Destroy(Answer1Instance);
            Destroy(Answer2Instance);
            Destroy(Answer3Instance);
            Destroy(Answer4Instance);
        }

        QuestionChoosen = Questions[QandANumber[Q_Answered]];
        AnswerChoosen = Answers[QandANumber[Q_Answered]];

        QuestionInstance = Instantiate(QuestionChoosen, QuestionPanel.transform);
        Answer1Instance = Instantiate(AnswerChoosen, AnswerButton[ButtonsNumbers[0]].transform);
        Answer2Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(10, 100)], AnswerButton[ButtonsNumbers[1]].transform);
        Answer3Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(125, 200)], AnswerButton[ButtonsNumbers[2]].transform);
        Answer4Instance = Instantiate(Answers[Q_Answered+UnityEngine.Random.Range(225, 400)], AnswerButton[ButtonsNumbers[3]].transform);
    }
    
    /// <summary>
    /// Runs after each scored question through WaitForContinue. For each set flag it either starts
    /// a new round and toggles the windows back, or, once the count is reached, writes the totals
    /// and swaps the answer window for the stats window. In both cases it hides the indicators.
    /// </summary>
    public void TriggerQuestionOrStats() 
    {
        if (Q20 == true) 
        {
            if (Q_Answered < 20)
            {
                // ResetTimer only raises a flag, so the countdown restarts on the next Update.
                ResetTimer();
                Questions20_Mode();
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                RightIndicator.SetActive(false);
                WrongIndicator.SetActive(false);
                

            }
            else 
            {
                // Example: 20 answered with 14 right shows "14 /" and "/ 20".
                TotalQ.GetComponent<TextMeshProUGUI>().text = "/ " + Q_Answered;
                RightOfTotalQ.GetComponent<TextMeshProUGUI>().text = Q_Answered_Right + " /";

                AnswerWin.Toggle();
                StatsWin.Toggle();

                RightIndicator.SetActive(false);
                WrongIndicator.SetActive(false);

            }

        }

        // Each flag is checked on its own rather than with else, so the branches for every set
        // flag run in the same call.
        if (Q100 == true) 
        {
            if (Q_Answered < 100) 
            {
                ResetTimer();
                Questions100_Mode();
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                RightIndicator.SetActive(false);
                WrongIndicator.SetActive(false);

            }
            else 
            {
                TotalQ.GetComponent<TextMeshProUGUI>().text = "/ " + Q_Answered;
                RightOfTotalQ.GetComponent<TextMeshProUGUI>().text = Q_Answered_Right + " /";

                AnswerWin.Toggle();
                StatsWin.Toggle();

                RightIndicator.SetActive(false);
                WrongIndicator.SetActive(false);

            }

        }

        if (Q300 == true) 
        {
            if (Q_Answered < 300) 
            {
                ResetTimer();
                Questions300_Mode();
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                RightIndicator.SetActive(false);
                WrongIndicator.SetActive(false);
  

            }
            else 
            {
                TotalQ.GetComponent<TextMeshProUGUI>().text = "/ " + Q_Answered;
                RightOfTotalQ.GetComponent<TextMeshProUGUI>().text = Q_Answered_Right + " /";

                AnswerWin.Toggle();
                StatsWin.Toggle();

                RightIndicator.SetActive(false);
                WrongIndicator.SetActive(false);

            }
        }

        if (QALL == true) 
        {
            if (Q_Answered < 500) 
            {
                ResetTimer();
                QuestionsALL_Mode();
                QuestionWin.Toggle();
                AnswerWin.Toggle();
                RightIndicator.SetActive(false);
                WrongIndicator.SetActive(false);
   

            }
            else 
            {
                TotalQ.GetComponent<TextMeshProUGUI>().text = "/ " + Q_Answered;
                RightOfTotalQ.GetComponent<TextMeshProUGUI>().text = Q_Answered_Right + " /";

                AnswerWin.Toggle();
                StatsWin.Toggle();

                RightIndicator.SetActive(false);
                WrongIndicator.SetActive(false);

            }

        }
       
    }

    /// <summary>
    /// Clears the mode flags and counters and sets the time back to 15. It leaves TimerOn, the
    /// window states and the instanced objects as they are.
    /// </summary>
    public void ResetMode() 
    {
        TimerRealValue = 15;
        Q20 = false;
        Q100 = false;
        Q300 = false;
        QALL = false;
        
        Q_Answered = 0;
        Q_Answered_Right = 0;
        Q_Answered_Wrong = 0;

    }

    /// <summary>
    /// Waits 1.8 seconds of scaled game time, so the indicator stays in view before the next
    /// question or the stats appear.
    /// </summary>
    public IEnumerator WaitForContinue() 
    {
        yield return new WaitForSeconds(1.8f);
        TriggerQuestionOrStats();

    }

}

/*
 * Plays the LoneRider trivia scene: a twenty-question run with its result screen and replay, a
 * timeout, where the answer sits among the decoys, how the windows slide, and a TimerLoneRider
 * built by hand. Answer picks a button by comparing each button's card value with the question
 * panel's value, so a test can answer right or wrong whatever the shuffle. Sounds are checked
 * through the "Sound: ..." lines the game prints, which GameTest captures.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoneRiderTests : GameTest
{
    static TriviaMode Trivia => Object.FindObjectOfType<TriviaMode>();

    /// <summary>
    /// Reads the value of the first ItemValue among the object's children.
    /// </summary>
    static int Value(GameObject o) => o.GetComponentInChildren<ItemValue>().QandA_ItemValue;

    /// <summary>The name of the first answer button whose card is, or is not, the question's answer.</summary>
    static string Answer(bool right) => "Answer" + (Trivia.AnswerButton.ToList().FindIndex(b => (Value(b) == Value(Trivia.QuestionPanel)) == right) + 1);

    static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void ARunOfTwentyCountsRightAndWrongAndEndsOnTheResultThenPlayAgainStartsAtZero()
    {
        Open("LoneRider");
        Click("Questions20");
        for (int question = 0; question < 20; question++)
        {
            // The first twelve questions are answered right and the last eight wrong, which gives
            // the 12 and 8 checked after the run.
            Click(Answer(question < 12));
            // This wait is long enough for the next question to arrive; the timeout test shows
            // that 1.8 s after a wrong mark a new question instance is in place.
            Engine.Run(1.8f);
        }
        Engine.Run(1f);
        Assert.Equal("12 /", Text("RightOfTotal"));
        Assert.Equal("/ 20", Text("Total"));
        // There is no earlier Printed call in this test, so this reads everything printed since
        // the test began, covering all twenty answers.
        var printed = Printed();
        Assert.Equal(12, Regex.Matches(printed, "Sound: Right").Count);
        Assert.Equal(8, Regex.Matches(printed, "Sound: Wrong").Count);

        Click("PlayAgain");
        Click("Questions20");
        // After PlayAgain and a new count choice, all three counters are back at zero. One right
        // answer then counts as 1, not 13.
        Assert.Equal((0, 0, 0), (Trivia.Q_Answered, Trivia.Q_Answered_Right, Trivia.Q_Answered_Wrong));
        Click(Answer(true));
        Assert.Equal(1, Trivia.Q_Answered_Right);
    }

    [Fact]
    public void ATimeoutCountsAsWrongAndBringsTheNextQuestion()
    {
        Open("LoneRider");
        Click("Questions20");
        var first = Trivia.QuestionInstance;
        // At 14.9 s the timer sprite already shows 0, yet no answer has been counted; the timeout
        // only lands after the last 0.1 s.
        Engine.Run(14.9f);
        Assert.Equal(0, Trivia.Q_Answered);
        Assert.Equal("0", Find("Timer").GetComponent<Image>().sprite.name);
        Engine.Run(0.1f);
        Assert.Equal((1, 1), (Trivia.Q_Answered, Trivia.Q_Answered_Wrong));
        Assert.True(Trivia.WrongIndicator.activeSelf);
        // A timeout counts as wrong and shows the wrong indicator, but it plays no wrong sound.
        Assert.DoesNotContain("Sound: Wrong", Printed());
        Engine.Run(1.8f);
        Assert.NotSame(first, Trivia.QuestionInstance);
        Assert.False(Trivia.WrongIndicator.activeSelf);
        Assert.Equal("15", Find("Timer").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheAnswerIsOnOneOfTheFourButtonsAndTheOtherThreeAreDecoys()
    {
        Open("LoneRider");
        Click("Questions20");
        var trivia = Trivia;
        // ButtonsNumbers[0] is the index of the button that carries the right answer.
        Assert.Equal(Value(trivia.QuestionPanel), Value(trivia.AnswerButton[trivia.ButtonsNumbers[0]]));
        // The three decoys come from separate value bands: 10..99, 125..199 and 225..399.
        Assert.InRange(Value(trivia.Answer2Instance), 10, 99);
        Assert.InRange(Value(trivia.Answer3Instance), 125, 199);
        Assert.InRange(Value(trivia.Answer4Instance), 225, 399);
        var holders = new[] { trivia.Answer1Instance, trivia.Answer2Instance, trivia.Answer3Instance, trivia.Answer4Instance }.Select(a => a.transform.parent.gameObject);
        // The button names are compared after sorting, so each of the four answers must sit under
        // a different AnswerButton, in any order.
        Assert.Equal(trivia.AnswerButton.OrderBy(b => b.name), holders.OrderBy(b => b.name));
    }

    [Fact]
    public void WindowsSlideBetweenTheirPositionsWithTheirEasingAndHideTheirChildren()
    {
        Open("LoneRider");
        // LoneRiderWindow starts shown and stays there.
        Assert.Equal(Vector3.zero, Find("LoneRiderWindow").transform.localPosition);
        // The question panel stays inactive until a question count is chosen.
        Assert.False(Trivia.QuestionPanel.activeInHierarchy);
        Click("Questions20");
        Engine.Run(1f);
        Assert.Equal(new Vector3(0, 200, 0), Find("QuestionWindow").transform.localPosition);
        Assert.Equal(new Vector3(0, -300, 0), Find("AnswerWindow").transform.localPosition);
        // After an answer the question panel is still active at 0.5 s. By 1 s both windows are
        // 1000 units further out, at 1200 and -1300, and their children are inactive.
        Click(Answer(true));
        Engine.Run(0.5f);
        Assert.True(Find("QuestionPanel").activeInHierarchy);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(0, 1200, 0), Trivia.QuestionWindow.transform.localPosition);
        Assert.Equal(new Vector3(0, -1300, 0), Trivia.AnswerWindow.transform.localPosition);
        Assert.False(Trivia.QuestionPanel.activeInHierarchy);
        Assert.False(Trivia.AnswerButton[0].activeInHierarchy);
    }

    [Fact]
    public void TimerLoneRiderCountsDownFromEighteenWithASpritePerSecondAndStopsAtZero()
    {
        // The engine is started, then a TimerLoneRider is built by hand with nineteen sprites
        // named 0 to 18, one for each whole second of an eighteen-second count.
        Game.Start();
        var timer = new GameObject("Timer").AddComponent<TimerLoneRider>();
        timer.TimerObject = timer.gameObject.AddComponent<Image>();
        timer.TimerIndicators = Enumerable.Range(0, 19).Select(i => new Sprite { name = i.ToString() }).ToArray();
        timer.ResetTimer();
        Engine.Frame();
        Assert.Equal("18", timer.TimerObject.sprite.name);
        // After 4.6 s, 13.4 s remain and the sprite shows 13.
        Engine.Run(4.6f);
        Assert.Equal("13", timer.TimerObject.sprite.name);
        // By now 18.6 s have passed, so the timer is off. TimerRealValue is only required to be at
        // most zero, since it may have stepped below zero.
        Engine.Run(14f);
        Assert.False(timer.TimerOn);
        Assert.Equal("0", timer.TimerObject.sprite.name);
        Assert.True(timer.TimerRealValue <= 0);
    }
}

/*
 * Drives the generator scene through its buttons and checks that both boards show the same cards,
 * how the shuffled question list is stepped and reshuffled, the distinct-number generator, the
 * four scores, the fifteen-second timer and the answers cover. Each test first calls
 * Open("Generator") to reach the scene. Boards cross-checks the two boards before any card is
 * read. Generator finds the live GeneratorMode on every read, so after Reshuffle its QandA is the
 * new list.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GeneratorTests : GameTest
{
    /// <summary>
    /// This is a lookup on every use rather than a cached field, since each test starts the game
    /// afresh and gets a new GeneratorMode.
    /// </summary>
    static GeneratorMode Generator => Object.FindObjectOfType<GeneratorMode>();

    /// <summary>The cards on one board's action, question and answer panels, after checking each holds one card.</summary>
    static string[] Board(string suffix) => new[] { "ActionPanel", "QuestionPanel", "AnswerPanel" }.Select(panel =>
    {
        // Assert.Single fails when a panel holds no card or more than one, so a card left behind
        // when a new one is dealt is caught.
        Assert.Single(Find(panel + suffix).transform.Cast<Transform>());
        return Find(panel + suffix).GetComponentInChildren<TextMeshProUGUI>().text;
    }).ToArray();

    /// <summary>Checks that both boards show the same cards, the answer matching the question, and returns them.</summary>
    static string[] Boards()
    {
        var cards = Board("");
        Assert.Equal(cards, Board("2"));
        // The answer card's text is the question card's text with "Question" swapped for "Answer",
        // so "Question 7" must pair with "Answer 7".
        Assert.Equal(cards[1].Replace("Question", "Answer"), cards[2]);
        // The card values are compared across the boards, the first board's question against the
        // second board's answer, so the pairing is checked by value and not only by text.
        Assert.Equal(Find("QuestionPanel").GetComponentInChildren<ItemValue>().QandA_ItemValue, Find("AnswerPanel2").GetComponentInChildren<ItemValue>().QandA_ItemValue);
        return cards;
    }

    /// <summary>
    /// This is the expected question text for a place in the shuffled list. If QandA[0] is 7, place
    /// 0 gives "Question 7".
    /// </summary>
    static string Question(int place) => "Question " + Generator.QandA[place];

    [Fact]
    public void OpeningDealsTheSameCardsToBothBoardsAndNextCardMovesOnInTheList()
    {
        Open("Generator");
        Assert.Equal(Question(0), Boards()[1]);
        Click("NextCard");
        Assert.Equal(Question(1), Boards()[1]);
        Click("NextCard");
        Assert.Equal(Question(2), Boards()[1]);
    }

    [Fact]
    public void ReshuffleDealsTheNewListsFirstCardToBothBoardsAndCountsOnFromThere()
    {
        Open("Generator");
        // Three NextCard clicks move away from place 0 first, so the test shows that a reshuffle
        // starts again at place 0 and does not carry on from place 3.
        Click("NextCard", 3);
        var old = Generator.QandA;
        Click("Reshuffle");
        // NotSame requires a new list object, so reordering the old list in place would fail.
        Assert.NotSame(old, Generator.QandA);
        Assert.Equal(Question(0), Boards()[1]);
        Click("NextCard");
        Assert.Equal(Question(1), Boards()[1]);
    }

    [Fact]
    public void GeneratorGivesCountDistinctNumbersOfTheSpanOrNullWhenItHoldsTooFew()
    {
        Open("Generator");
        // The 400 values must be distinct and fall in 0..499, so the upper bound of 500 is not
        // itself drawn.
        var numbers = Generator.Generator(400, 0, 500);
        Assert.Equal(400, numbers.Distinct().Count());
        Assert.All(numbers, n => Assert.InRange(n, 0, 499));
        // Five distinct numbers cannot come from 0..3, which holds only four, so the result is
        // null.
        Assert.Null(Generator.Generator(5, 0, 4));
    }

    [Fact]
    public void ScoresGoUpAndDownBelowZeroToo()
    {
        Open("Generator");
        for (int score = 1; score <= 4; score++)
        {
            // Score n is clicked up n times and then down n+2 times, so every score ends at -2.
            // For score 3 that is up to 3, then five downs to -2.
            Click("Score" + score + "Up", score);
            Assert.Equal(score.ToString(), Find("Score" + score).GetComponent<TextMeshProUGUI>().text);
            Click("Score" + score + "Down", score + 2);
            Assert.Equal("-2", Find("Score" + score).GetComponent<TextMeshProUGUI>().text);
        }
    }

    [Fact]
    public void TheTimerCountsDownFromFifteenOnceStartedStopsAtZeroAndResetBringsItBack()
    {
        Open("Generator");
        // Two seconds pass without StartTimer and the sprite still shows 15, so the timer does not
        // run on its own.
        Engine.Run(2f);
        Assert.Equal("15", Sprite("TimerImage"));
        Click("StartTimer");
        // After 4.98 s about 10.02 s remain, and the sprite already shows 10.
        Engine.Run(4.98f);
        Assert.Equal("10", Sprite("TimerImage"));
        // By now 15.98 s have passed, so the count is past zero and the timer has switched off.
        Engine.Run(11f);
        Assert.False(Generator.TimerOn);
        Assert.Equal("0", Sprite("TimerImage"));
        Click("ResetTimer");
        Engine.Run(1f);
        Assert.Equal("15", Sprite("TimerImage"));
    }

    [Fact]
    public void SwitchesShowAndHideTheTimerAndTheAnswersCoverWhichNextCardPutsBack()
    {
        Open("Generator");
        Click("SwitchTimer");
        Assert.False(Generator.Timer.activeSelf);
        Click("SwitchTimer");
        Assert.True(Generator.Timer.activeSelf);
        // Once the cover is switched on, clicking it hides it and NextCard brings it back; once it
        // is switched off again, NextCard leaves it hidden.
        Click("SwitchHideAnswer");
        Click("HidePanel");
        Assert.False(Generator.HidePanel.activeSelf);
        Click("NextCard");
        Assert.True(Generator.HidePanel.activeSelf);
        Click("SwitchHideAnswer");
        Assert.False(Generator.HidePanel.activeSelf);
        Click("NextCard");
        Assert.False(Generator.HidePanel.activeSelf);
    }
}

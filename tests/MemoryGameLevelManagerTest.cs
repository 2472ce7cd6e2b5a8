/*
 * Plays MemoryGameLevelManager with a selector of two grade buttons, a set of inactive MemoryGame
 * levels of 4 or 6 cards, and two levels to solve. Pairs groups the one active level's cards by
 * image index halved, so images 0 and 1 form one pair, 2 and 3 another. Turn waits until a card
 * can change, clicks it and lets one second pass. The tests check that a card turns back on a
 * second click and that a wrong pair flips both cards back. They also check that two solved levels
 * win, with the chosen level replayed when it is the last one.
 */
using System.Linq;
using EduUtils.SceneManagement;
using UnityEngine;
using Xunit;

public class MemoryGameLevelManagerTest : GameTest
{
    static MemoryGame Level(int cards)
    {
        var level = Obj("level").AddComponent<MemoryGame>();
        level.elements = Enumerable.Range(0, cards).Select(i =>
        {
            var card = Button("card" + i, i * 2 - 5, 0, level).AddComponent<MemoryGameElement>();
            card.normalObject = Obj("front", i * 2 - 5, 0, card);
            card.backObject = Obj("back", i * 2 - 5, 0, card);
            card.backObject.SetActive(false);
            card.images = Sequence("images", i * 2 - 5, 0, card.backObject.transform, Names("pic", 6));
            return card;
        }).ToArray();
        // Levels start inactive. FindObjectsOfType sees only active objects, so Pairs depends on
        // exactly one level being active.
        level.gameObject.SetActive(false);
        return level;
    }

    static void Turn(MemoryGameElement card)
    {
        // The RunUntil result is ignored, so the click happens even when the wait times out.
        Engine.RunUntil(() => card.canChange, 2);
        Engine.Click(card.gameObject);
        Engine.Run(1);
    }

    static IGrouping<uint, MemoryGameElement>[] Pairs()
    {
        MemoryGame level = Object.FindObjectsOfType<MemoryGame>().Single();
        // For example, images 4 and 5 both give 4 / 2 = 5 / 2 = 2, which is the same group.
        return level.elements.GroupBy(c => c.images.CurrentChildIndex / 2).ToArray();
    }

    MemoryGameLevelManager Manager(params MemoryGame[] levels)
    {
        var game = Game<MemoryGameLevelManager>();
        game.selector = Obj("selector").AddComponent<GradiDificultySelector>();
        Button("grade0", -2, 3, game.selector);
        Button("grade1", 2, 3, game.selector);
        game.levels = levels;
        game.levelsToSolve = 2;
        game.BadFx = Clip("bad", 5);
        game.GoodFX = Clip("good");
        game.clickFX = Clip("click");
        return game;
    }

    [Fact]
    public void FindingThePairsOfTwoLevelsWinsAfterAWrongPairAndACardTurnedBack()
    {
        var game = Manager(Level(4), Level(6), Level(4));
        Engine.Frame();
        // This picks the second grade; the three pairs asserted below show that the six-card level
        // is brought up.
        Engine.Click(game.selector.transform.GetChild(1).gameObject);
        Assert.False(game.selector.gameObject.activeSelf);
        Engine.Run(0.1f);

        var pairs = Pairs();
        Assert.Equal(3, pairs.Length);
        MemoryGameElement a = pairs[0].First(), b = pairs[1].First();
        Turn(a);
        Assert.True(a.backObject.activeSelf);
        // A second click on a turned card hides its back again.
        Turn(a);
        Assert.False(a.backObject.activeSelf);
        Turn(a);
        Turn(b);
        Assert.Contains("bad", Playing());
        // Mismatched cards are turned back face down.
        Assert.False(a.backObject.activeSelf || b.backObject.activeSelf);

        for (int level = 0; level < 2; level++)
            foreach (var pair in Pairs())
                foreach (MemoryGameElement card in pair) Turn(card);
        Assert.True(RunToEnd(2));
        Assert.Equal(1, Result);
        Assert.Contains("end game good!", Log);
        // One "end level good" is logged for each of the two levels solved.
        Assert.Equal(2, Log.Count(l => l == "end level good"));
    }

    [Fact]
    public void TheLastLevelChosenIsPlayedAgainUntilEnoughLevelsAreSolved()
    {
        var game = Manager(Level(4), Level(6));
        Engine.Frame();
        Engine.Click(game.selector.transform.GetChild(1).gameObject);
        Engine.Run(0.1f);

        for (int level = 0; level < 2; level++)
        {
            // Both solved levels have three pairs, so the six-card level is played twice.
            Assert.Equal(3, Pairs().Length);
            foreach (var pair in Pairs())
                foreach (MemoryGameElement card in pair) Turn(card);
        }
        Assert.True(RunToEnd(2));
        Assert.Equal(1, Result);
    }
}

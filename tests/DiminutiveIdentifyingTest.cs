/*
 * Plays DiminutiveIdentifying for two questions. Clicking each of three drawers plays a clip, and
 * the answer button under the drawer whose clip is "small" is the right one. Small() finds that
 * drawer by clicking the drawers in order until the "small" clip plays. The first question also
 * checks that a wrong button costs one heart and disables that button's collider.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DiminutiveIdentifyingTest : GameTest
{
    [Fact]
    public void FindingTheSmallWordsWinsAndAWrongButtonCostsOneHeart()
    {
        var game = Game<DiminutiveIdentifying>();
        game.Cadru = Obj("frame", 0, 7.6f).transform;
        game.ImagesSequence = Sequence("images", 0, 7.6f, game.Cadru, Names("picture", 7));
        // Builds 28 clips in which the clip at every fourth index starting from 1 is named
        // "small": 1, 5, 9 … 25; all others are "word" plus their index.
        game.Clips = Enumerable.Range(0, 28).Select(i => Clip(i % 4 == 1 ? "small" : "word" + i)).ToArray();
        game.Pigeonholes = new GameObject[3];
        game.Buttons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game.Pigeonholes[i] = Button("drawer" + i, i * 3 - 3, 0);
            game.Buttons[i] = Obj("button" + i, i * 3 - 3, -3);
            game.Buttons[i].AddComponent<CircleCollider2D>();
        }
        game.yIndex = 0.5f;
        game.RelistenButton = Button("relisten", 6, 4);
        game.lifeHUD = Hearts(3);
        game.ClickFX = Clip("click");
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.ToAsk = 2;
        int Small()
        {
            // The loop has no bound. It ends only at the drawer that plays "small"; if no drawer
            // does, k runs past the third drawer and the array index fails.
            for (int k = 0; ; k++)
            {
                Engine.Click(game.Pigeonholes[k]);
                bool small = Playing().Contains("small");
                // The default clip lasts 0.2 s, so waiting 0.6 s lets it stop before the next
                // drawer is clicked and checked.
                Engine.Run(0.6f);
                if (small) return k;
            }
        }

        Engine.Run(1.1f);
        int good = Small();
        // (good + 1) % 3 always names a different button. For example, good 2 gives button 0.
        GameObject wrong = game.Buttons[(good + 1) % 3];
        Engine.Click(wrong);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
        Assert.False(wrong.GetComponent<CircleCollider2D>().enabled);
        Engine.Click(game.Buttons[good]);
        // The right button after a wrong one still counts the question, so Asked becomes 1.
        Assert.Equal(1, game.Asked);

        Engine.Run(2.2f);
        Engine.Click(game.Buttons[Small()]);
        Assert.True(RunToEnd(3));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
        Assert.Single(Log, "Bad!");
        Assert.Equal(2, Log.Count(l => l == "Good!"));
    }
}

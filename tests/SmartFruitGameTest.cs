/*
 * Builds six trees, each an eight-look sequence of fruits. Every fruit carries a sign sequence
 * that switches between a group of 13 letters and a group of 21 signs. One test clicks a sign
 * twice and then finds all letter fruits for two rounds, checking that there is one heart loss, a
 * good sound, per-level logs and a win. The other plays eight rounds and checks that no round
 * shows the same letter or sign twice.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class SmartFruitGameTest : GameTest
{
    /// <summary>
    /// The fruit holds a holder, and the holder holds the sign sequence. That sequence's two
    /// children are the letters group (13 items) and the signs group (21 items).
    /// </summary>
    static GameObject Fruit(string name, float x, float y, Component parent)
    {
        GameObject fruit = Obj(name, x, y, parent);
        fruit.AddComponent<PolygonCollider2D>();
        Sequence("sign", x, y, Obj("holder", x, y, fruit.transform).transform, new[] { "letters", "signs" },
            (n, a, b, p) => Sequence(n, a, b, p, Names(n, n == "letters" ? 13 : 21)).gameObject);
        return fruit;
    }

    /// <summary>
    /// A current index of 0 on the sign sequence means the letters group is showing.
    /// </summary>
    static bool HasLetter(GameObject fruit)
    {
        return fruit.transform.GetChild(0).GetChild(0).GetComponent<ObjectSequence>().CurrentChildIndex == 0;
    }

    // The name shown on the fruit's sign: a letter or a sign.
    static string Shown(GameObject fruit)
    {
        // The path goes fruit, holder, sign sequence, its current group, then that group's current
        // item.
        return fruit.transform.GetChild(0).GetChild(0).GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name;
    }

    SmartFruitGame Orchard(int toAsk)
    {
        var game = Game<SmartFruitGame>();
        // Trees are spaced two units apart from x -5 to 5, and Fruit builds each look.
        game.Fruits = Enumerable.Range(0, 6).Select(i => Sequence("tree" + i, i * 2 - 5, 0, null, Names("fruit", 8), Fruit)).ToArray();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.lifeHUD = Hearts(3);
        game.ToAsk = toAsk;
        return game;
    }

    [Fact]
    public void FindingTheLettersTwiceWinsAndASignCostsOneHeartOnce()
    {
        var game = Orchard(2);
        Engine.Frame();
        // Two seconds let the first round be laid out before anything is read.
        Engine.Run(2);

        GameObject[] shown = game.Fruits.Select(f => f.CurrentChild).ToArray();
        // A sign is clicked twice. Hearts and the log show it cost one heart and was logged once.
        GameObject sign = shown.First(f => !HasLetter(f));
        Engine.Click(sign);
        Engine.Click(sign);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
        Assert.Single(Log, "Bad!");

        for (int round = 0; round < 2; round++)
        {
            shown = game.Fruits.Select(f => f.CurrentChild).ToArray();
            // Every tree must sit between local y 4 and 10 during a round.
            Assert.All(game.Fruits, f => Assert.InRange(f.transform.localPosition.y, 4, 10));
            GameObject[] letters = shown.Where(HasLetter).ToArray();
            // Each round shows two or three letter fruits out of six. Clicking them all must play
            // good.
            Assert.InRange(letters.Length, 2, 3);
            foreach (GameObject f in letters) Engine.Click(f);
            Assert.Contains("good", Playing());
            // Four seconds let the round close and the next one be laid out.
            Engine.Run(4);
        }
        Assert.True(RunToEnd(1));
        Assert.Equal(1, Result);
        // Two rounds make two END LEVEL logs before the win.
        Assert.Equal(2, Log.Count(l => l == "END LEVEL!"));
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
    }

    [Fact]
    public void EightRoundsAreEachLaidOutWithNoLetterOrSignTwice()
    {
        // Eight rounds show at least 16 letters of 13 and 24 signs of 21.
        var game = Orchard(8);
        // The play gets 20 s. If it cannot finish, the failure reads "a round was never laid out".
        PlayWithin(20, () =>
        {
            Engine.Frame();
            for (int round = 0; round < 8; round++)
            {
                Engine.Run(2);
                GameObject[] shown = game.Fruits.Select(f => f.CurrentChild).ToArray();
                // All six shown names differ within a round.
                Assert.Equal(6, shown.Select(Shown).Distinct().Count());
                foreach (GameObject f in shown.Where(HasLetter)) Engine.Click(f);
                Engine.Run(2);
            }
            return RunToEnd(1);
        }, "a round was never laid out");
        Assert.Equal(1, Result);
    }
}

/*
 * Plays MedicalKitGame, where each slot holds a "good" and an "other" inner sequence. Each round,
 * four slots show good things. Clicking one plays the voice clip with the same number, moves the
 * thing onto the kit and then shrinks it to zero scale. The first test plays two rounds after one
 * wrong click costs a heart. The second runs four rounds of eight slots inside PlayWithin, so a
 * round that is never laid out fails instead of hanging.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MedicalKitGameTest : GameTest
{
    GameObject[] Shown(MedicalKitGame game)
    {
        // There are two levels: the slot's current child is its "good" or "other" sequence, and
        // that sequence's current child is the thing shown.
        return game.ObSequence.Select(s => s.CurrentChild.GetComponent<ObjectSequence>().CurrentChild).ToArray();
    }

    // `slots` places, four of them good each round, from 14 good and 12 other things.
    MedicalKitGame Kit(int slots, int toAsk)
    {
        var game = Game<MedicalKitGame>();
        // Slots are spread evenly around x 0. For seven slots, i*2 - 7 + 1 runs from -6 to 6.
        game.ObSequence = Enumerable.Range(0, slots).Select(i => Sequence("slot" + i, i * 2 - slots + 1, 0, null, new[] { "good", "other" },
            (n, x, y, p) => Sequence(n, x, y, p, Names(n, n == "good" ? 14 : 12), Piece).gameObject)).ToArray();
        // There are one-second voice clips voice0–voice13, matched by number to good0–good13.
        game.VoicesFX = Names("voice", 14).Select(n => Clip(n, 1)).ToArray();
        game.GoodFX = Clip("good");
        game.BadFx = Clip("bad");
        game.lifeHud = Hearts(3);
        game.Kit = Obj("kit", 0, -4);
        game.ScalingScreen = Sprite("screen");
        game.ToAsk = toAsk;
        return game;
    }

    [Fact]
    public void FillingTheKitTwiceWinsAndAnOtherThingCostsOneHeart()
    {
        var game = Kit(7, 2);
        Engine.Frame();

        Engine.Click(Shown(game).First(g => g.name.StartsWith("other")));
        Assert.Equal(2, HeartsLeft(game.lifeHud));
        Assert.Single(Log, "Bad!");

        var found = new System.Collections.Generic.List<string>();
        for (int round = 0; round < 2; round++)
        {
            Engine.Run(2);
            // After two seconds the scaling screen has faded to alpha 0.
            Assert.Equal(0, game.ScalingScreen.GetComponent<SpriteRenderer>().color.a);
            GameObject[] good = Shown(game).Where(g => g.name.StartsWith("good")).ToArray();
            Assert.Equal(4, good.Length);
            foreach (GameObject g in good)
            {
                Engine.Click(g);
                // For example, "good7".Substring(4) gives "7", so voice7 must be playing.
                Assert.Contains("voice" + g.name.Substring(4), Playing());
                Engine.Run(1);
                Assert.Equal(game.Kit.transform.position, g.transform.position);
                Engine.Run(.3f);
                Assert.Equal(0, g.transform.lossyScale.x);
                found.Add(g.name);
            }
        }
        Assert.True(RunToEnd(3));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD!", Log);
        // Eight distinct names over two rounds mean no good thing was shown twice.
        Assert.Equal(8, found.Distinct().Count());
        Assert.Equal(2, HeartsLeft(game.lifeHud));
    }

    [Fact]
    public void FourRoundsOfFourGoodAndFourOtherThingsAreEachLaidOut()
    {
        // Four rounds show 16 good and 16 other things, of 14 and 12 kinds.
        var game = Kit(8, 4);
        PlayWithin(20, () =>
        {
            Engine.Frame();
            for (int round = 0; round < 4; round++)
            {
                Engine.Run(2);
                // In every round, all eight slots show different things.
                Assert.Equal(8, Shown(game).Select(g => g.name).Distinct().Count());
                foreach (GameObject g in Shown(game).Where(g => g.name.StartsWith("good")).ToArray())
                {
                    Engine.Click(g);
                    Engine.Run(1.3f);
                }
            }
            return RunToEnd(3);
        }, "a round was never laid out");
        Assert.Equal(1, Result);
    }
}

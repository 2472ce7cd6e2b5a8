/*
 * Plays a tennis match to its end against the game's own timing. Each time the ball lands on
 * Monkey_B, the test either steps on or clicks Bondarel. It clicks too early once, and after that
 * only once ExMark shows. The closing asserts check both score sequences and the counts of fault
 * lines in the log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AwkwardTenisGameTest : GameTest
{
    [Fact]
    public void ReturningTheBallOnTheMarkWinsAndAClickTooEarlyLosesOneRally()
    {
        var game = Game<AwkwardTenisGame>();
        game.Ball = Obj("ball", -7, 0).transform;
        game.FaultPositions = new[] { Obj("out0", -8, -3).transform, Obj("out1", 8, -3).transform };
        game.ExMark = Obj("mark", -7, 2);
        game.BodarelNumberSeqeunce = Sequence("bondarelScore", -4, 4, null, Names("b", 6));
        game.MonkeyNumberSequence = Sequence("monkeyScore", 4, 4, null, Names("m", 6));
        game.Bondarel_A = Obj("bondarelA", -2, 1).transform;
        game.Bondarel_B = Obj("bondarelB", -6.07f, 1.7f).transform;
        game.Monkey_A = Obj("monkeyA", 3, 1).transform;
        game.Monkey_B = Obj("monkeyB", 6, 1.7f).transform;
        game.BondarelHand = Obj("hand", -7, 0).transform;
        game.Bondarel = Button("Bondarel", -7, 0);
        game.Monkey = Obj("monkey", 6, 0);
        game.mSpeed = 10;
        game.lPower = 1;
        game.handPowerIndex = game.monkeyRotIndex = 0.2f;
        game.activateDelay = 0.3f;
        game.inactivateDelay = 0.6f;
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.ClickFX = Clip("click");
        Engine.Frame();

        bool mistake = true;
        while (Result == null)
        {
            // Waits up to 10 s for the ball to sit on Monkey_B or for a result; Vector3 == matches
            // within 1e-5, so the ball must reach that point.
            Assert.True(Engine.RunUntil(() => game.Ball.position == game.Monkey_B.position || Result != null, 10));
            if (Result != null) break;
            // With MonkeyFoultIndex at 0 the test does not click, and one frame is stepped so the
            // loop moves on.
            if (game.MonkeyFoultIndex == 0) Engine.Frame();
            else if (mistake)
            {
                mistake = false;
                // This first click comes before ExMark is shown, the early click that loses one
                // rally: the monkey's score moves to index 1 and the bad clip plays.
                Engine.Click(game.Bondarel);
                Assert.False(game.ExMark.activeSelf);
                Assert.True(Engine.RunUntil(() => game.MonkeyNumberSequence.CurrentChildIndex == 1, 3));
                Assert.Contains("bad", Playing());
            }
            else
            {
                // Every later rally waits up to 1 s for ExMark and clicks only then.
                Assert.True(Engine.RunUntil(() => game.ExMark.activeSelf, 1));
                Engine.Click(game.Bondarel);
            }
        }
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD!", Log);
        // Bondarel's five points against the monkey's one match the five monkey faults and the
        // single Bondarel fault counted below.
        Assert.Equal(5u, game.BodarelNumberSeqeunce.CurrentChildIndex);
        Assert.Equal(1u, game.MonkeyNumberSequence.CurrentChildIndex);
        Assert.Single(Log, "Bondarel Fault!!!");
        Assert.Equal(5, Log.Count(l => l == "Monkey Fault!!!"));
    }
}

/*
 * Tests a basket game of three numbered balls and three check buttons. In each round the asked
 * number is read from the clip that the relisten button plays. The matching ball is the one whose
 * shown child carries that number. The first test clicks one wrong check button and then answers
 * both rounds right. The theory spends every heart and checks that a later right click is ignored.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class BasketGameTest : GameTest
{
    /// <summary>
    /// Each ball is an ObjectSequence over 18 sprites, with a collider so that Engine.Click can
    /// reach it, and it sits on its holder; each check button stands 2 units apart from the next.
    /// </summary>
    BasketGame Court(int hearts)
    {
        var game = Game<BasketGame>();
        game.ImageClips = Clips("n", 18);
        game.BottomImageClips = Clips("p", 18);
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.lifeHUD = Hearts(hearts);
        game.RelistenBtn = Button("relisten", -8, 4);
        game.CheangerWall = Obj("wall");
        game.CosFront = Obj("cos");
        game.CosFront.AddComponent<SpriteRenderer>();
        game.BottomImageSequence = new ObjectSequence[3];
        game.CheckButtons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Balls lie 4 units apart, at x -4, 0 and 4.
            var ball = Sequence("ball" + i, i * 4 - 4, -7.71f, Obj("holder" + i, i * 4 - 4, -7.71f).transform, Names("p", 18));
            ball.gameObject.AddComponent<BoxCollider2D>();
            game.BottomImageSequence[i] = ball;
            game.CheckButtons[i] = Button("check" + i, i * 2 - 8, 2);
        }
        game.ToAsk = 2;
        game.moveDuration = 0.3f;
        game.jumpDuration = 0.6f;
        game.jumpPower = 2;
        return game;
    }

    // The index of the ball whose number is asked.
    static int Asked(BasketGame game)
    {
        return System.Array.FindIndex(game.BottomImageSequence, b => b.CurrentChild.name == "p" + game.GoodSoundIndex);
    }

    [Fact]
    public void ThrowingTheRightBallsWinsAndAWrongButtonCostsOneHeart()
    {
        var game = Court(3);

        for (int round = 0; round < 2; round++)
        {
            Assert.True(Engine.RunUntil(() => game.canClick, 3));
            Engine.Click(game.RelistenBtn);
            // After the relisten click exactly one clip plays; its name without the first letter
            // is the asked number, so a clip named n7 means the ball showing p7.
            string number = Playing().Single().Substring(1);
            int good = System.Array.FindIndex(game.BottomImageSequence, b => b.CurrentChild.name == "p" + number);
            Engine.Click(game.BottomImageSequence[good].gameObject);
            Assert.Contains("p" + number, Playing());
            if (round == 0)
            {
                // (good + 1) % 3 always picks another button: with good 2 it gives 0.
                Engine.Click(game.CheckButtons[(good + 1) % 3]);
                Assert.Equal(2, HeartsLeft(game.lifeHUD));
                // The right button is pressed only once canClick is true again.
                Assert.True(Engine.RunUntil(() => game.canClick, 2));
            }
            Engine.Click(game.CheckButtons[good]);
        }
        Assert.True(RunToEnd(5));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Single(Log, "Bad!");
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void AfterTheLastHeartIsLostTheButtonsTakeNoMoreClicks(int hearts)
    {
        var game = Court(hearts);
        for (int i = 0; i < hearts; i++)
        {
            Assert.True(Engine.RunUntil(() => game.canClick, 3));
            // Each pass presses a visible button other than the asked one, so the loop spends
            // every heart.
            Engine.Click(game.CheckButtons.First(b => b.activeSelf && b != game.CheckButtons[Asked(game)]));
        }
        Assert.Equal(0, Result);

        // Three seconds let the lost game settle before the right button is tried.
        Engine.Run(3);
        Engine.Click(game.CheckButtons[Asked(game)]);
        Assert.DoesNotContain("Good!", Log);
        // Single also proves that the late click does not log the end a second time.
        Assert.Single(Log, "END GAME BAD!");
    }
}

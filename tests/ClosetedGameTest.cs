/*
 * Plays ClosetedGame through three garments, each spawned from a 25-variant clothes prefab, with
 * three cupboard buttons and a three-heart HUD. In each round the test waits for the piece to
 * reach the midpoint and clicks the cupboard that matches the piece's shown variant index. The
 * first round also checks two things: a click made before the piece arrives gains nothing, and
 * clicking a wrong cupboard twice costs only one heart.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ClosetedGameTest : GameTest
{
    [Fact]
    public void PuttingTheClothesAwayWinsAndAWrongCupboardCostsOneHeartOnce()
    {
        ObjectSequence clothes = Sequence("clothes", 0, 0, null, Names("piece", 25));
        Engine.Prefab(clothes.gameObject);
        var game = Game<ClosetedGame>();
        game.objectPrefab = clothes;
        game.startPoint = Obj("start", -8, 2).transform;
        game.midPoint = Obj("mid", 0, 2).transform;
        game.endPoint = Obj("end", 8, 2).transform;
        game.cuboards = new[] { Button("dresses", -3, -3), Button("boys", 0, -3), Button("girls", 3, -3) };
        game.lifeHUD = Hearts(3);
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.toAsk = 3;
        Engine.Frame();

        for (int asked = 0; asked < 3; asked++)
        {
            // Last() is taken as the piece now in play, the one most recently spawned from the
            // prefab.
            ObjectSequence piece = Object.FindObjectsOfType<ObjectSequence>().Last();
            uint shown = piece.CurrentChildIndex;
            // The variant index picks the cupboard: 0–8 is dresses, 9–15 is boys and 16–24 is
            // girls. For example, shown 12 fails the first test and passes the second, which gives
            // index 1.
            GameObject right = game.cuboards[shown < 9 ? 0 : shown < 16 ? 1 : 2];
            if (asked == 0)
            {
                // The piece has not reached midPoint yet, so this click must neither take a heart
                // nor log a good click.
                Engine.Click(right);
                Assert.Equal(3, HeartsLeft(game.lifeHUD));
                Assert.DoesNotContain("good click", Log);
            }
            Assert.True(Engine.RunUntil(() => piece.transform.position == game.midPoint.position, 2));
            if (asked == 0)
            {
                GameObject wrong = game.cuboards.First(c => c != right);
                Engine.Click(wrong);
                Engine.Click(wrong);
                Assert.Equal(2, HeartsLeft(game.lifeHUD));
                Assert.Equal(new[] { "bad" }, Playing());
            }
            Engine.Click(right);
            Assert.True(piece.CurrentChild.activeSelf);
            // Unity's overloaded equality makes a destroyed piece compare equal to null, so this
            // waits for the placed piece to be removed.
            Assert.True(Engine.RunUntil(() => piece == null, 1));
        }
        Assert.True(RunToEnd(1));
        Assert.Equal(1, Result);
        Assert.Contains("end game good", Log);
        Assert.Single(Log, "bad click");
        Assert.Equal(3, Log.Count(l => l == "good click"));
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
    }
}

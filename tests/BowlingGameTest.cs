/*
 * Tests a bowling game in which the player throws the ball that shows the syllable count of a
 * spoken word. The ball built here becomes the game's prefab. The game's own word lists supply one
 * clip per word, so a playing clip tells which list, and so which ball, is right. The test throws
 * one wrong ball and then two right ones, with toAsk 3.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BowlingGameTest : GameTest
{
    [Fact]
    public void CountingSyllablesWinsAndAWrongBallCostsOneHeart()
    {
        var ball = Button("ball").AddComponent<BowlingBall>();
        ball.colorSequence = Sequence("colors", 0, 0, ball, new[] { "blue", "purple", "green" }, (n, x, y, p) =>
        {
            GameObject go = Sprite(n, x, y, p);
            go.AddComponent<Animator>();
            return go;
        });
        ball.number = Sequence("number", 0, 0, ball, new[] { "1", "2", "3" });
        Engine.Prefab(ball.gameObject);
        var game = Game<BowlingGame>();
        string[][] words = { game.oneSilableWords, game.twoSilableWords, game.threeSilableWords };
        // One sound array per syllable count, each clip named after its word.
        game.sounds = words.Select(w => new MultiDimensionalSoundArray(0) { elements = w.Select(n => Clip(n, 0.5f)).ToArray() }).ToArray();
        game.ballPrefab = ball;
        game.ballPositions = new[] { Obj("at1", -3, -2).transform, Obj("at2", 0, -2).transform, Obj("at3", 3, -2).transform };
        game.badTargets = new[] { Obj("gutter0", -5, 5).transform, Obj("gutter1", 5, 5).transform };
        game.pins = Obj("pins", 0, 5).AddComponent<Animator>();
        game.ballHolder = Obj("holder").AddComponent<SpriteRenderer>();
        game.relistenBtn = Button("relisten", 6, -4);
        game.lifeHUD = Hearts(3);
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.bowlingFX = Clip("strike");
        game.toAsk = 3;
        int Heard()
        {
            int count = -1;
            // Waits up to 3 s for a clip from any list to play and returns that list's index: 0
            // for one syllable, 2 for three, the same index as the matching ball position.
            Assert.True(Engine.RunUntil(() => (count = Array.FindIndex(words, w => w.Intersect(Playing()).Any())) >= 0, 3));
            return count;
        }

        int syllables = Heard();
        string[] said = Playing();
        Engine.Click(game.relistenBtn);
        // Relisten replays the same word.
        Assert.Equal(said, Playing());
        // (syllables + 1) % 3 always picks another position: 2 syllables, index 1, gives index 2.
        Engine.Click(game.ballPositions[(syllables + 1) % 3].gameObject);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
        Engine.Run(2);

        // A wrong ball still uses up a question: with toAsk 3, the miss and these two throws make
        // three, and the game ends good.
        for (int q = 0; q < 2; q++)
        {
            Engine.Click(game.ballPositions[Heard()].gameObject);
            Engine.Run(2);
        }
        Assert.True(RunToEnd(3));
        Assert.Equal(1, Result);
        Assert.Contains("end game good!", Log);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
        Assert.Single(Log, "Bad click");
        Assert.Equal(2, Log.Count(l => l == "Good click"));
    }
}

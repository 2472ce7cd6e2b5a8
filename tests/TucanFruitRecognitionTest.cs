/*
 * Plays TucanFruitRecognition with fourteen fruit clips and eight first letters. Two pills each
 * carry a letter sequence and a button. Each round waits for canClick, checks that relisten plays
 * the fruit and that clicking the pill with the fruit's first letter plays that letter, then
 * presses a button. The first round presses the wrong one, so three rounds give two right answers
 * for ToAsk 2, one heart lost and the tucan left eating.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class TucanFruitRecognitionTest : GameTest
{
    [Fact]
    public void FeedingTheFirstLettersWinsAndAWrongPillCostsOneHeart()
    {
        string[] fruits = "ananas afine banana caise cirese capsuni gutui lamaie mar mure para prune pepene zmeura".Split(' ');
        // The letters a, b, c, g, l, m, p and z cover the first letter of every fruit name.
        string[] letters = "abcglmpz".Select(c => c.ToString()).ToArray();
        var game = Game<TucanFruitRecognition>();
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.FruitsFX = fruits.Select(f => Clip(f)).ToArray();
        game.LettersFX = letters.Select(l => Clip(l)).ToArray();
        game.lifeHud = Hearts(3);
        game.FruitSequence = Sequence("fruit", 0, 10, Obj("fruitHolder", 0, 10).transform, fruits);
        game.RelistenBtn = Button("relisten", -8, 4);
        game.TucanHead = Sequence("tucan", -5, 0, null, new[] { "closed", "eating" });
        game.LetterSequence = new ObjectSequence[2];
        game.Pills = new ObjectSequence[2];
        game.Buttons = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The two pill holders sit at x 13, y 2 and -2, each holding a pill, a letter sequence
            // and a button.
            Transform holder = Obj("pillHolder" + i, 13, 2 - 4 * i).transform;
            game.Pills[i] = Sequence("pill" + i, 13, 2 - 4 * i, holder, new[] { "red", "blue" });
            game.Pills[i].gameObject.AddComponent<BoxCollider2D>();
            game.LetterSequence[i] = Sequence("letter" + i, 13, 2 - 4 * i, holder, letters);
            game.Buttons[i] = Button("button" + i, 13, 1 - 4 * i, holder);
        }
        game.ToAsk = 2;

        for (int round = 0; round < 3; round++)
        {
            Assert.True(Engine.RunUntil(() => game.canClick, 5));
            string fruit = game.FruitSequence.CurrentChild.name;
            Engine.Click(game.RelistenBtn);
            Assert.Contains(fruit, Playing());
            // The correct pill is the one whose letter sequence shows the fruit's first letter.
            int good = System.Array.FindIndex(game.LetterSequence, s => s.CurrentChild.name == fruit.Substring(0, 1));
            Engine.Click(game.Pills[good].gameObject);
            Assert.Contains(fruit.Substring(0, 1), Playing());
            // Round 0 presses the other button, which costs the single heart. Rounds 1 and 2 press
            // the right one.
            Engine.Click(game.Buttons[round == 0 ? 1 - good : good]);
        }
        Assert.True(RunToEnd(5));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Single(Log, "Bad!");
        Assert.Equal(2, HeartsLeft(game.lifeHud));
        // Index 1 is the eating look.
        Assert.Equal(1, (int)game.TucanHead.CurrentChildIndex);
    }
}

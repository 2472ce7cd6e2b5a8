/*
 * Plays WasherGame with ten things, four clips per thing, three colour baskets and three buttons,
 * over two rounds. Each round waits for canClick, checks that relisten plays the thing's first
 * clip, presses the button at goodBasketIndex, and waits for a clothes clone showing that thing.
 * Round 0 first clicks the good basket and then a wrong button, which costs one heart and disables
 * that button's collider. The game then wins.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class WasherGameTest : GameTest
{
    [Fact]
    public void WashingTheRightBasketsWinsAndAWrongButtonCostsOneHeart()
    {
        var game = Game<WasherGame>();
        // Forty clips give four per thing: thing t uses c(4t) on relisten and c(4t+1) when its
        // basket is clicked.
        game.Clips = Clips("c", 40);
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.lifeHUD = Hearts(3);
        game.WasherFX = Effect();
        game.LeftObjects = Sequence("thing", -6, 0, null, Names("thing", 10));
        game.washTarget = Obj("washer", 0, -2).transform;
        game.RelistenBtn = Button("relisten", -8, 4);
        game.BasketObjects = Sequence("clothes", 0, 0, null, Names("clothes", 10));
        // The clothes sequence is a prefab, so clones named "clothes(Clone)" appear after a right
        // answer.
        Engine.Prefab(game.BasketObjects.gameObject);
        game.Baskets = new ObjectSequence[3];
        game.Buttons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Baskets sit at x 12 and buttons at x 5.5, at y 3, 0 and -3, and each basket has
            // three colours.
            game.Baskets[i] = Sequence("basket" + i, 12, 3 - 3 * i, null, Names("colour", 3));
            game.Baskets[i].gameObject.AddComponent<BoxCollider2D>();
            game.Buttons[i] = Obj("button" + i, 5.5f, 3 - 3 * i);
            game.Buttons[i].AddComponent<CircleCollider2D>();
        }
        game.jPower = 2;
        game.jDuration = 0.5f;
        game.ToAsk = 2;

        for (int round = 0; round < 2; round++)
        {
            Assert.True(Engine.RunUntil(() => game.canClick, 8));
            int thing = (int)game.LeftObjects.CurrentChildIndex, good = game.goodBasketIndex;
            Engine.Click(game.RelistenBtn);
            Assert.Contains("c" + thing * 4, Playing());
            if (round == 0)
            {
                Engine.Click(game.Baskets[good].gameObject);
                Assert.Contains("c" + (thing * 4 + 1), Playing());
                Assert.True(Engine.RunUntil(() => game.canClick, 1));
                // (good + 1) % 3 is always a wrong button. For example, good 2 clicks button 0.
                Engine.Click(game.Buttons[(good + 1) % 3]);
                Assert.Equal(2, HeartsLeft(game.lifeHUD));
                Assert.False(game.Buttons[(good + 1) % 3].GetComponent<CircleCollider2D>().enabled);
            }
            Engine.Click(game.Buttons[good]);
            // The clothes clone must show clothes{thing} within 2 s.
            Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<ObjectSequence>().Any(s => s.name == "clothes(Clone)" && s.CurrentChild.name == "clothes" + thing), 2));
        }
        Assert.True(RunToEnd(8));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD!", Log);
        // Only the wrong button in round 0 was punished.
        Assert.Single(Log, "Bad!");
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
    }
}

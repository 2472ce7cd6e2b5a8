/*
 * Plays RearangeFood on two shelves with two foods each. A shelf click toggles the shelf's
 * highlight. Pairing a shelf with a food from the other shelf logs a bad match. Each correct food
 * and shelf pair, clicked in either order, plays the food's sound and moves the food onto its
 * space. The game then ends won with one heart lost.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class RearangeFoodTest : GameTest
{
    // Child 0: its hidden highlight.
    static GameObject Lit(string name, float x, float y, Component parent)
    {
        // The signature matches Sequence's child factory, so it also builds the lit items inside
        // each food.
        GameObject go = Sprite(name, x, y, parent);
        Sprite("hl", x, y, go.transform).SetActive(false);
        return go;
    }

    [Fact]
    public void FoodsOnTheirShelvesWinAndAWrongPairCostsOneHeart()
    {
        var game = Game<RearangeFood>();
        game.levels = new GameObject[2];
        game.foods = new MultiDimensionalGameObjectArray[2];
        game.levelFoodSpaces = new MultiDimensionalGameObjectArray[2];
        game.sounds = new MultiDimensionalSoundArray[2];
        for (int i = 0; i < 2; i++)
        {
            // Shelves sit at x -3 and 3. Their food spaces are at i*6+j*2-4, which gives -4 and -2
            // for shelf 0 and 2 and 4 for shelf 1.
            game.levels[i] = Lit("L" + i, i * 6 - 3, 4, null);
            game.levels[i].AddComponent<BoxCollider2D>();
            game.levelFoodSpaces[i] = new MultiDimensionalGameObjectArray(2);
            game.foods[i] = new MultiDimensionalGameObjectArray(2);
            game.sounds[i] = new MultiDimensionalSoundArray(2);
            for (int j = 0; j < 2; j++)
            {
                game.levelFoodSpaces[i].elements[j] = Obj("space", i * 6 + j * 2 - 4, 6);
                game.sounds[i].elements[j] = Clip("L" + i + "_" + j);
                // Each food is a sequence of looks L0 and L1, and each look is an inner sequence
                // of lit items. setCurrentChildIndex(i) shows the look that belongs to shelf i.
                var food = Sequence("food", i * 6 + j * 2 - 4, -3, null, Names("L", 2), (k, x, y, p) => Sequence(k, x, y, p, Names(k + "_", 2), Lit).gameObject);
                food.gameObject.AddComponent<BoxCollider2D>();
                food.setCurrentChildIndex(i);
                game.foods[i].elements[j] = food.gameObject;
            }
        }
        game.lifeHud = Hearts(3);
        game.goodEffectPrefab = Effect();
        game.GoodFX = Clip("good");
        game.BadFx = Clip("bad");
        game.clickFX = Clip("click");
        Engine.Frame();

        // Child 0 of the shelf is the highlight that Lit added, hidden at first.
        GameObject lit = game.levels[0].transform.GetChild(0).gameObject;
        Engine.Click(game.levels[0]);
        Assert.True(lit.activeSelf);
        Engine.Click(game.levels[0]);
        Assert.False(lit.activeSelf);
        // The third click selects shelf 0 again, and the food of shelf 1 is then a wrong pair.
        Engine.Click(game.levels[0]);
        Engine.Click(game.foods[1][0]);
        Assert.Single(Log, "Bad match");

        // i/2 picks the shelf and i%2 picks the food. Even i clicks the food first and odd i
        // clicks the shelf first. For example, i = 3 clicks shelf 1, then foods[1][1].
        for (int i = 0; i < 4; i++)
        {
            GameObject food = game.foods[i / 2][i % 2], shelf = game.levels[i / 2];
            Engine.Click(i % 2 == 0 ? food : shelf);
            Engine.Click(i % 2 == 0 ? shelf : food);
            // Index 1 among the food's sequences is its current inner sequence. That sequence's
            // current item name must be among the clips playing.
            Assert.Contains(food.GetComponentsInChildren<ObjectSequence>()[1].CurrentChild.name, Playing());
            Engine.Run(0.6f);
            // After 0.6 s the food must sit on its matching space.
            Assert.Equal(game.levelFoodSpaces[i / 2][i % 2].transform.position, food.transform.position);
        }
        Assert.True(RunToEnd(2));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD", Log);
        // Only the one bad match cost a heart, so two of three remain.
        Assert.Equal(2, HeartsLeft(game.lifeHud));
    }
}

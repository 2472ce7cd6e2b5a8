/*
 * Tests a butterfly game in which a bubble held on the mouse catches flies. Each fly is kept
 * inside its own unit square, and Pop aims at that square's centre. A lone fly or a pair of two
 * kinds gives nothing. Each same-kind pair adds to the progress bar and brings in clones from the
 * prefabs. The second pair wins, and the flies then stop moving.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CatchButterfliesTest : GameTest
{
    // A fly of its kind that keeps within the unit square above and right of (x, y).
    static CircleCollider2D Fly(string name, float x, float y)
    {
        // The fly starts at its square's centre, the point that Pop aims the mouse at.
        GameObject go = Obj(name, x + 0.5f, y + 0.5f);
        go.AddComponent<SpriteRenderer>();
        var fly = go.AddComponent<ButterflyController>();
        (fly.minX, fly.maxX, fly.minY, fly.maxY) = (x, x + 1, y, y + 1);
        // A radius of 0.25 keeps a fly inside the bubble of radius 1 anywhere in its square:
        // corner to centre is about 0.71, plus 0.25 is under 1.
        var col = go.AddComponent<CircleCollider2D>();
        col.radius = 0.25f;
        return col;
    }

    /// <summary>
    /// Holds the mouse for `hold` seconds on the centre of the unit square at (x, y), then releases
    /// and steps one frame.
    /// </summary>
    static void Pop(float x, float y, float hold = 1.5f)
    {
        Engine.MouseTo(new Vector3(x + 0.5f, y + 0.5f));
        Engine.Press();
        Engine.Run(hold);
        Engine.Release();
        Engine.Frame();
    }

    [Fact]
    public void CatchingTwoPairsWinsAndAPopAroundOneOrTwoKindsCatchesNothing()
    {
        var game = Game<CatchButterflies>();
        // Flies in the same square form a group: red_0 and blue_0 at (-4, -4) mix two kinds, while
        // red_1 and red_2, and blue_1 and blue_2, are matched pairs.
        game.startingFlies = new[] { Fly("yellow_0", -8, 3), Fly("red_0", -4, -4), Fly("blue_0", -4, -4),
            Fly("red_1", 0, 0), Fly("red_2", 0, 0), Fly("blue_1", 5, 0), Fly("blue_2", 5, 0) };
        game.flyPrefabs = new[] { Fly("red_new", 7, -4).gameObject, Fly("blue_new", 7, -4).gameObject };
        foreach (GameObject prefab in game.flyPrefabs) Engine.Prefab(prefab);
        game.spawnPoints = new[] { Obj("spawn", 7.5f, -3.5f).transform };
        game.bubble = Obj("bubble");
        game.bubbleCollider2D = game.bubble.AddComponent<CircleCollider2D>();
        game.bubbleCollider2D.radius = 1;
        game.progressBar = Obj("progress").transform;
        game.progressBar.localScale = new Vector3(0, 1, 1);
        game.spoofEffectPrefab = Effect();
        game.GoodFX = Clip("good");
        game.fliesNeededToWin = 4;
        Engine.Frame();

        Pop(-8, 3);
        // Even a longer hold around two kinds catches nothing.
        Pop(-4, -4, 2.5f);
        Assert.Equal(0, game.progressBar.localScale.x);
        Assert.Empty(Playing());
        Assert.Equal(7, Object.FindObjectsOfType<ButterflyController>().Length);

        Pop(0, 0);
        // The bar is caught flies over fliesNeededToWin: 2 / 4 = 0.5, and 4 / 4 = 1 at the end.
        Assert.Equal(0.5f, game.progressBar.localScale.x);
        Assert.Equal(new[] { "good" }, Playing());
        // Catching the pair brings in two clones of the prefabs.
        Assert.Equal(2, Object.FindObjectsOfType<ButterflyController>().Count(f => f.name.EndsWith("(Clone)")));

        Pop(5, 0, 2.5f);
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD", Log);
        Assert.Equal(1, game.progressBar.localScale.x);
        // After the win the flies stop: a starting fly keeps its position through one more second.
        Vector3 still = game.startingFlies[0].transform.position;
        Engine.Run(1);
        Assert.Equal(still, game.startingFlies[0].transform.position);
    }
}

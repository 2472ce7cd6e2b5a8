/*
 * Plays LabirintMonkeyGame over two levels set 20 units apart. Each level has three clickable
 * markers and a two-point path. A wrong marker clicked twice costs one heart once. Clicking a
 * level's good marker hides that level's markers and walks the monkey to the path's second point.
 * The camera then moves on to the next level, and finishing the second level wins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LabirintMonkeyGameTest : GameTest
{
    [Fact]
    public void TheRightMarkersWalkTheMonkeyToTheEndAndAWrongOneCostsOneHeartOnce()
    {
        var game = Game<LabirintMonkeyGame>();
        game.Levels = new GameObject[2];
        for (int l = 0; l < 2; l++)
        {
            var lvl = Obj("level" + l, l * 20).AddComponent<LevelManagerClass>();
            lvl.Balize = Enumerable.Range(0, 3).Select(i => Obj("baliza" + i, l * 20 + i * 2, 3, lvl)).ToArray();
            foreach (GameObject b in lvl.Balize) b.AddComponent<PolygonCollider2D>();
            lvl.Points = new[] { Obj("p0", l * 20, -2, lvl).transform, Obj("p1", l * 20 + 5, 1, lvl).transform };
            // The good marker is index 2 on level 0 and index 1 on level 1.
            lvl.goodBalizaIndex = 2 - l;
            game.Levels[l] = lvl.gameObject;
        }
        game.lifeHUD = Hearts(3);
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.cam = Camera.main;
        game.Monkey = Obj("monkey", -3, -2).transform;
        game.MoveSpeed = 10;
        Engine.Frame();

        var first = game.Levels[0].GetComponent<LevelManagerClass>();
        Engine.Click(first.Balize[0]);
        Assert.Contains("bad", Playing());
        Engine.Click(first.Balize[0]);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
        Assert.Single(Log, "Bad Click");

        Engine.Click(first.Balize[2]);
        Assert.Contains("good", Playing());
        Assert.DoesNotContain(first.Balize, b => b.activeSelf);
        // canClick turns true again once the monkey's move is over.
        Assert.True(Engine.RunUntil(() => game.canClick, 5));
        Assert.Equal(new Vector3(5, 1, 0), game.Monkey.position);
        // The path from (0, -2) to (5, 1) rises 3 over 5, and atan(3/5) ≈ 30.96°, so z lies
        // between 30 and 31.
        Assert.InRange(game.Monkey.eulerAngles.z, 30, 31);
        Assert.Equal(20, game.cam.transform.position.x);

        Engine.Click(game.Levels[1].GetComponent<LevelManagerClass>().Balize[1]);
        Assert.True(RunToEnd(5));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD!", Log);
        // This is the second level's end point, (20 + 5, 1).
        Assert.Equal(new Vector3(25, 1, 0), game.Monkey.position);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
    }
}

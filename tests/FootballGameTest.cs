/*
 * Plays FootballGame with four five-player teams built by Team. A pass goes from the left player
 * whose ball holder is active to the right player whose icon has the same pair number. One test
 * makes a wrong pass and then ten correct passes, scoring each time, and ends with a win. The
 * other waits for two "Take life!" logs with no input, adds one wrong pass before or after them,
 * and checks that the game ends with status 0 and then ignores clicks.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class FootballGameTest : GameTest
{
    static FootballPlayer[] Team(float x)
    {
        return Enumerable.Range(0, 5).Select(i =>
        {
            var p = Obj("player", x, i * 2 - 4).AddComponent<FootballPlayer>();
            p.avatars = Sequence("avatars", x, 0, p, Names("a", 15));
            p.objectHolder = Button("holder", x, i * 2 - 4, p);
            p.objectHolder.AddComponent<SpriteRenderer>();
            // Icon variants are named pair_index: 0_0, 0_1, 1_2, 1_3 … 4_9. Each pair number is
            // therefore shared by two variants.
            p.icon = Sequence("icon", x, 0, p, Enumerable.Range(0, 10).Select(n => n / 2 + "_" + n));
            return p;
        }).ToArray();
    }

    /// <summary>
    /// Returns the text before the underscore, so "3_7" gives "3".
    /// </summary>
    static string Pair(FootballPlayer p) { return p.icon.CurrentChild.name.Split('_')[0]; }

    FootballGame Pitch()
    {
        var game = Game<FootballGame>();
        game.playerLeft = Team(-4);
        game.playerRight = Team(4);
        game.enemyLeft = Team(-2);
        game.enemyRight = Team(2);
        game.lifeHUD = Hearts(3);
        game.relistenBtns = new GameObject[0];
        game.sounds = Clips("say", 10);
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.ClickFX = Clip("click");
        game.bar = Obj("bar").AddComponent<ScalingBar>();
        game.ballPrefab = Obj("ball");
        Engine.Prefab(game.ballPrefab);
        // Both spawns share one transform, and both ball targets share another.
        game.ballSpawnPlayer = game.ballSpawnEnemy = Obj("spawn", 0, -6).transform;
        game.ballTargetAtEnemy = game.ballTargetAtPlayer = Obj("goal", 0, 7).transform;
        game.playerScore = Sequence("score", 0, 8, null, Names("s", 6));
        game.enemyScore = Sequence("enemy", 2, 8, null, Names("e", 6));
        game.overlay = Obj("overlay").AddComponent<SpriteRenderer>();
        return game;
    }

    static void WrongPass(FootballGame game)
    {
        // The left player whose holder is active is taken as the one with the ball.
        FootballPlayer left = game.playerLeft.First(p => p.objectHolder.activeSelf);
        Engine.Click(left.objectHolder);
        // Any right player with a different pair number makes the pass wrong.
        Engine.Click(game.playerRight.First(r => Pair(r) != Pair(left)).objectHolder);
    }

    [Fact]
    public void TenGoalsWinAndAWrongPassCostsOneHeart()
    {
        var game = Pitch();
        Engine.Frame();

        FootballPlayer first = game.playerLeft[0];
        var look = first.objectHolder.GetComponent<SpriteRenderer>();
        Engine.Click(first.objectHolder);
        Assert.NotEqual(Color.white, look.color);
        // A second click on the same holder deselects it, and its tint returns to white.
        Engine.Click(first.objectHolder);
        Assert.Equal(Color.white, look.color);
        WrongPass(game);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));

        for (int goal = 0; goal < 10; goal++)
        {
            uint score = game.playerScore.CurrentChildIndex;
            FootballPlayer left = game.playerLeft.First(p => p.objectHolder.activeSelf);
            Engine.Click(left.objectHolder);
            Engine.Click(game.playerRight.First(r => Pair(r) == Pair(left)).objectHolder);
            // The two RunUntil results are not asserted; if play stalls, the Result check after
            // the loop catches it.
            Engine.RunUntil(() => game.playerScore.CurrentChildIndex != score, 5);
            Engine.RunUntil(() => game.playerLeft.Any(p => p.objectHolder.activeSelf), 2);
        }
        Assert.Equal(1, Result);
        Assert.Contains("end game good", Log);
        Assert.Equal(10, Log.Count(l => l == "good click!"));
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LosingTheLastHeartToAGoalOrAWrongPassStopsThePlay(bool lastToAGoal)
    {
        var game = Pitch();
        Engine.Frame();
        // With three hearts, one wrong pass plus two "Take life!" losses empties the HUD. The
        // order chosen here decides which loss is the last one.
        if (lastToAGoal) WrongPass(game);
        Assert.True(Engine.RunUntil(() => Log.Count(l => l == "Take life!") == 2, 50));
        if (!lastToAGoal) WrongPass(game);
        // Result 0 is the losing end status.
        Assert.Equal(0, Result);

        // Another 25 seconds with no third "Take life!", and a click that plays no sound, show
        // that play has stopped.
        Engine.Run(25);
        Engine.Click(game.playerLeft[0].objectHolder);
        Assert.DoesNotContain("click", Playing());
        Assert.Equal(2, Log.Count(l => l == "Take life!"));
    }
}

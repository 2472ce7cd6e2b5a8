/*
 * Tests a bathroom level of seven clickable items, four named "good_" and three others. The level
 * starts hidden, and the first frame must show it. A good item clicked twice costs one heart and
 * one "Bad click!" line. Clicking the three others wins, and a clicked item is hidden.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BooringBathroomTest : GameTest
{
    [Fact]
    public void TidyingTheBathroomWinsAndAGoodThingCostsOneHeartOnce()
    {
        GameObject level = Obj("bathroom");
        level.SetActive(false);
        foreach (string name in new[] { "good_sink", "good_tub", "good_mirror", "good_towel", "car", "shoe", "ball" })
            Button(name, level.transform.childCount * 2 - 6, 0, level.transform);
        var game = Game<BooringBathroom>();
        game.levels = new[] { level };
        game.lifeHud = Hearts(3);
        game.goodClickEffect = Effect();
        game.GoodFX = Clip("good");
        game.BadFx = Clip("bad");
        Engine.Frame();
        Assert.True(level.activeSelf);

        GameObject sink = level.transform.GetChild(0).gameObject;
        Engine.Click(sink);
        // The second click on the same sink must cost no further heart.
        Engine.Click(sink);
        Assert.Equal(2, HeartsLeft(game.lifeHud));
        Assert.Single(Log, "Bad click!");

        // Children 4, 5 and 6 are car, shoe and ball.
        foreach (int i in new[] { 4, 5, 6 }) Engine.Click(level.transform.GetChild(i).gameObject);
        Assert.True(RunToEnd(2));
        Assert.Equal(1, Result);
        Assert.Contains("end game good!", Log);
        Assert.False(level.transform.GetChild(4).gameObject.activeSelf);
    }
}

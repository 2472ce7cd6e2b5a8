/*
 * Plays MedicalClicker on seven sequences that each hold 14 "good" and 12 "other" variants. Four
 * distinct good things are shown; clicking one logs a good click and destroys it, and finding all
 * four wins. An other thing clicked twice logs one bad click and stays shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MedicalClickerTest : GameTest
{
    [Fact]
    public void FindingTheFirstAidThingsWinsAndAnOtherThingCountsOnce()
    {
        var game = Game<MedicalClicker>();
        // Variants are named good0–good13 and then other14–other25, and each one is a clickable
        // unit box.
        game.allObjects = Enumerable.Range(0, 7).Select(i => Sequence("item" + i, i * 2 - 6, 0, null,
            Names("good", 14).Concat(Enumerable.Range(14, 12).Select(n => "other" + n)), Button)).ToArray();
        game.goodEffectPrefab = Effect();
        Engine.Frame();
        GameObject[] shown = game.allObjects.Select(s => s.CurrentChild).ToArray();
        GameObject[] good = shown.Where(g => g.name.StartsWith("good")).ToArray();
        Assert.Equal(4, good.Select(g => g.name).Distinct().Count());

        GameObject other = shown.First(g => !g.name.StartsWith("good"));
        Engine.Click(other);
        Engine.Click(other);
        Assert.Single(Log, "bad click!");

        foreach (GameObject g in good) Engine.Click(g);
        Assert.Equal(4, Log.Count(l => l == "good click!"));
        Assert.True(RunToEnd(2));
        Assert.Equal(1, Result);
        Assert.Contains("end game good!", Log);
        // Unity's overloaded equality makes destroyed objects compare equal to null.
        Assert.All(good, g => Assert.True(g == null));
        Assert.True(other.activeInHierarchy);
    }
}

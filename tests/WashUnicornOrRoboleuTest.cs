/*
 * Plays WashUnicornOrRoboleu for whichever of two characters is shown. Each character child gets a
 * mouth, mouth end points, a dirt spot, paste and bubbles. The items are used in order: paste on
 * the mouth, brush strokes to clear the dirt, then water strokes. Using the brush before the paste
 * does nothing. The test ends in a win with the water particles off.
 */
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class WashUnicornOrRoboleuTest : GameTest
{
    /// <summary>
    /// The row is created empty, then given its elements directly.
    /// </summary>
    static MultiDimensionalGameObjectArray Row(params GameObject[] items) { return new MultiDimensionalGameObjectArray(0) { elements = items }; }

    /// <summary>
    /// The mouse moves between x -3 and 3 at y 2.5 with one frame per move. For example, times 3
    /// gives six moves: -3, 3, -3, 3, -3, 3.
    /// </summary>
    static void Strokes(int times)
    {
        for (int i = 0; i < times * 2; i++)
        {
            Engine.MouseTo(new Vector3(i % 2 * 6 - 3, 2.5f, 0));
            Engine.Frame();
        }
    }

    [Fact]
    public void WashingWinsAndClicksOutOfTurnAreIgnored()
    {
        var game = Game<WashUnicornOrRoboleu>();
        Camera.main.gameObject.AddComponent<EDUCam>();
        game.character = Sequence("character", 0, 0, null, new[] { "unicorn", "roboleu" });
        game.mouths = new GameObject[2];
        game.toothpastes = new SpriteRenderer[2];
        game.toothpasteBubbles = new ParticleSystem[2];
        game.mouthEndPoints = new MultiDimensionalGameObjectArray[2];
        game.dirtSpots = new MultiDimensionalGameObjectArray[2];
        for (int c = 0; c < 2; c++)
        {
            Component ch = game.character.transform.GetChild(c);
            game.mouths[c] = Button("mouth", 0, 2, ch);
            // The end points sit at x -2 and 2 in the mouth's row, the same span the strokes
            // cross.
            game.mouthEndPoints[c] = Row(Obj("left", -2, 2, ch), Obj("right", 2, 2, ch));
            game.dirtSpots[c] = Row(Obj("dirt", 0, 2, ch));
            game.toothpastes[c] = Obj("paste", 0, 2, ch).AddComponent<SpriteRenderer>();
            game.toothpasteBubbles[c] = Obj("bubbles", 0, 2, ch).AddComponent<ParticleSystem>();
            game.toothpasteBubbles[c].gameObject.SetActive(false);
        }
        // Paste, brush and water sit at x -4, 0 and 4, all at y -4.
        GameObject[] items = game.washItems = new[] { "paste", "brush", "water" }.Select((n, i) => Obj(n, 4 * i - 4, -4)).ToArray();
        game.washItemRenderers = items.Select(w => { w.AddComponent<PolygonCollider2D>(); return w.AddComponent<SpriteRenderer>(); }).ToArray();
        game.waterParticles = Obj("drops");
        game.waterParticles.SetActive(false);
        game.goodEffectPrefab = Effect();
        (game.brushFx, game.goodFX, game.clickFX) = (Clip("brush"), Clip("good"), Clip("click"));
        Engine.Frame();
        // Only the shown character's parts are used below.
        int who = (int)game.character.CurrentChildIndex;

        // The brush is used before the paste, so no sound plays and the brush stays at y -4.
        Engine.Click(items[1]);
        Engine.Click(game.mouths[who]);
        Assert.Empty(Playing());
        Assert.Equal(-4, items[1].transform.position.y);

        Engine.Click(items[0]);
        Engine.Click(game.mouths[who]);
        Engine.Run(2);
        Assert.True(game.toothpastes[who].gameObject.activeSelf);
        // Three brush strokes must remove the only dirt spot.
        Engine.Click(items[1]);
        Strokes(3);
        Assert.False(game.dirtSpots[who][0].activeSelf);
        Engine.Run(1);
        Engine.Click(items[2]);
        // One water stroke turns the drops on, and three more finish the washing.
        Strokes(1);
        Assert.True(game.waterParticles.activeSelf);
        Strokes(3);
        Assert.True(RunToEnd(3));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD", Log);
        Assert.False(game.waterParticles.activeSelf);
    }
}

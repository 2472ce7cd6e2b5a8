/*
 * Plays PuzzleBuilderGame through PuzzleLevelManager. Eight board slots show the variants f0–f7 in
 * order, and the figures sequence offers eight figure variants. Each turn, the slot whose index
 * equals the current figure's variant index is clicked, after the figure has been rotated until
 * its z angle is 0. Clicking that slot twice before rotating costs one heart, and eight placements
 * win.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PuzzleBuilderGameTest : GameTest
{
    [Fact]
    public void BuildingThePictureWinsAndATurnedFigureCostsOneHeart()
    {
        var manager = Obj("manager").AddComponent<PuzzleLevelManager>();
        manager.Buttons = new[] { Piece("easy", -2, 3, manager), Piece("hard", 2, 3, manager) };
        manager.LevelSequence = Sequence("levels", 0, 0, null, new[] { "board" });
        Transform board = manager.LevelSequence.CurrentChild.transform;
        ObjectSequence[] slots = Enumerable.Range(0, 8).Select(i => Sequence("slot" + i, i * 2 - 7, -3, board, Names("f", 8), Piece)).ToArray();
        // Slot i shows variant i, so a figure's variant index picks its slot directly.
        for (int i = 0; i < 8; i++) slots[i].setCurrentChildIndex(i);
        // There are three levels: figures holds "level0", which holds fig0–fig7, each holding a
        // single "pic" sprite.
        ObjectSequence figures = Sequence("figures", 0, 1, null, new[] { "level0" }, (n, x, y, p) =>
            Sequence(n, x, y, p, Names("fig", 8), (m, a, b, q) => Sequence(m, a, b, q, new[] { "pic" }, Sprite).gameObject).gameObject);
        var game = Game<PuzzleBuilderGame>();
        // The game starts inactive; the test calls manager.DoActive and clicks the first
        // difficulty button before playing.
        game.gameObject.SetActive(false);
        manager.puzzle = game;
        manager.ScalingScreen = Obj("screen");
        game.Manager = manager;
        game.FiguresSequence = figures;
        game.RotateButton = Button("rotate", 5, 1);
        game.lifeHud = Hearts(3);
        game.BadFx = Clip("bad");
        game.GoodFX = Clip("good");
        game.clickFX = Clip("click");
        Engine.Frame();
        manager.DoActive();
        Engine.Click(manager.Buttons[0]);

        // This level sequence's current child index names the slot that the current figure belongs
        // in.
        Transform figure = figures.CurrentChild.transform;
        for (int turn = 0; turn < 8; turn++)
        {
            Assert.True(Engine.RunUntil(() => game.canClick, 5));
            GameObject slot = slots[figure.GetComponent<ObjectSequence>().CurrentChildIndex].CurrentChild;
            // At the first turn the figure is expected to be turned, so both clicks on the
            // matching slot fail and cost one heart in all.
            if (turn == 0)
            {
                Engine.Click(slot);
                Engine.Click(slot);
                Assert.Equal(2, HeartsLeft(game.lifeHud));
            }
            // The loop clicks rotate at most three times and stops as soon as z reads 0.
            for (int r = 0; r < 3 && figure.eulerAngles.z != 0; r++)
            {
                Engine.Click(game.RotateButton);
                Engine.RunUntil(() => game.canClick, 1);
            }
            Engine.Click(slot);
        }
        Assert.True(RunToEnd(5));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD!", Log);
        // One "Good!" is logged for each of the eight placed figures.
        Assert.Equal(8, Log.Count(l => l == "Good!"));
        Assert.Equal(2, HeartsLeft(game.lifeHud));
    }
}

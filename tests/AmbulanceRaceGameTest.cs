/*
 * Runs one ambulance race. The road and its two trigger children scroll left under a DOTween move
 * that calls DoEndGame when it finishes. The test checks that the first trigger costs a heart,
 * plays "bad", leaves the road and spawns the splash effect. It then holds the up arrow past the
 * top bound and checks that the race still ends good.
 */
using DG.Tweening;
using EduUtils.Characters;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class AmbulanceRaceGameTest : GameTest
{
    [Fact]
    public void DrivingToTheHospitalWinsAndHoldingUpPastTheTopHarmsNothing()
    {
        var game = Game<AmbulanceRaceGame>();
        GameObject road = Obj("road");
        // Run(1.6f) below is timed to this layout: the road covers 20 units in 4 s, 5 a second, so
        // the child at x 3 reaches the ambulance at x -5 after 8 / 5 = 1.6 s.
        foreach (var (name, x) in new[] { ("wather", 3f), ("rock", 8f) })
            Button(name, x, 0, road.transform).GetComponent<BoxCollider2D>().isTrigger = true;
        game.Ambulance = Button("ambulance", -5);
        game.Ambulance.AddComponent<Rigidbody2D>().isKinematic = true;
        game.Mover = game.Ambulance.AddComponent<ArrowKeyMover>();
        game.Mover.minY = -2;
        game.Mover.maxY = 2;
        game.Arrows = new[] { Button("up_arrow", -8, -3), Button("down_arrow", -8, -4.5f) };
        game.Barr = Obj("bar").AddComponent<ScalingBar>();
        game.lifeHud = Hearts(3);
        game.WatherFX = Effect();
        game.WatherFX.name = "splash";
        game.PoofExplosion = Effect();
        game.delay = 0.1f;
        game.Hospital = Obj("hospital", 10).transform;
        game.BadFx = Clip("bad");
        game.GoodFX = Clip("good", 1);
        // This tween is what ends the game: DoEndGame runs once the road has moved for 4 s.
        road.transform.DOMoveX(-20, 4).SetEase(Ease.Linear).SetId("trace").OnComplete(game.DoEndGame);

        Engine.Run(1.6f);
        Assert.Equal(2, HeartsLeft(game.lifeHud));
        Assert.Equal(new[] { "bad" }, Playing());
        // The hit trigger is removed from the road, so only the rock remains.
        Assert.Equal(1, road.transform.childCount);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "splash(Clone)");

        Engine.MouseTo(game.Arrows[0].transform.position);
        Engine.Press();
        Engine.Run(1.5f);
        Engine.Release();
        // The ambulance rests on the Mover's maxY of 2, however long up stays held.
        Assert.Equal(2, game.Ambulance.transform.position.y);
        Assert.True(RunToEnd(5));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD!", Log);
        // Still two hearts, so passing the rock at y 2 cost nothing.
        Assert.Equal(2, HeartsLeft(game.lifeHud));
        Assert.Equal(100, game.Barr.precentage);
        Assert.Equal(new Vector3(8.5f, -1.7f, 0), game.Ambulance.transform.position);
    }
}

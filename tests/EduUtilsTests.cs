/*
 * Unit checks of the shared EduUtils pieces, each on the fresh scene that GameTest builds. They
 * cover LifeHUD's heart count, ObjectSequence keeping one variant active, the order of
 * SequenceMouseEvent's events, MainGameScript.die ending the game once, and ParticleSystemCleaner
 * reporting its effect as done once.
 */
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class EduUtilsTests : GameTest
{
    [Fact]
    public void LifeHUDHidesOneHeartAtATimeAndCountsTheRest()
    {
        var hud = Hearts(3);
        // decreaseLifes returns the hearts left and does not go below zero: three hearts give 2,
        // 1, 0 and then 0 again.
        Assert.Equal(new[] { 2, 1, 0, 0 }, new[] { hud.decreaseLifes(), hud.decreaseLifes(), hud.decreaseLifes(), hud.decreaseLifes() });
        Assert.False(hud.transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void ObjectSequenceShowsOneVariantAtATime()
    {
        ObjectSequence seq = Sequence("seq", 0, 0, null, new[] { "a", "b", "c" });
        Engine.Frame();
        Assert.Equal("a", seq.CurrentChild.name);
        Assert.False(seq.children[1].activeSelf);

        // setCurrentChildIndex(1) followed by the property increment moves to index 2, so only "c"
        // stays active.
        seq.setCurrentChildIndex(1);
        seq.CurrentChildIndex++;
        Assert.Equal("c", seq.CurrentChild.name);
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(seq.children, c => c.activeSelf));
    }

    [Fact]
    public void MouseMessagesRaiseDownUpAndClickOnlyWhenReleasedOverTheObject()
    {
        ObjectSequence seq = Sequence("seq", 0, 0, null, new[] { "a" });
        seq.gameObject.AddComponent<BoxCollider2D>();
        var events = new List<MouseEventType>();
        seq.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += (target, type) =>
        {
            Assert.Same(seq, target);
            events.Add(type);
        };
        Engine.Click(seq.gameObject);
        // A press and release over the object raise down, up and Click, in that order.
        Assert.Equal(new[] { MouseEventType.OnMouseDownObject, MouseEventType.MOUSE0_UP, MouseEventType.Click }, events);

        events.Clear();
        Engine.Press();
        Engine.Frame();
        // x 3 lies outside the unit box at the origin, so the release happens off the object and
        // no Click is raised.
        Engine.MouseTo(new Vector3(3, 0, 0));
        Engine.Release();
        Engine.Frame();
        Assert.Equal(new[] { MouseEventType.MouseDown, MouseEventType.up }, events);
    }

    [Fact]
    public void DieEndsTheGameOnceWithTheFirstStatus()
    {
        var game = Game<MainGameScript>();
        game.die(1);
        // The second call is ignored: the result stays 1 and "Game ended" is logged once.
        game.die(0);
        Assert.True(game.gameIsDead);
        Assert.Equal(1, Result);
        Assert.Single(Log, "Game ended: 1");
    }

    [Fact]
    public void ParticleSystemCleanerReportsOnceWhenItsEffectIsDoneAndGoes()
    {
        Engine.Frame();
        var effect = Object.Instantiate(Effect(0.5f));
        int done = 0;
        effect.ParticleSystemDone += target => done++;
        // The effect lasts 0.5 s. At 0.4 s nothing is reported; by 0.7 s the event has fired once
        // and the object has been destroyed.
        Engine.Run(0.4f);
        Assert.Equal(0, done);
        Engine.Run(0.3f);
        Assert.Equal(1, done);
        Assert.True(effect == null);
    }
}

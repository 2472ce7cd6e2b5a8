/*
 * Plays SoundGame with a word image sequence and two magnifiers. Each magnifier shows a letter
 * sequence and has a button. Clicking the shown letter plays its clip, and relisten adds nothing
 * over it. Then three questions are answered with the button whose letter starts the image's word,
 * which wins with all hearts and three good clicks logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundGameTest : GameTest
{
    [Fact]
    public void FindingTheFirstLettersWinsAndHearingALetterCostsNothing()
    {
        // Each image name starts with one of the letters a, b or c.
        string[] images = { "albina", "banana", "casa" }, abc = { "a", "b", "c" };
        var game = Game<SoundGame>();
        game.wing = Obj("wing");
        game.wingImages = Sequence("images", 0, 0, game.wing.transform, images);
        game.magnifiers = new GameObject[2];
        game.letters = new EduUtils.Visual.ObjectSequence[2];
        game.buttons = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            game.magnifiers[i] = Obj("magnifier" + i);
            game.letters[i] = Sequence("letters" + i, 0, 0, game.magnifiers[i].transform, abc);
            game.letters[i].gameObject.AddComponent<BoxCollider2D>();
            game.buttons[i] = Button("button" + i, 2, 0, game.magnifiers[i].transform);
        }
        game.words = images.Select(n => Clip(n, 0.5f)).ToArray();
        game.letterClips = abc.Select(n => Clip(n, 0.5f)).ToArray();
        game.relistenBtn = Button("relisten", 5, -4);
        game.lifeHUD = Hearts(3);
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.toAsk = 3;
        Engine.Run(1);

        string letter = game.letters[0].CurrentChild.name;
        Engine.Click(game.letters[0].gameObject);
        Engine.Click(game.relistenBtn);
        // Only the letter's clip plays, so the relisten click did not start the word over it.
        Assert.Equal(new[] { letter }, Playing());

        for (int q = 0; q < 3; q++)
        {
            // Button 0 is right when magnifier 0's letter starts the image name. Otherwise button
            // 1 is taken as right.
            int good = game.wingImages.CurrentChild.name.StartsWith(game.letters[0].CurrentChild.name) ? 0 : 1;
            Engine.Click(game.buttons[good]);
            // The 3.5 s wait outlasts the 0.5 s clips before the next question.
            Engine.Run(3.5f);
        }
        Assert.True(RunToEnd(3));
        Assert.Equal(1, Result);
        Assert.Contains("end game good!", Log);
        // No wrong answer was given, so all three hearts remain.
        Assert.Equal(3, HeartsLeft(game.lifeHUD));
        Assert.Equal(3, Log.Count(l => l == "good click"));
    }
}

/*
 * Plays FruitFace on faces built from eye and mouth sequences. The player clicks an item and then
 * a face part; when the names match, the part is revealed by raising its sprite alpha from 0 to 1.
 * Part and Seen build the faces. The test checks that a wrong part costs one heart and that an
 * item goes back to its place through its back button. It then fills every part for a win, with
 * both eyes showing the same variant.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class FruitFaceTest : GameTest
{
    static GameObject Seen(string name, float x, float y, Component parent)
    {
        GameObject go = Button(name, x, y, parent);
        // Alpha 0 starts parts and items invisible, and the test reads an alpha of 1 as revealed.
        go.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        return go;
    }

    // The left eye picks for the right one too.
    static ObjectSequence Part(string name, float x, float y, GameObject face, ObjectSequence pair = null)
    {
        // The variant prefix is the name's first three letters: "eyeL" gives eye0 and eye1, and
        // "mouth" gives mou0 and mou1.
        var part = Sequence(name, x, y, face.transform, Names(name.Substring(0, 3), 2), Seen);
        if (name == "eyeR") return part;
        var pick = part.gameObject.AddComponent<FaceItemController>();
        pick.possibleSpriteIndexes = new[] { 0, 1 };
        pick.pairSequence = pair;
        return part;
    }

    [Fact]
    public void EveryPartGivenItsFruitWinsAndAWrongPartCostsOneHeart()
    {
        var game = Game<FruitFace>();
        game.faces = Sequence("faces", 0, 3, null, Names("face", 2), (f, x, y, p) =>
        {
            GameObject face = Obj(f, x, y, p);
            // The right eye is created first, as an argument, so that it can be passed to the left
            // eye's controller as pairSequence.
            Part("eyeL", -1, 4, face, Part("eyeR", 1, 4, face));
            Part("mouth", 0, 2, face);
            return face;
        });
        game.items = new[] { "eye0", "eye1", "mou0", "mou1", "pear", "plum", "kiwi", "fig", "melon" }.Select((n, i) => Seen(n, i * 2 - 8, -3, null)).ToArray();
        game.items[8].SetActive(false);
        // Each item gets a back button at the same x and y -5, and every back button starts
        // hidden.
        game.itemsClickBack = game.items.Select(i => Button("back", i.transform.position.x, -5)).ToArray();
        foreach (GameObject back in game.itemsClickBack) back.SetActive(false);
        game.knife = Seen("knife", 8, 0, null);
        game.reloadButton = Button("reload", 8, 5);
        game.relistenBtn = Button("relisten", -8, 5);
        game.sounds = Clips("face", 2);
        game.lifeHud = Hearts(3);
        game.goodEffectPrefab = Effect();
        game.badFx = Clip("bad");
        game.goodFX = Clip("good");
        game.clickFX = Clip("click");
        Engine.Run(0.2f);

        // Children come in hierarchy order: the right eye, the left eye, then the mouth. parts[0]
        // and parts[1] are therefore the two eyes compared at the end.
        var parts = game.faces.CurrentChild.GetComponentsInChildren<ObjectSequence>().Select(s => s.CurrentChild).ToArray();
        GameObject plum = game.items[5];
        Engine.Click(plum);
        // No part is named plum, so dropping it on a part is a bad click.
        Engine.Click(parts[0]);
        Assert.Single(Log, "BAD CLICK");
        Engine.Run(0.3f);
        Engine.Click(plum);
        // Clicking plum again and then its back button returns it to its starting place.
        Engine.Click(game.itemsClickBack[5]);
        Engine.Run(0.3f);
        Assert.Equal(new Vector3(2, -3, 0), plum.transform.position);

        foreach (GameObject part in parts)
        {
            // The item picked has the same name as the part's shown variant, for example eye1 for
            // a part showing eye1.
            Engine.Click(game.items.First(i => i.name == part.name));
            Engine.Click(part);
            Engine.Run(0.2f);
            Assert.Equal(1, part.GetComponent<SpriteRenderer>().color.a);
        }
        Assert.True(RunToEnd(2));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD", Log);
        Assert.Equal(2, HeartsLeft(game.lifeHud));
        Assert.Equal(parts[0].name, parts[1].name);
    }
}

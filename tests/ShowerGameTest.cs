/*
 * Plays ShowerGame with three characters. Each has a two-look sequence, shampoo and shower-head
 * prefabs, and an effect. Clicking a character that canScratch costs one heart, and only once
 * across two clicks. Twice the test waits for a scratching character that is not showering, clicks
 * it, and waits for a ParticleSystemCleaner at its position and then for the shower to finish.
 * With toShower 2, this wins with two hearts left.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ShowerGameTest : GameTest
{
    [Fact]
    public void ShoweringWhoeverScratchesWinsAndAWrongCharacterCostsOneHeartOnce()
    {
        GameObject shampoo = Obj("shampoo");
        // The drop under the shampoo gets a body and a 0.2 radius collider. The head gets a water
        // particle system. Both are then registered as prefabs.
        GameObject drop = Obj("drop", 0, -0.5f, shampoo.transform);
        drop.AddComponent<Rigidbody2D>();
        drop.AddComponent<CircleCollider2D>().radius = 0.2f;
        Engine.Prefab(shampoo);
        GameObject head = Obj("showerHead");
        Obj("water", 0, 0, head.transform).AddComponent<ParticleSystem>();
        Engine.Prefab(head);
        GameObject effect = Effect(3).gameObject;
        var game = Game<ShowerGame>();
        game.characters = new ShowerCharacter[3];
        for (int i = 0; i < 3; i++)
        {
            ShowerCharacter ch = Button("kid" + i, i * 4 - 4, 0).AddComponent<ShowerCharacter>();
            ch.character = Sequence("look", i * 4 - 4, 0, ch, Names("look", 2));
            foreach (GameObject look in ch.character.children) look.AddComponent<Animator>();
            ch.shampooPrefab = shampoo;
            ch.showerHeadPrefab = head;
            ch.effectPrefab = effect;
            game.characters[i] = ch;
        }
        game.lifeHud = Hearts(3);
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.toShower = 2;
        Engine.Frame();

        // The first character able to scratch is clicked twice, but the hearts and the single bad
        // clip show that only one click was punished.
        ShowerCharacter calm = game.characters.First(c => c.canScratch);
        Engine.Click(calm.gameObject);
        Engine.Click(calm.gameObject);
        Assert.Equal(2, HeartsLeft(game.lifeHud));
        Assert.Equal(new[] { "bad" }, Playing());

        for (int i = 0; i < 2; i++)
        {
            // A character is scratching when it can no longer scratch and is not showering. Each
            // may take up to 3 s to appear.
            Assert.True(Engine.RunUntil(() => game.characters.Any(c => !c.canScratch && !c.isShowering), 3));
            ShowerCharacter scratching = game.characters.First(c => !c.canScratch && !c.isShowering);
            Engine.Click(scratching.gameObject);
            Assert.True(scratching.isShowering);
            Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<ParticleSystemCleaner>()
                .Any(e => e.transform.position == scratching.transform.position), 3));
            // Showering must end within 9 s before the next round is looked for.
            Assert.True(Engine.RunUntil(() => !scratching.isShowering, 9));
        }
        Assert.Equal(1, Result);
        Assert.Contains("end game good!", Log);
        // Both clicks hit the calm character, yet only one bad click is logged.
        Assert.Single(Log, "bad click!");
        Assert.Equal(2, Log.Count(l => l == "good click!"));
        Assert.Equal(2, HeartsLeft(game.lifeHud));
    }
}

using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class SmartFruitGameTest : GameTest
{
    static GameObject Fruit(string name, float x, float y, Component parent)
    {
        GameObject fruit = Obj(name, x, y, parent);
        fruit.AddComponent<PolygonCollider2D>();
        Sequence("sign", x, y, Obj("holder", x, y, fruit.transform).transform, new[] { "letters", "signs" },
            (n, a, b, p) => Sequence(n, a, b, p, Names(n, n == "letters" ? 13 : 21)).gameObject);
        return fruit;
    }

    static bool HasLetter(GameObject fruit)
    {
        return fruit.transform.GetChild(0).GetChild(0).GetComponent<ObjectSequence>().CurrentChildIndex == 0;
    }

    [Fact]
    public void FindingTheLettersTwiceWinsAndASignCostsOneHeartOnce()
    {
        var game = Game<SmartFruitGame>();
        game.Fruits = Enumerable.Range(0, 6).Select(i => Sequence("tree" + i, i * 2 - 5, 0, null, Names("fruit", 8), Fruit)).ToArray();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.lifeHUD = Hearts(3);
        game.ToAsk = 2;
        Engine.Frame();
        Engine.Run(2);

        GameObject[] shown = game.Fruits.Select(f => f.CurrentChild).ToArray();
        GameObject sign = shown.First(f => !HasLetter(f));
        Engine.Click(sign);
        Engine.Click(sign);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
        Assert.Single(Log, "Bad!");

        for (int round = 0; round < 2; round++)
        {
            shown = game.Fruits.Select(f => f.CurrentChild).ToArray();
            Assert.All(game.Fruits, f => Assert.InRange(f.transform.localPosition.y, 4, 10));
            GameObject[] letters = shown.Where(HasLetter).ToArray();
            Assert.InRange(letters.Length, 2, 3);
            foreach (GameObject f in letters) Engine.Click(f);
            Assert.Contains("good", Playing());
            Engine.Run(4);
        }
        Assert.True(RunToEnd(1));
        Assert.Equal(1, Result);
        Assert.Equal(2, Log.Count(l => l == "END LEVEL!"));
        Assert.Contains("END GAME GOOD!", Log);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
    }
}

/*
 * Tests a wardrobe of four hangers that show a kind, a colour, a pattern and a bow. Each question
 * is logged with an "asked: " line. Asked finds the one cloth that shows every name in the last
 * question, and AnswerEach clicks it for all three questions. The first test adds a wrong cloth
 * clicked twice, which costs one heart. The second uses a fixed seed and a scarf kind to reach a
 * draw in which the scarf is asked last.
 */
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class ClickOnClothesTest : GameTest
{
    [Fact]
    public void ClickingTheAskedClothThriceWinsAndAWrongClothCostsOneHeartOnce()
    {
        var game = Hangers();
        Engine.Frame();

        // The first question's sound is numbered by the asked cloth's shown kind: a cloth showing
        // its child 3 plays s3.
        Assert.Contains("s" + Asked(game).CurrentChildIndex, Playing());
        GameObject wrong = game.cloths.First(c => c != Asked(game)).gameObject;
        Engine.Click(wrong);
        // A second click on the same wrong cloth costs no further heart.
        Engine.Click(wrong);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
        Assert.Single(Log, "BAD CLICK");

        AnswerEach(game);
        // The first question and one after each of the first two answers make three; the third
        // answer ends the game.
        Assert.Equal(3, Log.Count(l => l.Contains("asked: ")));
        Assert.True(RunToEnd(1));
        Assert.Equal(1, Result);
        Assert.Contains("END GAME GOOD", Log);
        Assert.Equal(2, HeartsLeft(game.lifeHUD));
    }

    [Fact]
    public void AScarfAskedLastIsLaidOutWhenAnEarlierHangerTookTheAskedColour()
    {
        // On this draw a hanger laid out before the two of the asked colour took that colour with a scarf pattern.
        Random.InitState(2);
        var game = Hangers(true);
        PlayWithin(30, () =>
        {
            Engine.Frame();
            AnswerEach(game);
            return RunToEnd(1);
        }, "the third question was never laid out");
        // The first question names only a kind, k3, which is the scarf kind under `scarf`.
        Assert.Equal("Cloth asked: k3", Log.First(l => l.Contains("asked: ")));
        Assert.Contains(Log, l => l.Contains("form: ") && l.EndsWith("_scarf"));
        Assert.Equal(1, Result);
    }

    // Four hangers, each with four kinds in five colours and three patterns, kinds 0 and 1 with two bows;
    // with `scarf`, kind 3 is the scarf with its two patterns.
    ClickOnClothes Hangers(bool scarf = false)
    {
        var game = Game<ClickOnClothes>();
        // seqs[0], [1] and [2] hold colours, patterns and bows; each gets one array of four per
        // hanger, filled by kind index.
        var seqs = new MultiDimensionalSpriteArray[3][];
        game.cloths = new ObjectSequence[4];
        for (int s = 0; s < 3; s++) seqs[s] = new MultiDimensionalSpriteArray[4];
        for (int i = 0; i < 4; i++)
        {
            // ToArray runs the Select at once, so the three arrays for hanger i exist before the
            // factory below fills them.
            var row = seqs.Select(s => s[i] = new MultiDimensionalSpriteArray(4)).ToArray();
            game.cloths[i] = Sequence("cloth" + i, i * 3, 0, null, Names("k", 4), (k, x, y, p) =>
            {
                GameObject kind = Obj(k, x, y, p);
                // This kind is already a child of its hanger, so childCount - 1 is its index, 0 to
                // 3.
                int j = p.transform.childCount - 1;
                row[0].elements[j] = Sequence("colors", x, y, kind.transform, Names("c", 5));
                // Only the colour sequence gets a collider; patterns and bows start hidden.
                row[0].elements[j].gameObject.AddComponent<BoxCollider2D>();
                row[1].elements[j] = Sequence("forms", x, y, kind.transform,
                    scarf && j == 3 ? new[] { "buline_albe_scarf", "dungi_scarf" } : Names("p", 3));
                row[1].elements[j].gameObject.SetActive(false);
                // Kinds 2 and 3 get no bows, leaving elements 2 and 3 of the bow arrays null.
                if (j > 1) return kind;
                row[2].elements[j] = Sequence("bows", x, y, kind.transform, Names("b", 2));
                row[2].elements[j].gameObject.SetActive(false);
                return kind;
            });
        }
        game.clothColors = seqs[0];
        game.clothForms = seqs[1];
        game.clothFundite = seqs[2];
        game.sounds = Clips("s", 16);
        game.lifeHUD = Hearts(3);
        game.goodEffectPrefab = Effect();
        game.GoodFX = Clip("good");
        game.BadFX = Clip("bad");
        game.reListenButton = Button("relisten", 0, -5);
        game.blackScreen = Obj("black").transform;
        return game;
    }

    // The cloth that shows every name asked in the last question.
    ObjectSequence Asked(ClickOnClothes game)
    {
        // Each comma-separated part of the last question is cut after its last ": ", so "Cloth
        // asked: k3" gives k3.
        string[] want = Log.Last(l => l.Contains("asked: ")).Split(", ").Select(w => w.Substring(w.LastIndexOf(": ") + 2)).ToArray();
        // Single demands exactly one matching cloth, so a question that fits none or two cloths
        // fails here.
        return game.cloths.Single(c => want.All(w => c.GetComponentsInChildren<Transform>().Any(t => t.name == w)));
    }

    // Clicks the asked cloth in each of the three questions.
    void AnswerEach(ClickOnClothes game)
    {
        for (int phase = 0; phase < 3; phase++)
        {
            Engine.Click(Asked(game).gameObject);
            // 2.2 s lets the answer play out before the next question is read from the log.
            Engine.Run(2.2f);
        }
    }
}

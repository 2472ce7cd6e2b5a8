/*
 * Checks how Randomizer draws indices, either over an inclusive number range or over a
 * collection's length, through the rule object it exposes as randomRule. The default rule returns
 * each value once, then resets and draws again. With canRepeat it blocks only when a draw passes
 * false, and callers can also block values by hand. ParRule and SemiRandom are built through
 * CreateRandomizer and keep their own rules for which values may come next.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using Xunit;

public class RandomizerTests
{
    /// <summary>
    /// Makes count draws in a row. A null canRepeat calls the parameterless getRandom; otherwise
    /// the flag goes to the overload that takes it.
    /// </summary>
    static List<int> Draw(Randomizer random, int count, bool? canRepeat = null)
    {
        return Enumerable.Range(0, count).Select(i => canRepeat == null ? random.getRandom() : random.getRandom(canRepeat.Value)).ToList();
    }

    [Fact]
    public void NoValueTwiceUntilTheRuleRunsDryThenItIsResetAndDrawingGoesOn()
    {
        // The range 3 to 7 holds five values, so five draws must be a permutation of them.
        var random = new Randomizer(3, 7);
        Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Draw(random, 5).OrderBy(v => v));
        // After five draws nothing is left, so the second batch of five only succeeds if the rule
        // has reset itself.
        Assert.False(random.randomRule.hasNumbersLeft());
        Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Draw(random, 5).OrderBy(v => v));
    }

    [Fact]
    public void CanRepeatBlocksNothingUnlessADrawAsksNotToRepeat()
    {
        // With canRepeat true, ten draws over two indices still leave both available, so plain
        // draws blocked nothing.
        var random = new Randomizer(new object[2], true);
        Draw(random, 10);
        Assert.Equal(2, random.randomRule.getNumbersLeft());
        // A draw with false blocks the value it returns. With only indices 0 and 1, the next such
        // draw must be the other one, which is 1 - drawn.
        int drawn = random.getRandom(false);
        Assert.True(random.randomRule.IsBlocked(drawn));
        Assert.Equal(1 - drawn, random.getRandom(false));
    }

    [Fact]
    public void AValueTheCallerBlocksIsNotDrawn()
    {
        var random = new Randomizer(new string[3], false);
        // Blocking index 1 out of three leaves only 0 and 2 for the next two draws.
        random.randomRule.addBlock(1);
        Assert.Equal(new[] { 0, 2 }, Draw(random, 2).OrderBy(v => v));
    }

    [Fact]
    public void ParRuleDrawsTheFirstOfEachPairOnceAndKnowsTheLastDrawn()
    {
        // Six indices form three pairs, and only the first of each pair (0, 2, 4) is drawn.
        // getLastBlock must match every draw.
        var random = Randomizer.CreateRandomizer<ParRule>(new int[6], false);
        var drawn = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            drawn.Add(random.getRandom());
            Assert.Equal(drawn[i], random.randomRule.getLastBlock());
        }
        Assert.Equal(new[] { 0, 2, 4 }, drawn.OrderBy(v => v));
        // A fourth draw, after all three firsts are used, is still a first of a pair.
        Assert.Equal(0, random.getRandom() % 2);
    }

    [Fact]
    public void SemiRandomNeverDrawsOneValueTwiceInARowAcrossResets()
    {
        var random = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(new int[3], false);
        List<int> drawn = Draw(random, 60);
        // Skip(1).Zip(drawn) pairs each draw with the one before it, so no value may follow
        // itself, even across resets.
        Assert.All(drawn.Skip(1).Zip(drawn), pair => Assert.NotEqual(pair.First, pair.Second));
        // The first three draws use up all three indices before any reset.
        Assert.Equal(new[] { 0, 1, 2 }, drawn.Take(3).OrderBy(v => v));

        var single = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(new int[1], false);
        // With a single index there is no other value to draw, so it repeats: 0 then 0.
        Assert.Equal(new[] { 0, 0 }, Draw(single, 2));
    }
}

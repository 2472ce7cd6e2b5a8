/*
 * Holds the rules that Randomizer consults. NoRepeat keeps a list of blocked values and remembers
 * the last value blocked. SemiRandom also treats that last value as blocked, so it never comes
 * twice in a row. This holds even right after Reset, which clears the list but not the last value.
 */
using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    public static class RandomizerRules
    {
        // The default rule: no value twice until reset.
        public class NoRepeat : IRandomizerRule<int>
        {
            protected readonly int min;
            protected readonly int max;
            readonly List<int> blocked = new List<int>();
            int lastBlock;

            public NoRepeat(int min, int max)
            {
                this.min = min;
                this.max = max;
                // min - 1 lies outside the range, so before any block no real value counts as the
                // last one.
                lastBlock = min - 1;
            }

            public void addBlock(int arg)
            {
                if (!blocked.Contains(arg))
                    blocked.Add(arg);
                lastBlock = arg;
            }

            public int getLastBlock()
            {
                return lastBlock;
            }

            public int getNumbersLeft()
            {
                // Counts only the blocked values that lie from min to max. For example, min 1 and
                // max 5 with 2, 4 and 9 blocked gives 5 - 2 = 3.
                return (max - min + 1) - blocked.FindAll(v => v >= min && v <= max).Count;
            }

            public bool hasNumbersLeft()
            {
                return getNumbersLeft() > 0;
            }

            public virtual bool IsBlocked(int arg)
            {
                return blocked.Contains(arg);
            }

            public void removeBlock(int arg)
            {
                blocked.Remove(arg);
            }

            public void Reset()
            {
                blocked.Clear();
            }
        }

        // No value twice until reset, and never one value twice in a row, across resets too.
        public class SemiRandom : NoRepeat
        {
            public SemiRandom(int min, int max) : base(min, max)
            {
            }

            public override bool IsBlocked(int arg)
            {
                // When the range holds a single value, the last block is not kept out; otherwise
                // nothing could ever be drawn.
                return base.IsBlocked(arg) || (max > min && arg == getLastBlock());
            }
        }
    }
}

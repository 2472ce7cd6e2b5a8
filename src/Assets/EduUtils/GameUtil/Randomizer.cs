/*
 * Keeps a range from min to max, both included, and a rule that marks numbers as blocked. Each
 * draw lists the numbers the rule leaves free and resets the rule if none are free. It then picks
 * one free number uniformly with UnityEngine.Random and, unless repeats are allowed, blocks it.
 * The array constructor and CreateRandomizer draw indices from 0 to the array's last index.
 */
using System;
using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    // Draws numbers from min to max, or indices of an array, that its rule does not block.
    // Without repeats a drawn number is then blocked; when none is left the rule is reset.
    public class Randomizer
    {
        readonly int min;
        readonly int max;
        readonly bool canRepeat;

        public IRandomizerRule<int> randomRule { get; private set; }

        public Randomizer(int min, int max, bool canRepeat = false)
            : this(min, max, canRepeat, new RandomizerRules.NoRepeat(min, max))
        {
        }

        public Randomizer(Array items, bool canRepeat = false)
            : this(0, items.Length - 1, canRepeat)
        {
        }

        Randomizer(int min, int max, bool canRepeat, IRandomizerRule<int> rule)
        {
            this.min = min;
            this.max = max;
            this.canRepeat = canRepeat;
            randomRule = rule;
        }

        public static Randomizer CreateRandomizer<TRule>(Array items, bool canRepeat) where TRule : IRandomizerRule<int>
        {
            // TRule needs a public constructor that takes min and max as two ints; otherwise
            // Activator throws at run time.
            var rule = (IRandomizerRule<int>)Activator.CreateInstance(typeof(TRule), 0, items.Length - 1);
            return new Randomizer(0, items.Length - 1, canRepeat, rule);
        }

        public int getRandom()
        {
            return getRandom(canRepeat);
        }

        public int getRandom(bool canRepeat)
        {
            List<int> free = FreeNumbers();
            if (free.Count == 0)
            {
                randomRule.Reset();
                free = FreeNumbers();
            }

            // Random.Range with ints leaves out its upper bound, so the pick is an index from 0 to
            // Count - 1. For example, min 0 and max 3 with 1 blocked gives free [0, 2, 3], and
            // each of these has a one-in-three chance.
            int value = free[UnityEngine.Random.Range(0, free.Count)];
            if (!canRepeat)
                randomRule.addBlock(value);
            return value;
        }

        List<int> FreeNumbers()
        {
            var free = new List<int>();
            for (int i = min; i <= max; i++)
                if (!randomRule.IsBlocked(i))
                    free.Add(i);
            return free;
        }
    }
}

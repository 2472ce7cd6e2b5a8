/*
 * A row of ObjectSequence elements; the constructor only passes the row length on.
 */
using System;
using EduUtils.Visual;

namespace EduUtils.GameUtil
{
    [Serializable]
    public class MultiDimensionalSpriteArray : MultiDimensionalArray<ObjectSequence>
    {
        public MultiDimensionalSpriteArray(int size) : base(size)
        {
        }
    }
}

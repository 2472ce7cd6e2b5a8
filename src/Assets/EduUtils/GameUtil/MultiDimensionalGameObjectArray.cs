/*
 * Fixes the element type of MultiDimensionalArray to GameObject; the constructor only passes the
 * row length on.
 */
using System;
using UnityEngine;

namespace EduUtils.GameUtil
{
    [Serializable]
    public class MultiDimensionalGameObjectArray : MultiDimensionalArray<GameObject>
    {
        public MultiDimensionalGameObjectArray(int size) : base(size)
        {
        }
    }
}

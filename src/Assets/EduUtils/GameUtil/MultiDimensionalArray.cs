using System;

namespace EduUtils.GameUtil
{
    // A row of an array of arrays that the editor can show and save.
    [Serializable]
    public class MultiDimensionalArray<T>
    {
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public int Length
        {
            get { return elements.Length; }
        }

        public T this[int index]
        {
            get { return elements[index]; }
        }
    }
}

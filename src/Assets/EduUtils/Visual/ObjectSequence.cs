/*
 * Shows one child at a time. setCurrentChildIndex activates the child at the given index and
 * deactivates every other child, so an index outside the children hides them all. Awake applies
 * the serialized index, so the index set in the editor holds from the start.
 */
using UnityEngine;

namespace EduUtils.Visual
{
    // Its direct children, in order, are its variants: one shows at a time.
    public class ObjectSequence : MonoBehaviour
    {
        [SerializeField]
        int currentChildIndex;

        public GameObject[] children
        {
            get
            {
                GameObject[] result = new GameObject[transform.childCount];
                for (int i = 0; i < result.Length; i++)
                    result[i] = transform.GetChild(i).gameObject;
                return result;
            }
        }

        public GameObject CurrentChild
        {
            // GetChild throws when the stored index is not a child's, for example when it is
            // negative or when there are no children.
            get { return transform.GetChild(currentChildIndex).gameObject; }
        }

        public uint CurrentChildIndex
        {
            // A negative stored index reads as a huge number here; for example, -1 reads as
            // 4294967295.
            get { return (uint)currentChildIndex; }
            set { setCurrentChildIndex((int)value); }
        }

        void Awake()
        {
            setCurrentChildIndex(currentChildIndex);
        }

        public void setCurrentChildIndex(int index)
        {
            currentChildIndex = index;
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.SetActive(i == index);
        }
    }
}

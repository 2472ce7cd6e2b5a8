/*
 * Holds upper and bottom half GameObject references for a fruit, with no behaviour of its own.
 */
using UnityEngine;

public class FruitCanBeSplit : MonoBehaviour {
    public GameObject upperHalf;

    public GameObject bottomHalf;
}

/*
 * Holds Inspector-assigned object and point arrays plus one index; no behavior.
 */
using UnityEngine;

public class LevelManagerClass : MonoBehaviour {

    public GameObject[] Balize;
    public Transform[] Points;
    public int goodBalizaIndex;
}

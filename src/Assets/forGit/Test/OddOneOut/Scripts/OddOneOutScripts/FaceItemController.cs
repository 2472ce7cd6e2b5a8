/*
 * Shows a random allowed child of this object's ObjectSequence at Start, and copies the same index
 * onto pairSequence when one is assigned.
 */
using UnityEngine;
using EduUtils.Visual;

public class FaceItemController : MonoBehaviour {

    public int[] possibleSpriteIndexes;

    public ObjectSequence pairSequence;

    private ObjectSequence thisSequence;

    void Awake()
    {
        thisSequence = this.gameObject.GetComponent<ObjectSequence>();
    }

	// Use this for initialization
	void Start () 
    {
        // Integer Random.Range excludes its upper bound, so every array entry can be chosen.
        int randomIndex = possibleSpriteIndexes[Random.Range(0,possibleSpriteIndexes.Length)];
        thisSequence.setCurrentChildIndex(randomIndex);
        if (pairSequence != null)
        {
            pairSequence.setCurrentChildIndex(randomIndex);
        }
	}
}

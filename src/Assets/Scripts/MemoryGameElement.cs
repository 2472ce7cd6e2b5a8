/*
 * A memory-game card whose turnedOver field is compared with its last value in every Update. A
 * change starts a flip animation, and imageIndex picks the child the image sequence shows.
 */
using UnityEngine;
using DG.Tweening;

public class MemoryGameElement : MonoBehaviour {

	public bool turnedOver;
	bool lastTurnedOver = false;

	public int imageIndex;

	public GameObject normalObject;
	public GameObject backObject;


	public EduUtils.Visual.ObjectSequence images;

	public bool canChange = true;

	public void changeState() {
		if( turnedOver != lastTurnedOver) {
			lastTurnedOver = turnedOver;
			// This stays false for the whole 0.4 s flip.
			canChange = false;

			// Shrinking to zero width hides the face swap; the second tween waits 0.2 s for this
			// one to finish, then widens again.
			transform.DOScaleX(0, .2f).SetEase(Ease.Linear).OnComplete( () => {
				normalObject.SetActive(!turnedOver);
				backObject.SetActive(turnedOver);
			});

			transform.DOScaleX(1, .2f).SetEase(Ease.Linear).SetDelay(.2f).OnComplete( () => {
				canChange = true;
			});
		}
	}

	// Update is called once per frame
	void Update () {
		if( turnedOver != lastTurnedOver) {
			changeState();
		}

		if( images.CurrentChildIndex != imageIndex)
			images.setCurrentChildIndex(imageIndex);
	}
}

using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using DG.Tweening;


/// <summary>
/// Cards match in pairs of image indices 2k and 2k+1. The level ends when all cards under this
/// object are destroyed.
/// </summary>
public class MemoryGame : MonoBehaviour {
	public MemoryGameElement[] elements;
	public MemoryGameElement firstSelected = null;
	public MemoryGameElement secondSelected = null;
	private EduUtils.GameUtil.Randomizer imageRandom;
	private bool ended = false;
	private bool isFlipingBack = false;

	public event UnityAction LevelDone;

	// 0 - bad sound
	// 1 - good sound
	// 2 - click sound
	public event UnityAction<int> DoSound;

	// Use this for initialization
	void Start () {	
		
		// gather all the possible images with the pair rule
		imageRandom = EduUtils.GameUtil.Randomizer.CreateRandomizer<ParRule>(elements[0].images.children, false);

		// fill all the images on the scene
		var indices = new int[elements.Length];
		// Cards are filled two at a time, so elements.Length must be even or i+1 runs past the
		// array.
		for(var i = 0; i < indices.Length; i += 2) {
			// give a random value allowed by the rule
			indices[i] = imageRandom.getRandom();
			// gice the value - the next with the rule, because it's a par
			indices[i+1] = imageRandom.randomRule.getLastBlock() + 1;
		}

		// log arr
		Debug.Log(EduUtils.Common.ArrayUtils.ArrayToString(indices));

		// shufle indices
		var indexRandom = new EduUtils.GameUtil.Randomizer(indices, false);

		foreach( var child in elements) {
			// attach the event
			child.gameObject.AddComponent<MemoryGameElementEvent>().MouseEvent += doClick;
			
			// provide the image index based on the shuffled array
			child.imageIndex = indices[indexRandom.getRandom()];
			// There is one draw per card and as many indices as cards, so a reset happens at most
			// after the last card.
			if( !indexRandom.randomRule.hasNumbersLeft())
				indexRandom.randomRule.Reset();
			
		}
	}

	
	void doClick(MemoryGameElement target, EduUtils.Events.MouseEventType type) {
		if( type == EduUtils.Events.MouseEventType.Click && target.canChange) {
			// either we have both selected or the new selected is the one first selected
			if( firstSelected != null && secondSelected != null && secondSelected != target && firstSelected != target)
				return;

			if( DoSound != null)
				DoSound(2);

			// Clicking a face-up selected card turns it back and clears its slot below.
			target.turnedOver = !target.turnedOver;

			target.changeState();

			if( target.turnedOver) {
				if( firstSelected == null) {
					firstSelected = target;
				} else {
					secondSelected = target;

				}
			} else {
				// un turned overa
				// check if i turned over the first

				if( target == firstSelected) {
					firstSelected = null;
				} else {
					secondSelected = null;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if( isFlipingBack)
			return;

		if(firstSelected != null && secondSelected != null) {
			if( firstSelected.canChange && secondSelected.canChange) {
				bool success = false;

				// Needs exactly one odd index, with the even one one below it: 4 and 5 match, 5
				// and 6 do not, 4 and 6 never do.
				if(firstSelected.imageIndex % 2 + secondSelected.imageIndex % 2 != 0) {
					if( firstSelected.imageIndex % 2 == 0) {
						success = firstSelected.imageIndex == secondSelected.imageIndex - 1;
					}else {
						success = firstSelected.imageIndex == secondSelected.imageIndex + 1;
					}
				}

				if(success) {
					if(DoSound != null)
						DoSound(1);

					StartCoroutine(doDestroy(firstSelected, secondSelected));

					// Cleared at once; doDestroy keeps its own references to the pair.
					firstSelected = null;
					secondSelected = null;
					
				} else {
					isFlipingBack = true;

					if(DoSound != null)
						DoSound(0);
					
					StartCoroutine(doFlipBack());
				}

				
			}
		}

		// Relies on the cards being this object's only children, each destroyed after a match.
		if( this.gameObject.transform.childCount == 0 && !ended) {
			ended = true;
			if( LevelDone != null)
				LevelDone();

			Debug.Log("end level good");
		}
	}

	IEnumerator doFlipBack() {
		// The mismatched pair stays visible for 0.3 s before it turns back.
		yield return new WaitForSeconds(.3f);

		// Checks again because a card may have been turned back by hand during the wait.
		if( firstSelected != null && secondSelected != null) {
			firstSelected.turnedOver = false;
			secondSelected.turnedOver = false;

			firstSelected = null;
			secondSelected = null;
		}
		isFlipingBack = false;
	}

	IEnumerator doDestroy(MemoryGameElement first, MemoryGameElement second) {
		first.transform.DOScale(Vector3.zero, .5f).SetEase(Ease.Linear);
		second.transform.DOScale(Vector3.zero, .5f).SetEase(Ease.Linear);
		// canChange false blocks clicks and matching while the pair shrinks.
		first.canChange = false;
		second.canChange = false;

		yield return new WaitForSeconds(.5f);

		Destroy(first.gameObject);
		Destroy(second.gameObject);
	}
}

/*
 * Runs the washing game in rounds. DoStart picks a left object not used yet this game and maps it
 * to a block of four clips starting at goodSoundIndex. It also picks a good basket and a second
 * target, plays the object's prompt, and slides the baskets in. Clicking a basket plays one of
 * three answer clips and blocks input for that clip's length. Clicking the button at
 * goodBasketIndex sends three copies of the object into the washer, and the washer effect's end
 * calls DoNext. That either ends the game when Asked reaches ToAsk or starts the next round. Wrong
 * buttons cost lives, and two wrong buttons restart the round. canClick gates every input and is
 * switched on and off by the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Interface;

using DG.Tweening;


public class WasherGame : MainGameScript {

	public AudioClip[] Clips;
	public AudioClip GoodFX;
	public AudioClip BadFX;

	public LifeHUD lifeHUD;

	public ParticleSystemCleaner WasherFX;
	public ObjectSequence LeftObjects;
	private Randomizer leftObRandom;
	public Transform washTarget;
	public GameObject RelistenBtn;

	public ObjectSequence BasketObjects;
	public ObjectSequence[] Baskets;
	private Randomizer BasketRandom;
	public GameObject[] Buttons;
	private Randomizer GoodBasketRandom;
	private int secondTarget;

	private int leftObIndex;
	private int basketIndex;
	public int goodBasketIndex;
	private int badClicksIndex;
	public bool canClick = false;

	private int goodSoundIndex;

	[ReadOnly]
	public int Asked = 0;
	public int ToAsk;

	List<int> UsedLeftObjectsIndex = new List<int>();

	private Vector3[] BasketsInitPositions;

	private SoundManager sManager;
	private SoundClip GoodFXClip;
	private SoundClip BadFXClip;
	private SoundClip[] ClipsFX;

	public float jPower;
	public float jDuration;


	void Start() 
	{
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		GoodFXClip = sManager.addSound (GoodFX, "SFX");
		BadFXClip = sManager.addSound (BadFX, "SFX");
		ClipsFX = new SoundClip[Clips.Length];

		for (int i = 0; i < Clips.Length; i++) {
			ClipsFX [i] = sManager.addSound (Clips [i], "SFX");
		}


		leftObRandom = new Randomizer (0, 9, true);
		BasketRandom = new Randomizer (0, Baskets.Length-1, true);
		GoodBasketRandom = new Randomizer (0, 2, true);

		RelistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickToRelisten;

		foreach (GameObject btn in Buttons)
		{
			btn.GetOrAddComponent<MouseEventSystem>().MouseEvent += ButtonClickEvent;
		}

		foreach (ObjectSequence o in Baskets)
		{
			o.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += TheBasketWasClicked;
		}

		BasketsInitPositions = new Vector3[Baskets.Length];

		for (int i = 0; i < Baskets.Length; i++) {
			BasketsInitPositions [i] = Baskets[i].transform.position;
		}

		DoStart ();
	}

	private void ClickToRelisten (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.OnMouseDownObject) {
			if (canClick) {
				if (!sManager.IsPlaying (ClipsFX [goodSoundIndex])) {   
					sManager.Play (ClipsFX [goodSoundIndex]);
				}
			}
		}
	}

	private void DoStart ()
	{
		// Redraws until the index was not used by an earlier round of this game.
		do {
			leftObIndex = leftObRandom.getRandom ();
		} while(UsedLeftObjectsIndex.Contains(leftObIndex));

		UsedLeftObjectsIndex.Add (leftObIndex);

		LeftObjects.setCurrentChildIndex (leftObIndex);

        // goodSoundIndex is leftObIndex × 4. For example, index 3 gives 12, so clips 12 to 15
        // belong to that object. An unmatched index keeps the previous value.
        switch(leftObIndex)
        {
            case 0:
                goodSoundIndex = 0;
                break;
            case 1:
                goodSoundIndex = 4;
                break;
            case 2:
                goodSoundIndex = 8;
                break;
            case 3:
                goodSoundIndex = 12;
                break;
            case 4:
                goodSoundIndex = 16;
                break;
            case 5:
                goodSoundIndex = 20;
                break;
            case 6:
                goodSoundIndex = 24;
                break;
            case 7:
                goodSoundIndex = 28;
                break;
            case 8:
                goodSoundIndex = 32;
                break;
            case 9:
                goodSoundIndex = 36;
                break;
            default:
                break;
        }			

		goodBasketIndex = GoodBasketRandom.getRandom ();
        
		// secondTarget is the next basket in cyclic order: 0→1, 1→2, 2→0.
		switch(goodBasketIndex)
		{
		case 0:
			secondTarget = 1;
			break;
		case 1:
			secondTarget = 2;
			break;
		case 2:
			secondTarget = 0;
			break;
		default:
			break;
		}

		// Re-enables any buttons disabled by wrong clicks in the previous round.
		for (int b = 0; b < Buttons.Length; b++) {
			Buttons [b].GetComponent<CircleCollider2D> ().enabled = true;
		}

		badClicksIndex = 0;

		// The prompt clip plays only after the object has scaled up over 0.5 s.
		LeftObjects.transform.DOScale (1, 0.5f).OnComplete( () => {
			sManager.Play(ClipsFX[goodSoundIndex]);
		});

		StartCoroutine (BasketsDisplay ());
	}

    private void ButtonClickEvent (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.OnMouseDownObject) {
			if (canClick) {
				// The button's position in Buttons is compared with goodBasketIndex, so Buttons
				// must be ordered like Baskets.
				int thisTarget = System.Array.IndexOf (Buttons, target);

				if (thisTarget == goodBasketIndex) {

					canClick = false;

					Debug.Log ("Good!");
					
					sManager.Play(GoodFXClip);

					StartCoroutine (StarWashingMachine (target, thisTarget));
					// Asked counts at the correct click, but it is checked only in DoNext after
					// the washer effect ends.
					Asked++;
				} 
				else 
				{
					sManager.Play(BadFXClip);

					if(lifeHUD.decreaseLifes() <= 0)
					{
						Debug.Log("END GAME BAD!");
						die((int) ERR.Bad); 
						// Returns before disabling the button or counting the miss, so nothing
						// more happens once the game is over.
						return;
					}
					
					badClicksIndex++;
					Buttons [thisTarget].GetComponent<CircleCollider2D> ().enabled = false;
					Debug.Log ("Bad!");

					// After two wrong buttons in one round, the baskets slide out and
					// BasketsUndisplay calls DoStart with a new object.
					if (badClicksIndex >= 2) {
						StartCoroutine (BasketsUndisplay ());
					}
				}
			}
		}
	}

	IEnumerator StarWashingMachine (GameObject target, int targetIndex)
	{
		yield return new WaitForSeconds (0.5f);
		
		// The wrong baskets return to their recorded start positions 0.2 s apart. The good basket
		// stays until the copies have jumped from it.
		for (int i = 0; i < Baskets.Length; i++) {
			if (i != goodBasketIndex) {
				Baskets [i].transform.DOMove(BasketsInitPositions [i], 1f).SetEase (Ease.InOutBack);
			}
			yield return new WaitForSeconds (0.2f);
		}
        
        
		LeftObjects.transform.DOScale (0, 0.5f);
        
		for (int i = 0; i < 3; i++) {
			// Each copy appears 0.3 above the chosen basket, jumps to washTarget one second after
			// the last, and is destroyed on landing.
			ObjectSequence thisObject = Instantiate (BasketObjects, new Vector3 (Baskets [targetIndex].transform.position.x, Baskets [targetIndex].transform.position.y+ 0.3f), Quaternion.identity);

            thisObject.setCurrentChildIndex (leftObIndex);
            
			thisObject.transform.DOJump (washTarget.position, jPower, 1, jDuration).OnComplete (() => {
				Destroy(thisObject.gameObject);
			});

            yield return new WaitForSeconds(1);
        }
        yield return new WaitForSeconds(0.5f);
        
        Baskets[goodBasketIndex].transform.DOMove(BasketsInitPositions[goodBasketIndex], 1f).SetEase(Ease.InOutBack);

		// The next round waits for this particle effect to finish, because DoNext is subscribed to
		// the spawned instance.
		Instantiate (WasherFX, washTarget.position, Quaternion.identity).ParticleSystemDone += DoNext;

        	
	}

	private void DoNext (ParticleSystemEvent target)
	{		
		
		if (Asked >= ToAsk) {
			canClick = false;
			Debug.Log ("END GAME GOOD!");
			die((int) ERR.Good);
		} else {
			Invoke ("DoStart", 0.5f);
		}


	}

	private void TheBasketWasClicked (ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.OnMouseDownObject) {
			if (canClick) {
				int thisTarget = System.Array.IndexOf (Baskets, target);

				// Input stays blocked until WaitForSound re-enables it after the answer clip's
				// full length, so answers cannot overlap.
				canClick = false;

				/*play end answer sound*/
				if (thisTarget == goodBasketIndex) {
					// Offsets inside the four-clip block: with goodSoundIndex 12, the good basket
					// plays 13, the second target 14 and the last basket 15.
					sManager.Play(ClipsFX[goodSoundIndex + 1]);
					StartCoroutine(WaitForSound(ClipsFX[goodSoundIndex + 1].Clip.length));
				} else if (thisTarget == secondTarget) {
					sManager.Play (ClipsFX[goodSoundIndex + 2]);
					StartCoroutine(WaitForSound(ClipsFX[goodSoundIndex + 2].Clip.length));
				}
                else
				{
                    sManager.Play(ClipsFX[goodSoundIndex + 3]);
					StartCoroutine(WaitForSound(ClipsFX[goodSoundIndex + 3].Clip.length));
				}


			}
		}
	}

	private IEnumerator WaitForSound(float delay)
	{		
		yield return new WaitForSeconds (delay);
		canClick = true;
	}


	IEnumerator BasketsDisplay ()
	{
		yield return new WaitForSeconds (0.5f);

		for (int i = 0; i < Baskets.Length; i++) {
			// Each basket independently gets a random child from BasketRandom.
			basketIndex = BasketRandom.getRandom ();
			Baskets [i].setCurrentChildIndex (basketIndex);

			// Baskets slide in to x 7.44, 0.15 s apart, and clicks are enabled only after all have
			// started moving.
			Baskets [i].transform.DOMoveX (7.44f, 0.5f).SetEase (Ease.OutBack);
			yield return new WaitForSeconds (0.15f);
		}

		canClick = true;
	}

	IEnumerator BasketsUndisplay ()
	{
		// Blocks input at once, before the 0.5 s pause and the slide-out.
		canClick = false;

		yield return new WaitForSeconds (0.5f);

		for (int i = 0; i < Baskets.Length; i++) {
			// Slides each basket out to x 12, 0.15 s apart, before the new round starts.
			Baskets [i].transform.DOMoveX (12f, 0.5f).SetEase (Ease.InOutBack);
			yield return new WaitForSeconds (0.15f);
		}

		yield return new WaitForSeconds (1);

		DoStart ();
	}




}

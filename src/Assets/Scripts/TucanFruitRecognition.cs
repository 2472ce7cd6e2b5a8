/*
 * Runs a round-based letter-recognition minigame: each round shows a fruit not yet shown, plays
 * its sound, and puts the fruit's first letter on one of two letter sequences and a different
 * letter on the other. Start registers sounds and click handlers, then DoStart sets up a round and
 * ObjDisplay slides the buttons in before enabling clicks. CheckFruitLetter records the answer in
 * isCorect and hands off to PutQ. A correct pick advances Asked until ToAsk ends the game; a wrong
 * one costs a life and starts a new round, or ends the game when lives run out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Interface;


using DG.Tweening;

public class TucanFruitRecognition : MainGameScript
{
	public AudioClip GoodFX;
	public AudioClip BadFX;
	public AudioClip[] FruitsFX;
	public AudioClip[] LettersFX;

	public LifeHUD lifeHud;

	public ObjectSequence FruitSequence;
	public ObjectSequence[] LetterSequence;
	public GameObject[] Buttons;
	public ObjectSequence[] Pills;
	private Randomizer pillRandom;
	public GameObject RelistenBtn;
	public ObjectSequence TucanHead;

	/// <summary>
	/// Fruit indices already shown; DoStart redraws until it gets one not in this list, and both
	/// outcomes leave the fruit here.
	/// </summary>
	List<int> UsedFruits = new List<int>();
	private Randomizer FruitRandom;
	private Randomizer BadLetterRandom;
	private int fruitIndex;
	private int BadLetterIndex;
	private int GoodLetterIndex;
	private int goodPillIndex;
	/// <summary>
	/// Set true only at the end of ObjDisplay and cleared by the first answer click, so answer and
	/// relisten clicks are ignored while buttons animate.
	/// </summary>
	public bool canClick = false;
	/// <summary>
	/// Parent positions captured in Start and restored after a correct answer, so the next slide-in
	/// starts from the same place.
	/// </summary>
	private Vector3[] ButtonInitPositions;

	[ReadOnly]
	public int Asked = 0;
	public int ToAsk;

	 
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip[] FruitsFXClips;
	private SoundClip[] LettersFXClips;



	void Start()
	{
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		goodFXClip = sManager.addSound (GoodFX, "SFX");
		badFXClip = sManager.addSound (BadFX, "SFX");

		FruitsFXClips = new SoundClip[FruitsFX.Length];
		for (int i = 0; i < FruitsFXClips.Length; i++) {
			FruitsFXClips [i] = sManager.addSound (FruitsFX [i], "SFX");
		}

		LettersFXClips = new SoundClip[LettersFX.Length];
		for (int i = 0; i < LettersFXClips.Length; i++) {
			LettersFXClips [i] = sManager.addSound (LettersFX [i], "SFX");
		}
			

		FruitRandom = new Randomizer (0, 13, true);
		BadLetterRandom = new Randomizer (0, 7, true);
		pillRandom = new Randomizer (0, 1, true);

		foreach (GameObject btn in Buttons)
		{
			btn.GetOrAddComponent<MouseEventSystem>().MouseEvent += CheckFruitLetter;
		}

		ButtonInitPositions = new Vector3[Buttons.Length];

		for (int i = 0; i < Buttons.Length; i++) {
			ButtonInitPositions [i] = Buttons [i].transform.parent.transform.position;
		}

		RelistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickToRelisten;

		foreach (ObjectSequence p in Pills)
		{
			p.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += DoPillLetterRelisten;
		}

		DoStart ();
	}

	private void DoPillLetterRelisten (ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.OnMouseDownObject) {
			if (canClick) {
				// Pills and LetterSequence are parallel arrays: a pill showing letter child 3
				// replays LettersFXClips[3].
				int objIndex = System.Array.IndexOf (Pills, target);
				int childIndex = (int)LetterSequence [objIndex].CurrentChildIndex;

				// Skips the replay while the same clip is still playing, so repeated clicks don't
				// stack sounds.
				if (!sManager.IsPlaying (LettersFXClips [childIndex])) {   
					sManager.Play (LettersFXClips [childIndex]);
				}
			}
		}
	}

	private void ClickToRelisten (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.OnMouseDownObject) {
			if (canClick) {
				if (!sManager.IsPlaying (FruitsFXClips [fruitIndex])) {   
					sManager.Play (FruitsFXClips [fruitIndex]);
				}
			}
		}
	}

	private void DoStart ()
	{
		do {
			fruitIndex = FruitRandom.getRandom ();
		} while(UsedFruits.Contains (fruitIndex));

		UsedFruits.Add (fruitIndex);

		FruitSequence.setCurrentChildIndex (fruitIndex);

		sManager.Play (FruitsFXClips [fruitIndex]);

		// The target letter comes from the shown child's name; a child named "Apple" gives "a".
		string fruitName = FruitSequence.CurrentChild.name.ToLower ();
		string thisLetter = fruitName [0].ToString ();

		// Random.Range with ints excludes the upper bound, so this is 0 or 1; it marks both the
		// sequence holding the right letter and the button that counts as correct.
		goodPillIndex = Random.Range (0, 2);

		// Takes the first child whose name starts with the target letter, ignoring case; if none
		// matches, GoodLetterIndex keeps its previous value.
		for (int i = 0; i < LetterSequence [goodPillIndex].transform.childCount; i++) {
			string childLetter = LetterSequence [goodPillIndex].transform.GetChild (i).name;
			string childLetterFirstLetter = childLetter [0].ToString ().ToLower ();

			if (childLetterFirstLetter.Equals (thisLetter)) {
				LetterSequence [goodPillIndex].setCurrentChildIndex (i);
				GoodLetterIndex = i;
				break;
			}
		}



		// Must follow the letter search, because SetBadLetter compares against GoodLetterIndex.
		switch (goodPillIndex) {
		case 0:
			SetBadLetter (1);
			break;
		case 1:
			SetBadLetter (0);
			break;
		}

		int ranPill = 0;

		for (int i = 0; i < Pills.Length; i++) {
			ranPill = pillRandom.getRandom ();
			Pills [i].setCurrentChildIndex (ranPill);
			// A scale of 1 undoes the shrink applied to the correct button's parent in PutQ.
			Buttons [i].transform.parent.transform.DOScale (1, 0);
		}

		TucanHead.setCurrentChildIndex (0);
		FruitSequence.transform.parent.transform.DOMoveY (0f, 1);

		StartCoroutine (ObjDisplay ());
	}

	private void SetBadLetter (int index)
	{
		do {
			BadLetterIndex = BadLetterRandom.getRandom ();
		} while(BadLetterIndex == GoodLetterIndex);

		LetterSequence [index].setCurrentChildIndex (BadLetterIndex);
	}

	private IEnumerator ObjDisplay ()
	{
		yield return new WaitForSeconds (1);

		// Buttons slide in 0.2 seconds apart; answers are accepted only after the last one has
		// started moving.
		for (int i = 0; i < Buttons.Length; i++) {
			Buttons [i].transform.parent.transform.DOMoveX (6f, 0.5f).SetEase (Ease.OutBack);
			yield return new WaitForSeconds (0.2f);
		}

		canClick = true;
	}

	private void CheckFruitLetter (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.OnMouseDownObject) {
			if (canClick) {
				// The button's index is compared with goodPillIndex, so Buttons must line up with
				// LetterSequence.
				int thisButton = System.Array.IndexOf (Buttons, target);

				canClick = false;

				if (thisButton == goodPillIndex) {
					Debug.Log ("Good!");

					isCorect = true;

					PutQ ();
				} else {
					
					isCorect = false;

					// PutQ waits until the wrong button has slid off to x 13.
					Buttons [thisButton].transform.parent.transform.DOMoveX (13f, 1f).SetDelay(0.2f).SetEase(Ease.InOutBack).OnComplete (PutQ);

					Debug.Log ("Bad!");
				}
			}
		}
	}

	private bool isCorect;

	private void PutQ ()
	{
		
		if (isCorect) {

			Buttons [goodPillIndex].transform.DOScale (0, 0.1f);
			Buttons [goodPillIndex].transform.parent.transform.DOScale (0f, 1.3f).SetDelay (0.15f);
			// The correct button flies into the toucan head while shrinking; only when it arrives
			// does the fruit leave and the round's state reset.
			Buttons [goodPillIndex].transform.parent.transform.DOMove (TucanHead.transform.position, 1f).SetDelay (0.15f).OnComplete (() => {
				FruitSequence.transform.parent.transform.DOMoveY (10f, 0.5f);
				TucanHead.setCurrentChildIndex(1);
				
				sManager.Play(goodFXClip);

				for (int i = 0; i < Buttons.Length; i++) {
					Buttons [i].transform.parent.transform.position = ButtonInitPositions [i];
					Buttons [i].transform.DOScale (1, 0);
				}

				// Counts only correct answers: with ToAsk 5 the game ends after the fifth correct
				// one, however many wrong ones came between.
				Asked++;

				if (Asked >= ToAsk) 
				{
					// Invoke calls by method name, so renaming DoEndGame or DoStart breaks these
					// calls silently.
					Invoke ("DoEndGame", 0.5f);
				} 
				else {
					Invoke ("DoStart", 1);
				}

					
			});
		}
		else
		{
			sManager.Play(badFXClip);

			// The return value is taken as lives left; zero or fewer ends the game and skips the
			// restart below.
			if(lifeHud.decreaseLifes() <= 0)
			{
				Debug.Log("END GAME BAD!");
				die((int) ERR.Bad); 
				return;
			} 
			else 
			{
				FruitSequence.transform.parent.transform.DOMoveY (10f, 1).SetDelay (0.9f);
				// The correct button is also slid away before DoStart picks a new fruit; the
				// missed fruit stays in UsedFruits.
				Buttons [goodPillIndex].transform.parent.transform.DOMoveX (13f, 1f).SetDelay(1).SetEase(Ease.InOutBack).OnComplete (() => {
					DoStart();
				});
			}
		}


	}

	private void DoEndGame ()
	{
		Debug.Log ("END GAME GOOD!");
		// Mirrors the ERR.Bad ending in PutQ.
		die((int) ERR.Good);
	}



}

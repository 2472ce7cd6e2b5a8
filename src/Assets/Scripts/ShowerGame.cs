/*
 * Runs the shower game. Every 3 s, one randomly chosen character that is free starts scratching.
 * Clicking a character that is mid-scratch (canScratch false) plays the good sound and starts its
 * shower. Clicking an idle character costs a life, once per character between scratches. Each
 * finished shower raises the count, and reaching toShower ends the game as good.
 */
using UnityEngine;
using System.Collections.Generic;

using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;

using EduUtils;
using EduUtils.Interface;

/// <summary>
/// Typed mouse-event component, so the handler receives the clicked ShowerCharacter directly.
/// </summary>
public class ShowerCharacterEvent : GenericMouseEvent<ShowerCharacter> {}

public class ShowerGame : MainGameScript {


	public AudioClip GoodFX;
	public AudioClip BadFX;

	public LifeHUD lifeHud;

	public ShowerCharacter[] characters;
	Randomizer characterRandom;

	public int toShower = 20;

	List<ShowerCharacter> badClick = new List<ShowerCharacter>();

	int showered = 0;

	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;


	void Start() {

		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		goodFXClip = sManager.addSound (GoodFX, "SFX");
		badFXClip = sManager.addSound (BadFX, "SFX");

		// The first scratch fires at once, then every 3 s until cancelled.
		InvokeRepeating ("makeOneScratch", 0f, 3f);
		characterRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(characters, false);

		foreach (ShowerCharacter ch in characters) {
			ch.gameObject.AddComponent<ShowerCharacterEvent>().MouseEvent += doCharClick;
			ch.ShowerDone += showerDone;
		}

	}

	private void showerDone() {
		showered++;

		// The gameIsDead check keeps a shower that finishes after the game ended from calling die.
		if (showered >= toShower && !gameIsDead) {
			CancelInvoke("makeOneScratch");
			
			/*end game*/
			Debug.Log ("end game good!");
			die ((int)ERR.Good);
		}
	}

	private void doCharClick(ShowerCharacter target, MouseEventType type) {

		if (type == MouseEventType.OnMouseDownObject) {
			if (!gameIsDead && !target.isShowering) {

				// canScratch is false only while the scratch animation's delay runs, so this click
				// is the correct response.
				if (!target.canScratch) {	
					sManager.Play(goodFXClip);
					
					/*do shower*/
					Debug.Log ("good click!");
					target.shower ();
				} else {
					// A character can be penalised only once until the next scratch clears this
					// list.
					if (!badClick.Contains (target)) {
						badClick.Add (target);
						sManager.Play(badFXClip);
						
					/*bad click*/
						Debug.Log ("bad click!");
						if (lifeHud.decreaseLifes () <= 0) {		
						/*end game bad*/
							Debug.Log ("END GAME BAD!");
							die ((int)ERR.Bad);
						}
					}
				}
			}
		}
	}

	private void makeOneScratch() {
		bool isAvailable = false;

		// Confirms at least one character is eligible before the random loop, which only stops
		// when it draws one.
		foreach (ShowerCharacter ch in characters) {
			if (ch.canScratch && !ch.isShowering) {
				isAvailable = true;
				break;
			}
		}

		if (isAvailable) {
			bool found = false;
			int index = -1;

			while (!found) {

				index = characterRandom.getRandom ();

				if (characters [index].canScratch && !characters [index].isShowering) {
					characters [index].scratch ();
					found = true;
					// A new scratch resets the bad-click record, so each character can again cost
					// a life.
					badClick = new List<ShowerCharacter> ();
				}
			}
		}
	}
		

}

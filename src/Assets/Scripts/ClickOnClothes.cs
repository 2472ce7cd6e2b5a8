/*
 * Runs a three-phase listening quiz in which the player clicks the garment that matches a spoken
 * description. Start shows a random child in each cloth sequence, picks a target slot and
 * announces its garment type. Each correct click hides the scene behind blackScreen, and NextPhase
 * rebuilds it. Phase 1 shows the same garment in every slot with random colors. Phase 2 adds forms
 * and fundite, makes every item's combination unique, and gives one other item the target's color.
 * Each wrong click costs a life, and running out calls die(0); a correct click in phase 2 calls
 * die(1).
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.Events;
using DG.Tweening;
using System.Collections;

public class ClickOnClothes : MainGameScript {

	public AudioClip GoodFX;
	public AudioClip BadFX;

	public AudioClip[] sounds;

	public LifeHUD lifeHUD;

	public ParticleSystemCleaner goodEffectPrefab;

	public ObjectSequence[] cloths;
	public MultiDimensionalSpriteArray[] clothColors;
	public MultiDimensionalSpriteArray[] clothForms;
	public MultiDimensionalSpriteArray[] clothFundite;

	public GameObject reListenButton;

	public Transform blackScreen;

	private Randomizer rndClothColor;

	public bool canClick;

	private int goodClothIndex;
	private int goodClothColorIndex;
	private int colorSoundIndex = -1;
	private int formSoundIndex = -1;
	private int funditaSoundIndex = -1;

	private List<ObjectSequence> alreadyClicked;

	private int phase;

	private int finalClothIndex;
	private int finalClothColorIndex;

	private int clothSoundIndex;

	private SoundManager sManager;
	private SoundClip GoodFXClip;
	private SoundClip BadFXClip;

	private SoundClip[] soundFXClips;

	private bool canPlaySound = true;

	private AudibleSound playingSound;

	// Use this for initialization
	void Start() {
		// set the sound FXs
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		GoodFXClip = sManager.addSound(GoodFX, "SFX");
		BadFXClip = sManager.addSound(BadFX, "SFX");

		soundFXClips = new SoundClip[sounds.Length];
		for (int i = 0; i < sounds.Length; i++)
			soundFXClips[i] = sManager.addSound(sounds[i], "SFX");

		alreadyClicked = new List<ObjectSequence>();
		reListenButton.AddComponent<MouseEventSystem>().MouseEvent += ReListenButtonClicked;

		// Each cloth slot shows the child index drawn from rnd. Only that child's color object
		// gets a click handler here; NextPhase adds handlers to the other slots later.
		Randomizer rnd = new Randomizer(cloths, false);
		int rndIndex;

		for (int i = 0; i < cloths.Length; i++) {
			rndIndex = rnd.getRandom();
			cloths[i].setCurrentChildIndex(rndIndex);
			clothColors[i][rndIndex].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ClothClicked;
		}

		goodClothIndex = Random.Range(0, cloths.Length);

		Debug.Log("Cloth asked: " + cloths[goodClothIndex].CurrentChild.name);

		// The announced sound is picked by the garment type that is shown, not by the slot number.
		clothSoundIndex = (int)cloths[goodClothIndex].CurrentChildIndex;

		// read the corresponding sound file
		StartCoroutine(SaySound(clothSoundIndex, -1, -1, -1));

		canClick = true;
	}

	void ReListenButtonClicked(GameObject target, MouseEventType type) {
		if (type == MouseEventType.MOUSE0_UP && canClick && canPlaySound) {
			StartCoroutine(SaySound(clothSoundIndex, colorSoundIndex, formSoundIndex, funditaSoundIndex));
		}
	}

	/// <summary>
	/// Plays the garment clip followed by the optional color, form and fundita clips, waiting for
	/// each clip's length. A negative index skips that part. Color clips start at offset 4 in
	/// sounds, form clips at 9 and fundita clips at 14.
	/// </summary>
	IEnumerator SaySound(int clothIndex, int colorIndex, int formIndex, int funditaIndex) {

		canPlaySound = false;

		playingSound = sManager.Play(soundFXClips[clothIndex]);
		yield return new WaitForSeconds(playingSound.Length);

		if (colorIndex >= 0) {
			playingSound = sManager.Play(soundFXClips[colorIndex + 4]);
			yield return new WaitForSeconds(playingSound.Length);
		}

		if (formIndex >= 0) {
			playingSound = sManager.Play(soundFXClips[formIndex + 9]);
			yield return new WaitForSeconds(playingSound.Length);
		}

		if (funditaIndex >= 0) {
			playingSound = sManager.Play(soundFXClips[funditaIndex + 14]);
			yield return new WaitForSeconds(playingSound.Length);
		}

		playingSound = null;

		canPlaySound = true;
	}

	void ClothClicked(ObjectSequence target, MouseEventType type) {
		if (type == MouseEventType.MOUSE0_UP && canClick && !alreadyClicked.Contains(target)) {
			// The clicked color object sits two levels below its cloth ObjectSequence, so the
			// grandparent's position in cloths gives the slot. IndexOf returns -1 when no slot
			// matches.
			int childIndex = System.Array.IndexOf<ObjectSequence>(cloths, target.transform.parent.parent.gameObject.GetComponent<ObjectSequence>());
			if (childIndex == goodClothIndex)
			{
				canClick = false;
				Debug.Log("GOOD CLICK");
				// good click
				sManager.Play(GoodFXClip);
				Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
				Invoke("NextPhase", 1f);
            } else {
				Debug.Log("BAD CLICK");
				// bad click
				sManager.Play(BadFXClip);
				// A wrong item is remembered after it costs a life, so clicking it again is
				// ignored until the next phase clears the list.
				if (lifeHUD.decreaseLifes() <= 0)
				{
					canClick = false;
					// StopAllCoroutines also ends SaySound before it can reset canPlaySound, so
					// the flag is restored here.
					if (playingSound != null && playingSound.isPlaying)
					{
						playingSound.Stop();
						StopAllCoroutines();
						playingSound = null;
						canPlaySound = true;
					}
					Debug.Log("END GAME BAD!");
					die(0);
				}
				else alreadyClicked.Add(target);
			}
		}
	}

	void NextPhase() {

		// Phase 2 is the last phase, so a correct click there wins the game.
		if (phase == 2) {
			// end of game
			// good in this case cause we have reached the end gracefully 
			canClick = false;

			if (playingSound != null && playingSound.isPlaying)
			{
				playingSound.Stop();
				StopAllCoroutines();
				playingSound = null;
				canPlaySound = true;
			}

			Debug.Log("END GAME GOOD");
			die(1);
		} else {
			blackScreen.gameObject.SetActive(true);
			// The scene is rebuilt only after blackScreen has scaled up to cover it, and it is
			// uncovered by scaling back down to 1.
			blackScreen.DOScale(2100, 0.5f).SetEase(Ease.Linear).OnComplete(() => {

				// This is the target's garment type; from phase 1 on, every slot shows this same
				// type.
				int goodClothSequenceIndex = (int)cloths[goodClothIndex].CurrentChildIndex;

				phase++;
				int childIndex;

				if (phase == 1) {
					// Colors for all slots are drawn from a Randomizer built over the children of
					// the first color array.
					Randomizer rndClothColors = new Randomizer(clothColors[0][0].children, false);

					for (int i = 0; i < cloths.Length; i++) {
						if (i != goodClothIndex) {
							cloths[i].setCurrentChildIndex(goodClothSequenceIndex);
							SequenceMouseEvent mEvent = clothColors[i][goodClothSequenceIndex].gameObject.GetComponent<SequenceMouseEvent>();
							// A handler is added only if none exists, so repeated phases never
							// subscribe ClothClicked twice; the target slot already has one from
							// Start.
							if (mEvent == null)
								clothColors[i][goodClothSequenceIndex].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ClothClicked;
						}
						clothColors[i][goodClothSequenceIndex].setCurrentChildIndex(rndClothColors.getRandom());
					}

					goodClothIndex = Random.Range(0, cloths.Length);
				} else if (phase == 2) {
					// The phase-2 target keeps the color of the phase-1 target, so the color clip
					// alone cannot identify it.
					finalClothIndex = Random.Range(0, cloths.Length);
					finalClothColorIndex = (int)clothColors[goodClothIndex][goodClothSequenceIndex].CurrentChildIndex;

					List<string> ClothCodes = new List<string>();
					string ClothCode = string.Empty;

					int extraIndex;

					// extraIndex must differ from finalClothIndex, so this loop needs at least two
					// cloths or it never ends.
					do extraIndex = Random.Range(0, cloths.Length); while (extraIndex == finalClothIndex);

					// The target and the decoy are placed first, so their codes are registered
					// before the other slots are drawn.
					List<int> order = new List<int> { finalClothIndex, extraIndex };
					for (int i = 0; i < cloths.Length; i++) if (!order.Contains(i)) order.Add(i);

					foreach (int i in order) {
						// A code is written as color_form, plus _fundita when present, and is
						// redrawn until it is unique. For example, if the target gets "2_1_0" and
						// the decoy also draws "2_1_0", the decoy redraws its form, perhaps to
						// "2_3_0", because its color stays fixed at 2.
						do {
							if (i == finalClothIndex || i == extraIndex) {
								clothColors[i][goodClothSequenceIndex].setCurrentChildIndex(finalClothColorIndex);
								ClothCode = finalClothColorIndex.ToString();
							} else {
								childIndex = Random.Range(0, clothColors[0][0].children.Length);
								clothColors[i][goodClothSequenceIndex].setCurrentChildIndex(childIndex);
								ClothCode = childIndex.ToString();
							}

							childIndex = Random.Range(0, clothForms[i][goodClothSequenceIndex].children.Length);
							clothForms[i][goodClothSequenceIndex].gameObject.SetActive(true);
							clothForms[i][goodClothSequenceIndex].setCurrentChildIndex(childIndex);
							ClothCode += "_" + childIndex.ToString();

							// Some garments have no fundita entry; their code then has only color
							// and form.
							if (clothFundite[i][goodClothSequenceIndex] != null)
							{
								clothFundite[i][goodClothSequenceIndex].gameObject.SetActive(true);
								childIndex = Random.Range(0, clothFundite[i][goodClothSequenceIndex].children.Length);
								clothFundite[i][goodClothSequenceIndex].setCurrentChildIndex(childIndex);
								ClothCode += "_" + childIndex.ToString();
							}
						} while (ClothCodes.Contains(ClothCode));

						ClothCodes.Add(ClothCode);
					}

					goodClothIndex = finalClothIndex;
				}

				blackScreen.DOScale(1, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
					blackScreen.gameObject.SetActive(false);
					// The list of wrong clicks starts empty in each phase.
					alreadyClicked = new List<ObjectSequence>();

					if (phase == 1) {
						Debug.Log("Color asked: " + clothColors[goodClothIndex][goodClothSequenceIndex].CurrentChild.name);
						colorSoundIndex = (int)clothColors[goodClothIndex][goodClothSequenceIndex].CurrentChildIndex;

						// Any announcement still playing is stopped first, so two sequences never
						// overlap.
						if (playingSound != null && playingSound.isPlaying)
						{
							playingSound.Stop();
							StopAllCoroutines();
							playingSound = null;
							canPlaySound = true;
						}

						StartCoroutine(SaySound(clothSoundIndex, colorSoundIndex, -1, -1));
					} else if (phase == 2) {
						string log = string.Empty;
						// funditaSoundIndex stays -1 when the target garment has no fundita, so
						// SaySound skips that clip.
						if (clothFundite[goodClothIndex][goodClothSequenceIndex] != null) {
							log = ", fundita: " + clothFundite[goodClothIndex][goodClothSequenceIndex].CurrentChild.name;
							funditaSoundIndex = (int)clothFundite[goodClothIndex][goodClothSequenceIndex].CurrentChildIndex;
						}
						Debug.Log("Color asked: " + clothColors[goodClothIndex][goodClothSequenceIndex].CurrentChild.name + ", form: " + clothForms[goodClothIndex][goodClothSequenceIndex].CurrentChild.name + log);
						colorSoundIndex = (int)clothColors[goodClothIndex][goodClothSequenceIndex].CurrentChildIndex;

						string obName = clothForms[goodClothIndex][goodClothSequenceIndex].CurrentChild.name;
						// The form clip is chosen by the sprite name's pattern; any name not
						// listed maps to 4. SaySound then adds offset 9.
						if (obName == "buline_dress" || obName == "buline_skirt" || obName == "buline_shirt")
							formSoundIndex = 0;
						else if (obName == "dungi_dress" || obName == "dungi_skirt" || obName == "dungi_scarf" || obName == "dungi_shirt")
							formSoundIndex = 1;
						else if (obName == "patratele_shirt")
							formSoundIndex = 2;
						else if (obName == "buline_albe_scarf")
							formSoundIndex = 3;
						else
							formSoundIndex = 4;

						if (playingSound != null && playingSound.isPlaying)
						{
							playingSound.Stop();
							StopAllCoroutines();
							playingSound = null;
							canPlaySound = true;
						}

						StartCoroutine(SaySound(clothSoundIndex, colorSoundIndex, formSoundIndex, funditaSoundIndex));
					}

					// Clicks are re-enabled only after blackScreen has uncovered the new layout.
					canClick = true;
				});
			});
		}
	}
}

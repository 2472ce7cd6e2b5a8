/*
 * Runs a washing round in which one of two characters, picked at random, is cleaned with a fixed
 * sequence of wash items. Each item is clicked to pick it up, and Update then makes it follow the
 * pointer. The first item is applied by clicking the mouth, which plays a chain of tweens. Later
 * items are scrubbed by moving them side to side across the mouth area. Tween completions dim the
 * finished item, advance washItemIndex and brighten the next item. After the last item, a particle
 * effect plays and its completion ends the game as a win.
 */
using UnityEngine;
using EduUtils.Interface;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;


public class WashUnicornOrRoboleu : MainGameScript {

    public AudioClip brushFx;
    public AudioClip goodFX;
    public AudioClip clickFX;
    /// <summary>
    /// Number of counted strokes each scrubbing item needs; it also sets how far the toothpaste and
    /// bubble alpha change per stroke.
    /// </summary>
    public int brushesNeededToClean = 5;

    public ParticleSystemCleaner goodEffectPrefab;

    public ObjectSequence character;
    public GameObject[] washItems;
    public SpriteRenderer[] washItemRenderers;

    /// <summary>
    /// Indexed by character. dirtSpots holds the spots cleared after the second item, and
    /// mouthEndPoints holds the two horizontal limits of the scrubbing area.
    /// </summary>
    public MultiDimensionalGameObjectArray[] dirtSpots;
    public MultiDimensionalGameObjectArray[] mouthEndPoints;

    public GameObject[] mouths;
    public SpriteRenderer[] toothpastes;
    public ParticleSystem[] toothpasteBubbles;
    public GameObject waterParticles;

    private int charIndex = 0;

    public bool canClick;

    private int washItemIndex = 0;

    /// <summary>
    /// True while the current item is carried by the pointer; Update moves it only then, and
    /// MouthClicked ignores clicks otherwise.
    /// </summary>
    private bool washItemMovable = false;
    private Vector3 mousePos;
    private Vector3[] washItemOriginalPositions;

    private int brushNumber;
    /// <summary>
    /// Which side the next stroke must reach: at or left of mouth point 0 when true, otherwise at
    /// or right of mouth point 1.
    /// </summary>
    private bool needToBrushLeft = true;

    #region Sound logic
    private SoundManager sManager;
    private SoundClip brushFXClip;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;
    #endregion


    private void Start ()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        brushFXClip = sManager.addSound(brushFx, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

		washItemOriginalPositions = new Vector3[washItems.Length];

		for (int i = 0; i < washItems.Length; i++) {
			washItems [i].AddComponent<MouseEventSystem> ().MouseEvent += WashItemClicked;
			washItemOriginalPositions [i] = washItems [i].transform.position;
		}

		// charIndex selects this character's entry in every per-character array.
		charIndex = Random.value > .5f ? 0 : 1;
		character.setCurrentChildIndex(charIndex);

        toothpastes[charIndex].gameObject.SetActive(false);

        mouths [charIndex].AddComponent<MouseEventSystem> ().MouseEvent += MouthClicked;
		
		canClick = true;
	}

    private void MouthClicked(GameObject target, MouseEventType type)
    {
        if (!washItemMovable)
            return;

        if (type == MouseEventType.up && canClick)
        {
            canClick = false;
			washItemMovable = false;
            sManager.Play(clickFXClip);
            // The handler is removed so the mouth click works once; later items are applied by
            // scrubbing in Update instead.
            mouths[charIndex].GetComponent<MouseEventSystem>().MouseEvent -= MouthClicked;

			// Three chained tweens move the item to mouth point 0 in 0.2 s, where the toothpaste
			// appears, on to point 1 in 1 s, then home in 0.5 s. canClick stays false throughout,
			// so Update leaves the item alone until the last step re-enables input.
			washItems[washItemIndex].transform.DOMove(mouthEndPoints[charIndex][0].transform.position, 0.2f).SetEase(Ease.Linear).OnComplete(() => 
			{
                sManager.Play(goodFXClip);
                toothpastes[charIndex].gameObject.SetActive(true);
				washItems[washItemIndex].transform.DOMove(mouthEndPoints[charIndex][1].transform.position, 1f).SetEase(Ease.Linear).OnComplete(() => {
					washItems[washItemIndex].transform.DOMove(washItemOriginalPositions[washItemIndex], 0.5f).SetEase (Ease.Linear).OnComplete(() => {
						washItemRenderers[washItemIndex].sortingLayerName = "Foreground2";
						washItemRenderers[washItemIndex].color = 
							new Color(washItemRenderers[washItemIndex].color.r,
								washItemRenderers[washItemIndex].color.g, washItemRenderers[washItemIndex].color.b, 0.4f);
						washItemIndex++;
						washItemRenderers[washItemIndex].color = Color.white;
                        // The bubble effect is switched on only after the first item, so strokes
                        // with later items can change its alpha.
                        if (washItemIndex == 1)
                        {
                            toothpasteBubbles[charIndex].gameObject.SetActive(true);
                        }
						brushNumber = 0;
						canClick = true;
					});
				});
			});
        }
    }

    private void WashItemClicked(GameObject target, MouseEventType type)
    {
		if (type == MouseEventType.up && canClick) {
			int index = System.Array.IndexOf (washItems, target);
			if (index != washItemIndex)
				return;
            sManager.Play(clickFXClip);
            // The handler is removed and the collider disabled so the carried item takes no
            // further clicks.
            washItems [washItemIndex].GetComponent<MouseEventSystem> ().MouseEvent -= WashItemClicked;
			washItems [washItemIndex].GetComponent<PolygonCollider2D> ().enabled = false;
			washItemRenderers[washItemIndex].sortingLayerName = "Foreground3";
            washItemMovable = true;
			if (washItemIndex == 2)
            {
				washItemRenderers[washItemIndex].sortingLayerName = "Foreground6";
            }
        }
    }

	private void Update()
	{
        if (!canClick)
            return;

		if (washItemMovable) {

			mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint (Input.mousePosition);
			mousePos.z = 0;

			washItems [washItemIndex].transform.position = mousePos;

            // Item 0 only follows the pointer. Strokes are counted from item 1 on, and only while
            // the item stays within 1.5 units above or below mouth point 0.
            if (washItemIndex >= 1)
            {

                if (washItems[washItemIndex].transform.position.y >= mouthEndPoints[charIndex][0].transform.position.y - 1.5f &&
                    washItems[washItemIndex].transform.position.y <= mouthEndPoints[charIndex][0].transform.position.y + 1.5f)
                {

                    // A stroke counts when the item reaches the required side, and then the
                    // required side flips, so wobbling on one side counts nothing. With
                    // brushesNeededToClean at 5 and a left start, the strokes go left, right,
                    // left, right, left.
                    if (needToBrushLeft)
                    {
                        if (washItems[washItemIndex].transform.position.x <= mouthEndPoints[charIndex][0].transform.position.x)
                        {
                            if (washItemIndex == 2 && !waterParticles.activeSelf)
                            {
                                waterParticles.SetActive(true);
                            }
                            sManager.Play(brushFXClip);
                            brushNumber++;
                            needToBrushLeft = false;
                            ManageToothPasteBubbles();
                        }
                    }
                    else
                    {
                        if (washItems[washItemIndex].transform.position.x >= mouthEndPoints[charIndex][1].transform.position.x)
                        {
                            if (washItemIndex == 2 && !waterParticles.activeSelf)
                            {
                                waterParticles.SetActive(true);
                            }
                            sManager.Play(brushFXClip);
                            brushNumber++;
                            needToBrushLeft = true;
                            ManageToothPasteBubbles();
                        }
                    }

                    // Once enough strokes are counted, the item stops following the pointer and
                    // tweens home. The second item clears all of this character's dirt spots, and
                    // the third turns the water off.
                    if (brushNumber >= brushesNeededToClean)
                    {
                        washItemMovable = false;
                        if (washItemIndex == 1)
                        {
                            // Toothpaste

                            sManager.Play(goodFXClip);

                            for (int i = 0; i < dirtSpots[charIndex].elements.Length; i++)
                            {
                                dirtSpots[charIndex][i].SetActive(false);
                            }
                        }
                        else if (washItemIndex == 2 && waterParticles.activeSelf)
                        {
                            waterParticles.SetActive(false);
                        }
                        washItems[washItemIndex].transform.DOMove(washItemOriginalPositions[washItemIndex], 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                            washItemRenderers[washItemIndex].sortingLayerName = "Foreground2";
                            washItemRenderers[washItemIndex].color =
                                new Color(washItemRenderers[washItemIndex].color.r,
                                    washItemRenderers[washItemIndex].color.g, washItemRenderers[washItemIndex].color.b, 0.4f);
                            washItemIndex++;
                            // Past the last item, an effect is spawned at the world origin and the
                            // round ends when it finishes; the return skips resetting the stroke
                            // state.
                            if (washItemIndex >= washItems.Length)
                            {
                                sManager.Play(goodFXClip);
                                Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                                return;
                            }
                            washItemRenderers[washItemIndex].color = Color.white;
                            brushNumber = 0;
                            needToBrushLeft = true;
                            // The third item's first counted stroke must reach at or right of
                            // mouth point 1.
                            if (washItemIndex == 2)
                            {
                                needToBrushLeft = false;
                            }
                        });
                    }
                }
            }
        }
    }

    private void GoodEffectDone (ParticleSystemEvent target)
    {
        Debug.Log ("END GAME GOOD");
		this.die (1);
    }

    /// <summary>
    /// Each stroke shifts alpha by 1/brushesNeededToClean. With 5, the second item lowers the
    /// toothpaste alpha by 0.2 and raises the bubble alpha by 0.2 per stroke, and the third item
    /// lowers the bubble alpha by 0.2. Assigning through the main-module struct writes the colour
    /// onto the particle system.
    /// </summary>
    private void ManageToothPasteBubbles()
    {
        if (washItemIndex == 1)
        {
            toothpastes[charIndex].color = new Color(toothpastes[charIndex].color.r, toothpastes[charIndex].color.g, toothpastes[charIndex].color.b, toothpastes[charIndex].color.a - (1f / brushesNeededToClean));

            ParticleSystem.MainModule module = toothpasteBubbles[charIndex].main;
            module.startColor = new Color(toothpasteBubbles[charIndex].main.startColor.color.r, toothpasteBubbles[charIndex].main.startColor.color.g, toothpasteBubbles[charIndex].main.startColor.color.b, toothpasteBubbles[charIndex].main.startColor.color.a + (1f / brushesNeededToClean));
        }
        else if(washItemIndex == 2)
        {
            ParticleSystem.MainModule module = toothpasteBubbles[charIndex].main;
            module.startColor = new Color(toothpasteBubbles[charIndex].main.startColor.color.r, toothpasteBubbles[charIndex].main.startColor.color.g, toothpasteBubbles[charIndex].main.startColor.color.b, toothpasteBubbles[charIndex].main.startColor.color.a - (1f / brushesNeededToClean));
        }
    }
}

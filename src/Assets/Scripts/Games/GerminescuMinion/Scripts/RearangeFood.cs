/*
 * Runs a sorting game: the player selects a food and a level in either order, and the pair matches
 * when the food's name contains the level's name. On a match, the food's holder tweens into the
 * level's next free slot. When every level's slots are filled, a particle effect plays and die(1)
 * runs once it finishes. A mismatch costs a life, and die(0) runs when no lives remain. Start
 * registers sounds, hooks up click handlers, picks a random visual variant for each food and
 * shuffles food positions. The shared fields foodSelected, levelSelected and canClick coordinate
 * the two click handlers with CheckLevelMatchFood.
 */
using EduUtils.GameUtil;
using EduUtils.Sound;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.SceneManagement;
using EduUtils.Events;
using System;
using EduUtils.Interface;
using EduUtils.Common;

[System.Serializable]
public class MultiDimensionalSoundArray : MultiDimensionalArray<AudioClip> {

    public MultiDimensionalSoundArray(int size) : base(size) {
    }
}

public class RearangeFood : MainGameScript {

    public AudioClip BadFx;
    SoundClip BadFXClip;

    public AudioClip GoodFX;
    SoundClip GoodFXClip;

    public AudioClip clickFX;
    SoundClip clickFXClip;

    /// <summary>
    /// Indexed by [food sequence index][variant index], the same pair SaySound reads from the two
    /// ObjectSequence levels.
    /// </summary>
    public MultiDimensionalSoundArray[] sounds;
    SoundClip[][] soundFXClips;

    /// <summary>
    /// Kept so that starting a new voice clip can stop the one still playing.
    /// </summary>
    AudibleSound soundPlaying;

    SoundManager sManager;

    public LifeHUD lifeHud;

    public ParticleSystemCleaner goodEffectPrefab;

    public GameObject[] levels;
    public MultiDimensionalGameObjectArray[] foods;
    public MultiDimensionalGameObjectArray[] levelFoodSpaces;

    public bool canClick = false;
    GameObject levelSelected;
    /// <summary>
    /// Holds the innermost visible variant object, not the clicked holder. The holder is this
    /// object's grandparent.
    /// </summary>
    GameObject foodSelected;

    /// <summary>
    /// Per level, the number of filled slots. This is also the index of the next free slot in
    /// levelFoodSpaces.
    /// </summary>
    int[] levelEmptySpaceTracker;

    // Use this for initialization
    void Start () {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        soundFXClips = new SoundClip[sounds.Length][];
        for (int i = 0; i < sounds.Length; i++) {
            // Builds a jagged clip array that parallels sounds entry for entry.
            soundFXClips[i] = new SoundClip[sounds[i].Length];
            for (int j = 0; j < soundFXClips[i].Length; j++) {
                soundFXClips[i][j] = sManager.addSound(sounds[i][j], "SFX");
            }
        }

        levelEmptySpaceTracker = new int[levels.Length];
        for (int i = 0; i < levelEmptySpaceTracker.Length; i++) {
            levelEmptySpaceTracker[i] = 0;
        }

        foreach (var level in levels) {
            level.AddComponent<MouseEventSystem>().MouseEvent += LevelClicked;
        }

        List<GameObject> foodList = new List<GameObject>();
        for (int i = 0; i < foods.Length; i++) {
            // Builds a variant randomizer from the first food in group i. Every food in the group
            // draws its variant index from it, so the group is assumed to share one variant count.
            Randomizer rnd1 = new Randomizer(foods[i][0].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().children, false);
            for (int j = 0; j < foods[i].elements.Length; j++) {
                foodList.Add(foods[i][j]);
                foods[i][j].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(rnd1.getRandom());
                foods[i][j].AddComponent<MouseEventSystem>().MouseEvent += FoodClicked;
            }
        }

        // Fisher–Yates shuffle that swaps positions rather than list order. n runs from Count-1
        // down to 1, and k is drawn from 0..n, so each food ends up at a random original spot.
        System.Random rnd = new System.Random();
        int n = foodList.Count;
        while (n > 1) {
            n--;
            int k = rnd.Next(n + 1);
            Vector3 swap = foodList[k].transform.position;
            foodList[k].transform.position = foodList[n].transform.position;
            foodList[n].transform.position = swap;
        }

        // Input is enabled only once all handlers, variants and positions are set.
        canClick = true;
    }

    void SaySound(ObjectSequence targetSequence, ObjectSequence childSequence) {
        int ownIdx = (int)targetSequence.CurrentChildIndex;
        int childIdx = (int)childSequence.CurrentChildIndex;
        if (soundPlaying != null && soundPlaying.isPlaying) {
            soundPlaying.Stop();
        }
        soundPlaying = sManager.Play(soundFXClips[ownIdx][childIdx]);
    }

    void FoodClicked(GameObject target, MouseEventType type ) {
        if (type == MouseEventType.Click && canClick == true) {

            sManager.Play(clickFXClip);

            // With no food selected, the clicked food's visible variant is selected, its highlight
            // child is shown and its clip is spoken. If a level is already chosen, the pair is
            // checked at once.
            if (foodSelected == null) {
                ObjectSequence sequence = target.GetComponent<ObjectSequence>();
                ObjectSequence subSequence = sequence.CurrentChild.GetComponent<ObjectSequence>();
                foodSelected = subSequence.CurrentChild;
                foodSelected.transform.GetChild(0).gameObject.SetActive(true);
                SaySound(sequence, subSequence);

                if (levelSelected != null) {
                    CheckLevelMatchFood();
                }
            } else if (foodSelected == target.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild) {
                foodSelected.transform.GetChild(0).gameObject.SetActive(false);
                foodSelected = null;
            } else if (levelSelected == null) {
                foodSelected.transform.GetChild(0).gameObject.SetActive(false);
                ObjectSequence sequence = target.GetComponent<ObjectSequence>();
                ObjectSequence subSequence = sequence.CurrentChild.GetComponent<ObjectSequence>();
                foodSelected = subSequence.CurrentChild;
                SaySound(sequence, subSequence);
                foodSelected.transform.GetChild(0).gameObject.SetActive(true);
            } else {
                CheckLevelMatchFood();
            }
        }
    }

    void LevelClicked(GameObject target, MouseEventType type ) {
        if (type == MouseEventType.Click && canClick == true) {

            sManager.Play(clickFXClip);

            // The selected level and its highlight child move to the Foreground2 sorting layer.
            // Deselecting returns them to Foreground1.
            if (levelSelected == null) {
                levelSelected = target;
                levelSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
                levelSelected.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
                levelSelected.transform.GetChild(0).gameObject.SetActive(true);

                if (foodSelected != null) {
                    CheckLevelMatchFood();
                }
            } else if (levelSelected == target) {
                levelSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                levelSelected.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                levelSelected.transform.GetChild(0).gameObject.SetActive(false);
                levelSelected = null;
            } else {
                levelSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                levelSelected.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                levelSelected.transform.GetChild(0).gameObject.SetActive(false);
                levelSelected = target;
                levelSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
                levelSelected.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
                levelSelected.transform.GetChild(0).gameObject.SetActive(true);

                if (foodSelected != null) {
                    CheckLevelMatchFood();
                }
            }
        }
    }

    void CheckLevelMatchFood() {
        // Both highlights are hidden first, because every outcome ends the current selection.
        levelSelected.transform.GetChild(0).gameObject.SetActive(false);
        foodSelected.transform.GetChild(0).gameObject.SetActive(false);

        if (foodSelected.name.Contains(levelSelected.name)) {            
            // Input stays off during the tween, so the selection cannot change before OnComplete
            // clears it.
            canClick = false;
            Debug.Log("Good match");
            sManager.Play(GoodFXClip);

            GameObject foodHolder = foodSelected.transform.parent.parent.gameObject;
            // Unsubscribing makes a placed food unclickable for the rest of the game.
            foodHolder.GetComponent<MouseEventSystem>().MouseEvent -= FoodClicked;
            int levelIndex = Array.IndexOf(levels, levelSelected);

            // The food is drawn on Foreground4 while moving and drops to Foreground3 once it
            // lands.
            foodSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground4";
            // The target slot is levelFoodSpaces[levelIndex][filled count]. For example, the third
            // food placed on a level goes to slot 2, over 0.5 seconds.
            foodHolder.transform.DOMove(levelFoodSpaces[levelIndex][levelEmptySpaceTracker[levelIndex]].transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                foodSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground3";

                levelSelected = null;
                foodSelected = null;

                // The slot counter advances only after the move completes.
                levelEmptySpaceTracker[levelIndex]++;

                if (GameEnd()) {
                    Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                } else {
                    canClick = true;
                }
            });
        } else {
            Debug.Log("Bad match");
            sManager.Play(BadFXClip);
            // The game ends with die(0) when the value returned by decreaseLifes is zero or less.
            // Otherwise only the selection is cleared.
            if (lifeHud.decreaseLifes() <= 0) {
                Debug.Log("END GAME BAD!");
                die(0);
            } else {
                levelSelected = null;
                foodSelected = null;
            }
        }
    }

    /// <summary>
    /// Returns true only when every level's filled count has reached its slot count. It indexes
    /// levelEmptySpaceTracker, which is sized by levels, so both arrays need the same length.
    /// </summary>
    bool GameEnd() {
        bool isEnd = true;
        for (int i = 0; i < levelFoodSpaces.Length; i++) {
            if (levelEmptySpaceTracker[i] < levelFoodSpaces[i].elements.Length) {
                isEnd = false;
                break;
            }
        }

        return isEnd;
    }

    /// <summary>
    /// Ends the game only after the closing particle effect reports it is done.
    /// </summary>
    void GoodEffectDone(ParticleSystemEvent target) {
        Debug.Log("END GAME GOOD");
        die(1);
    }
}

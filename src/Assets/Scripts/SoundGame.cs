/*
 * Runs a letter-matching round game: each round picks a letter and an image whose name starts with
 * it, shows that letter and a second letter on two panels in random order, slides the wing and
 * magnifiers in, and plays the image's word. Clicking a button checks its panel's letter against
 * the image name. A right answer slides the other magnifier away and then resets. A wrong answer
 * costs a life and resets at once. doReset hides everything and chains putQ, which ends the game
 * with die(1) after toAsk rounds. canClick gates answers and canPlaySound blocks overlapping voice
 * clips.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundGame : MainGameScript {

    Vector3 wingPosition = new Vector3(4.54f, 0.78f, 0f);
    Vector3[] magnifierPositions = { new Vector3(-6.65f, 0.31f, 0f), new Vector3(-6.65f, -2.94f) };
    Vector3 wingHiddenPosition = new Vector3(14.78f, 0.78f, 0f);
    /// <summary>
    /// Hidden positions share their y with the shown ones, so the tweens move only horizontally.
    /// </summary>
    Vector3[] magnifierHiddenPositions = { new Vector3(-14.04F, 0.31f, 0f), new Vector3(-14.04f, -2.94f) };

    public AudioClip GoodFX;
    public AudioClip BadFX;

    public AudioClip[] words;
    public AudioClip[] letterClips;

    public LifeHUD lifeHUD;
    public GameObject relistenBtn;



    public GameObject wing;
    public ObjectSequence wingImages;
    public GameObject[] magnifiers;
    public ObjectSequence[] letters;

    public GameObject[] buttons;
    /// <summary>
    /// Counts rounds shown, not correct answers: with 5, the sixth call to putQ ends the game.
    /// </summary>
    public int toAsk = 5;

    private Randomizer letterRandom;
    private Randomizer imageRandom;

    private bool canClick;
    private bool canPlaySound = true;

    private List<int> askedImages = new List<int>();

    private int asked;
    private bool isEnd;
    private int imageIndex;
    /// <summary>
    /// Index into letters[0].children, and also applied to letters[1], so both sequences must list
    /// their letters in the same order.
    /// </summary>
    private int corrrectLetter;

    SoundManager sManager;
    SoundClip GoodFXClip, BadFXClip;
    SoundClip[] allWords, letterSounds;

    private AudibleSound soundPlaying;

    void Start () {
        
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        // allWords is indexed like wingImages.children, and letterSounds like the letter
        // sequences' children.
        allWords = sManager.addSounds(words, sManager.getLayerByName("VOICE")).ToArray();
        letterSounds = sManager.addSounds(letterClips, sManager.getLayerByName("VOICE")).ToArray();

        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        imageRandom = new Randomizer(wingImages.children);
        letterRandom = new Randomizer(letters[0].children);
        // Everything starts at its hidden position so that putQ's tweens slide it into view.
        wing.transform.position = wingHiddenPosition;
        for (int i = 0; i < magnifiers.Length; i++)
        {
            GameObject mag = magnifiers[i];
            mag.transform.position = magnifierHiddenPositions[i];
        }
        putQ();

        foreach(GameObject button in buttons)
        {
            // buttons[i] answers for letters[i] and magnifiers[i].
            button.AddComponent<MouseEventSystem>().MouseEvent += doBiffaClick;
        }
        foreach (ObjectSequence seq in letters)
        {
            seq.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doMouseOver;
        }
    }

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick && canPlaySound)
            StartCoroutine(SaySound(0));
    }

    IEnumerator SaySound(int soundType, int letterIndex = 0)
    {
        // Voice clicks are ignored until the current clip's length has passed; soundType 0 plays
        // the current image's word, and any other value plays the given letter.
        canPlaySound = false;
        if (soundType == 0)
        {
            soundPlaying = sManager.Play(allWords[imageIndex]);
            yield return new WaitForSeconds(soundPlaying.Length);
            soundPlaying = null;
        }
        else
        {
            soundPlaying = sManager.Play(letterSounds[letterIndex]);
            yield return new WaitForSeconds(soundPlaying.Length);
            soundPlaying = null;
        }
        
        canPlaySound = true;
    }

    private void doMouseOver(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick && canPlaySound)
        {
            // Clicking a letter panel replays the sound of whichever letter it is showing.
            int index = (int)target.CurrentChildIndex;
            StartCoroutine(SaySound(1, index));
        }
    }

    private void doBiffaClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK && canClick)
        {
            int index = System.Array.IndexOf(buttons, target);
            // Assumes exactly two buttons: button 1 gives otherIndex 0, and any other index gives
            // 1.
            int otherIndex = (index == 0) ? 1 : 0;
            string letter = letters[index].CurrentChild.name;
            canClick = false;
            // Correct when the image's name begins with the name of the letter shown on the
            // clicked button's panel.
            if (wingImages.CurrentChild.name.StartsWith(letter))
            {
                Debug.Log("good click");
                sManager.Play(GoodFXClip);
                StartCoroutine(doGoodAnim(index, otherIndex));
            }
            else
            {
                Debug.Log("bad click");
                sManager.Play(BadFXClip);
                // When lives reach zero, isEnd makes doReset call die(0) instead of starting
                // another round.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    canClick = false;
                    isEnd = true;
                }
                doReset();
            }
        }
    }

    IEnumerator doGoodAnim(int index, int otherIndex)
    {
        // Only the unchosen magnifier leaves; the 1.4 s wait is twice its 0.7 s tween.
        magnifiers[otherIndex].transform.DOMove(magnifierHiddenPositions[otherIndex], 0.7f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1.4f);
        doReset();
    }

    void doReset()
    {
        if (isEnd)
        {
            Debug.Log("END GAME BAD!");
            die(0);
            return;
        }
        for (int i = 0; i < magnifiers.Length; i++)
        {
            magnifiers[i].transform.DOMove(magnifierHiddenPositions[i], 0.7f).SetEase(Ease.Linear);
        }
        // The next question starts only after the wing has finished hiding.
        wing.transform.DOMove(wingHiddenPosition, 0.8f).SetEase(Ease.Linear).OnComplete(putQ);
    }

    void putQ()
    {
        if(asked >= toAsk)
        {
            Debug.Log("end game good!");
            die(1);
            return;
        }
        corrrectLetter = letterRandom.getRandom();
        string letter = letters[0].children[corrrectLetter].name;
        // Blocking the correct index makes the second letter differ from the right one.
        Randomizer secondRandom = new Randomizer(letters[0].children);
        secondRandom.randomRule.addBlock(corrrectLetter);
        imageIndex = -1;
        // Draws again until the image index is not in askedImages and its name starts with the
        // chosen letter.
        while(imageIndex == -1)
        {
            imageIndex = imageRandom.getRandom(true);
            if (askedImages.Contains(imageIndex))
            {
                imageIndex = -1;
                continue;
            }
            else if (!wingImages.children[imageIndex].name.StartsWith(letter))
            {
                imageIndex = -1;
                continue;
            }
        }
        // A coin flip decides which panel shows the correct letter.
        float randomRandom = Random.Range(0f, 1f);
        if(randomRandom <= 0.5f)
        {
            letters[0].setCurrentChildIndex(corrrectLetter);
            letters[1].setCurrentChildIndex(secondRandom.getRandom());
        }
        else
        {
            letters[1].setCurrentChildIndex(corrrectLetter);
            letters[0].setCurrentChildIndex(secondRandom.getRandom());
        }
        wingImages.setCurrentChildIndex(imageIndex);
        Debug.Log("Good letter is: " + letter);
        for (int i = 0; i < magnifiers.Length; i++)
        {
            magnifiers[i].transform.DOMove(magnifierPositions[i], 0.7f).SetEase(Ease.Linear);
        }
        // Answers are accepted only once the wing has arrived.
        wing.transform.DOMove(wingPosition, 0.8f).SetEase(Ease.Linear).OnComplete(() => canClick = true);
        asked++;
        StartCoroutine(SaySound(0));
    }
}

/*
 * Runs a bowling round that asks the player to sort spoken words by syllable count. Start
 * registers the sounds, builds one word pool per syllable count and spawns three numbered balls;
 * putQ then picks a category and a word, plays the word's clip and enables clicks. A ball click
 * compares the ball's number with that category. A match runs doGoodAnim toward the pins; a
 * mismatch costs a life and runs doBadAnim toward a side target. Both animations destroy and
 * respawn the balls, then call putQ, until toAsk words are done (a win) or the lives run out (a
 * loss).
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;




public class BowlingGame : MainGameScript  {


    public AudioClip GoodFX;
    public AudioClip BadFX;
    public AudioClip bowlingFX;
    public LifeHUD lifeHUD;
    public MultiDimensionalSoundArray[] sounds;
    public GameObject relistenBtn;

    /// <summary>
    /// These three arrays become indexes 0, 1 and 2 of allWords. A word's category therefore equals
    /// its syllable count minus one, and it matches the number index given to the ball in that
    /// slot.
    /// </summary>
    public string[] oneSilableWords = { "apt", "am", "sport", "foc", "mar", "bec", "cal", "sac", "nor", "lac", "leu", "cioc", "ac", "mac", "bun", "doi", "oi", "cor", "cap", "mic" };
    public string[] twoSilableWords = { "floare", "soare", "cana", "apa", "bowling", "tenis", "fotbal", "tantar", "amar", "artar", "alun", "bine", "cocor", "ceapa", "rama", "rata", "casa", "pana", "bila", "portar" };
    public string[] threeSilableWords = { "maimuta", "unicorn", "papagal", "telefon", "padure", "ochelari", "crocodil", "masina", "paleta", "aragaz", "aparat", "butoane", "baloane", "balcoane", "cascador", "fotbalist", "tenismen", "casnica", "biliard", "invatat", "atacant", "mijlocas" };
    /// <summary>
    /// Number of words asked before putQ ends the game with die(1).
    /// </summary>
    public int toAsk = 7;

    public Transform[] ballPositions;
    public BowlingBall ballPrefab;

    public Animator pins;
    public SpriteRenderer ballHolder;

    public Transform[] badTargets;
    

    /// <summary>
    /// One ball per slot; fillBalls refills a slot only when it is null.
    /// </summary>
    private BowlingBall[] myBalls = new BowlingBall[3];
    /// <summary>
    /// Colour index for each slot, drawn once in Start so each slot keeps its colour across rounds.
    /// </summary>
    private int[] ballColors;
    /// <summary>
    /// False while a word clip plays, so the relisten button cannot start a second, overlapping
    /// clip.
    /// </summary>
    private bool canPlaySound = true;

    private bool canClick;

    private Randomizer catRandom;
    private Randomizer[] wordRandoms = new Randomizer[3];

    private int currentCat;

    private int badClickCount;

    private string[][] allWords;

    private int asked;

    private int currentWordIndex;

    private SoundManager sManager;

    private SoundClip GoodFXClip, BadFXClip, bowlingFXClip;
    private SoundClip[][] soundFXClips;

    private AudibleSound soundPlaying;

    /// <summary>
    /// Wrong ball numbers already clicked for the current word, so a repeat click on the same wrong
    /// ball costs no extra life.
    /// </summary>
    private List<int> badClicks;

    // Use this for initialization
    void Start () {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        bowlingFXClip = sManager.addSound(bowlingFX, "SFX");


        // Clips are indexed [category][word] like allWords. Each sounds entry must line up with
        // the word array of the same category, because SaySound uses the word index drawn from
        // that array.
        soundFXClips = new SoundClip[sounds.Length][];
        for (int i = 0; i < sounds.Length; i++)
        {
            soundFXClips[i] = new SoundClip[sounds[i].Length];
            for (int j = 0; j < soundFXClips[i].Length; j++)
            {
                soundFXClips[i][j] = sManager.addSound(sounds[i][j], "SFX");
            }
        }

        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;
        allWords = new string[][] { oneSilableWords, twoSilableWords, threeSilableWords };

        for (int i = 0; i < wordRandoms.Length; i++)
            wordRandoms[i] = new Randomizer(allWords[i]);

        catRandom = new Randomizer(0, 2);

        // Colours are picked once here, and fillBalls reuses them each time it respawns the balls.
        Randomizer ballRandom = new Randomizer(0, 2, false);
        ballColors = new int[] {
        ballRandom.getRandom(),
            ballRandom.getRandom(),
            ballRandom.getRandom()
        };
        Debug.Log(ArrayUtils.ArrayToString(ballColors));
        // The balls must exist before putQ enables clicks.
        fillBalls();
        putQ();


	}

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick && canPlaySound)
            StartCoroutine(SaySound());
    }

    IEnumerator SaySound()
    {
        canPlaySound = false;
        soundPlaying = sManager.Play(soundFXClips[currentCat][currentWordIndex]);
        // Keeps the flag down for the clip's length before relisten is allowed again.
        yield return new WaitForSeconds(soundPlaying.Length);
        soundPlaying = null;
        canPlaySound = true;
    }
    private void putQ()
    {
        // asked counts the words already posed. With toAsk 7, the seventh word takes asked from 6
        // to 7, and the next call ends the game as a win.
        if(asked >= toAsk)
        {
            Debug.Log("end game good!");
            die(1);
            return;
        }
        asked++;
        currentCat = catRandom.getRandom();
        currentWordIndex = wordRandoms[currentCat].getRandom();

        Debug.Log("Asking for:" + allWords[currentCat][currentWordIndex] + "from: " + currentCat);

        badClickCount = 0;

        // Stops a prompt that is still playing, along with its SaySound coroutine, and clears the
        // flag so the new word can be spoken at once.
        if (soundPlaying != null && soundPlaying.isPlaying)
        {
            soundPlaying.Stop();
            StopAllCoroutines();
            soundPlaying = null;
            canPlaySound = true;
        }

        StartCoroutine(SaySound());
        

        // A fresh list for each word, so wrong balls from the previous word can be clicked and
        // penalised again.
        badClicks = new List<int>();
        canClick = true;
    }

    void fillBalls()
    {
        for(int i = 0; i < myBalls.Length; i++)
        {
            // Only empty slots get a new ball, so the animations must null every slot they
            // destroy.
            if (myBalls[i] == null)
            {
                BowlingBall inst = Instantiate(ballPrefab);
                myBalls[i] = inst;
                inst.transform.position = ballPositions[i].position;
                // The number index is the slot index, which doBallClick compares with currentCat.
                inst.colorSequence.setCurrentChildIndex(ballColors[i]);
                inst.number.setCurrentChildIndex(i);
                inst.gameObject.AddComponent<BallMouseEvent>().MouseEvent += doBallClick;
            }
        }
        
    }

    private void doBallClick(BowlingBall target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK && canClick)
        {
            // The ball in slot n answers category n. Clicks stay blocked until the animation ends
            // by calling putQ.
            if (target.number.CurrentChildIndex == currentCat)
            {
                canClick = false;
                sManager.Play(GoodFXClip);
                Debug.Log("Good click");
                StartCoroutine(doGoodAnim(target));
            }
            else if(!badClicks.Contains((int)target.number.CurrentChildIndex))
            {
                // A wrong ball not clicked before for this word costs one life. Once decreaseLifes
                // reports zero or less, the game ends as a loss.
                badClicks.Add((int)target.number.CurrentChildIndex);
                canClick = false;
                StartCoroutine(doBadAnim(target));
                Debug.Log("Bad click");
                sManager.Play(BadFXClip);
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    die(0);
                    return;
                }
            }
           
        }
    }

    IEnumerator doGoodAnim(BowlingBall target)
    {
        // Tweening to white with zero alpha fades the sprites out.
        Color transparent = new Color(1f, 1f, 1f, 0f);
        foreach(BowlingBall ball in myBalls)
        {
            if(ball != target)
            {
                SpriteRenderer[] renders = ball.GetComponentsInChildren<SpriteRenderer>();
                foreach(SpriteRenderer render in renders)
                {
                    render.DOColor(transparent, 0.3f).SetDelay(0.3f);
                }

            }
        }
        // The fade waits 0.3 s and lasts 0.3 s, so 0.6 s lets it finish before the other balls are
        // destroyed.
        yield return new WaitForSeconds(0.6f);
        for(int i = 0; i < myBalls.Length; i++)
        {
            if(myBalls[i] != target)
            {
                Destroy(myBalls[i].gameObject);
                myBalls[i] = null;
            }
        }
        // Drops the chosen ball off screen, then puts it back at x 0, scaled down, and rolls it
        // toward the pins.
        target.transform.DOMoveY(-7.36f, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.6f);
        ballHolder.sortingLayerName = "Foreground5";
        target.transform.position = new Vector3(0, -7.36f, 0f);
        target.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        target.transform.DOMove(pins.transform.position, 0.7f).SetEase(Ease.Linear);
        target.number.gameObject.SetActive(false);
        target.doRoll();
        yield return new WaitForSeconds(0.5f);
        target.colorSequence.CurrentChild.GetComponent<SpriteRenderer>().DOColor(transparent, 0.4f);
        yield return new WaitForSeconds(0.1f);
        sManager.Play(bowlingFXClip);
        yield return new WaitForSeconds(0.1f);
        target.stopRoll();
        yield return new WaitForSeconds(0.1f);

        // Only the thrown ball is left here; destroying it empties every slot so fillBalls
        // rebuilds all three.
        for (int i = 0; i < myBalls.Length; i++)
        {
            if (myBalls[i] != null)
            {
                Destroy(myBalls[i].gameObject);
                myBalls[i] = null;
            }
        }

        ballHolder.sortingLayerName = "Foreground2";
        pins.Play("flyAway");
        yield return new WaitForSeconds(1f);
        // The balls are respawned and the pins reset before the next word is asked.
        fillBalls();
        pins.Play("idle");
        putQ();
    }

    IEnumerator doBadAnim(BowlingBall target)
    {
        Color transparent = new Color(1f, 1f, 1f, 0f);
        foreach (BowlingBall ball in myBalls)
        {
            if (ball != target)
            {
                SpriteRenderer[] renders = ball.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer render in renders)
                {
                    render.DOColor(transparent, 0.3f).SetDelay(0.3f);
                }

            }
        }
        yield return new WaitForSeconds(0.6f);
        for (int i = 0; i < myBalls.Length; i++)
        {
            if (myBalls[i] != target)
            {
                Destroy(myBalls[i].gameObject);
                myBalls[i] = null;
            }
        }
        target.transform.DOMoveY(-7.36f, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.6f);
        ballHolder.sortingLayerName = "Foreground5";
        target.transform.position = new Vector3(0, -7.36f, 0f);
        target.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        // Unity's integer Range excludes the upper bound, so the ball goes to badTargets 0 or 1.
        target.transform.DOMove(badTargets[UnityEngine.Random.Range(0,2)].position, 0.7f).SetEase(Ease.Linear);
        target.number.gameObject.SetActive(false);
        target.doRoll();
        yield return new WaitForSeconds(0.5f);
        target.colorSequence.CurrentChild.GetComponent<SpriteRenderer>().DOColor(transparent, 0.4f);
        yield return new WaitForSeconds(0.2f);
        target.stopRoll();
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < myBalls.Length; i++)
        {
            if (myBalls[i] != null)
            {
                Destroy(myBalls[i].gameObject);
                myBalls[i] = null;
            }
        }

        ballHolder.sortingLayerName = "Foreground2";
        // putQ reset the count to zero, so this miss makes it 1 and the else branch moves straight
        // to a new word. canClick is reopened only while the count stays below 1.
        badClickCount++;
        fillBalls();
        if(badClickCount < 1)
        {
            canClick = true; 
        }
        else
        {
            putQ();
        }
    }
}

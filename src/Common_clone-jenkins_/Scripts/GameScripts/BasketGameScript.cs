/*
 * Runs a listening quiz in which a spoken sound is matched to one of the balls at the bottom of
 * the screen. Start registers every clip with the SoundManager, hooks the click, button and
 * trigger events, stores each ball's start position and calls PutQ. PutQ picks an unused sound,
 * plays it, hides it on one random ball and fills the other balls with different images, then
 * BallsDisplay raises them. DoCheck scores a press on a check button: a right answer jumps that
 * ball into the basket and starts the next question, and a wrong one costs a life. canClick gates
 * all input, and isOK tells BallsDisplay whether to raise or drop the balls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Common;




/// <summary>
/// Check buttons, balls and their start positions are matched by index, so CheckButtons must have
/// at least as many entries as BottomImageSequence.
/// </summary>
public class BasketGame : MainGameScript
{

    [Tooltip("Here are placed the clips with numbers sounds")]
    public AudioClip[] ImageClips;              

    [Tooltip("Here are placed the clips with question image sounds")]
    public AudioClip[] BottomImageClips;

    [Tooltip("FX that plays when a button is clicked and it's correct")]
    public AudioClip GoodFX;                 

    [Tooltip("FX that plays when a button is clicked and it's incorrect")]
    public AudioClip BadFX;

    [Tooltip("The LifeHUD script")]
    public LifeHUD lifeHUD;                     //life script

    /// <summary>
    /// Child index of the correct image on its ball, which is also the index into ImageClipsFX of
    /// the sound being asked.
    /// </summary>
    [Tooltip("Index of the current question's sound")]
    public int GoodSoundIndex;                        //index of what to press

    [Tooltip("Play the sound when the current option is apasat (OLD)")]
    public GameObject RelistenBtn;

    [Tooltip("The images that are displayed at the bottom")]
    public ObjectSequence[] BottomImageSequence;      //images

    [Tooltip("The 3 check buttons in down-left corner")]
    public GameObject[] CheckButtons;           //all the checkButtons

    [Tooltip("The object that triggers the ChangeLayer action")]
    public GameObject CheangerWall;          //what changes the layer of base/Copaci

    /// <summary>
    /// Which ball (slot) holds the correct image in the current question.
    /// </summary>
    [Tooltip("Index of the clue image set as GoodImage")]
    private int GoodImageIndex;                       //the image to be pressed

    [Tooltip("Randomizes the GoodSoundIndex")]
    private Randomizer SoundRandom;                   //soundRandomizer

    [Tooltip("Randomizes the GoodImageIndex")]
    private Randomizer GoodImageRandom;               //goodImageRandom

    [Tooltip("Randomizes the question images")]
    private Randomizer BadImageRandom;                //badimagerandom

    [Tooltip("Holds the ImageSequences in place")]
    private Vector3[] BallsInitPositions;             

    [Tooltip("Holds the sounds for numbers")]
    private SoundManager sManager;                    

    [Tooltip("The dynamic sound clips for numbers")]
    private SoundClip[] ImageClipsFX;               

    [Tooltip("The dynamic sound clips for question images")]
    private SoundClip[] BottomImageClipsFX;

    [Tooltip("The dynamic sound clip for good fx")]
    private SoundClip GoodFXClip;

    [Tooltip("The dynamic sound clip for bad fx")]
    private SoundClip BadFXClip;

    /// <summary>
    /// Wrong presses in the current question; after two, the question is given up.
    /// </summary>
    private int BadClicksIndex;                       //the number of bad answers

    public bool canClick = false;
    /// <summary>
    /// True once the question is answered or given up, so BallsDisplay moves the balls down and
    /// then starts the next question instead of raising them.
    /// </summary>
    private bool isOK = false;

    [ReadOnly]
    [Tooltip("How many questions is asked")]
    public int Asked = 0;
	public int ToAsk;

    public float moveDuration;

    public float jumpDuration;
    public float jumpPower;

    private float xAngle;
    private float xBadAngle;

    /// <summary>
    /// A struct has value equality by default, so UsedImages.Contains finds an earlier entry with
    /// the same goodIndex even though each entry is a new instance.
    /// </summary>
    struct AllIndex
    {
        public int goodIndex;
    }

    /// <summary>
    /// Sounds already asked this game; it is never cleared, so no sound is asked twice.
    /// </summary>
    private List<AllIndex> UsedImages = new List<AllIndex>();
    /// <summary>
    /// Wrong images already placed in the current question; cleared by each PutQ so the wrong
    /// images on the balls differ from one another.
    /// </summary>
    private List<int> UsedBadImages = new List<int>();


    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        //addding and assigning sounds
        ImageClipsFX = new SoundClip[ImageClips.Length];
        BottomImageClipsFX = new SoundClip[BottomImageClips.Length];
        // Both clip arrays are filled in the same loop over ImageClips.Length, so BottomImageClips
        // needs at least that many entries.
        for (int i = 0; i < ImageClips.Length; i++)
        {
            ImageClipsFX[i] = sManager.addSound(ImageClips[i], "SFX");
            BottomImageClipsFX[i] = sManager.addSound(BottomImageClips[i], "SFX");
        }
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        //end sound

        SoundRandom = new Randomizer(0, 17, true);          //instantiation of all Randomizers
        GoodImageRandom = new Randomizer(0, BottomImageSequence.Length - 1, true);
        BadImageRandom = new Randomizer(0, 17, true);
        //end instantiation

        foreach (ObjectSequence bottomImage in BottomImageSequence)
            bottomImage.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += ClickTheBall;     //adds OnClickEvent to all BottomImageSequence


        foreach (GameObject checkButton in CheckButtons) //adds OnClick to all buttons
            checkButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoCheck;

        BallsInitPositions = new Vector3[BottomImageSequence.Length];       //setting up initial positions of all BottomImageSequence
        for (int i = 0; i < BallsInitPositions.Length; i++)
        {
            // The parent transform is what gets moved and scaled; the ObjectSequence is its child.
            BallsInitPositions[i] = BottomImageSequence[i].transform.parent.transform.position;
        }

        // When something enters this trigger, CosFront moves to a different sorting layer; PutQ
        // sets it back for each question.
        CheangerWall.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ChangeLayer;
        RelistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += SoundRelisten;

        PutQ();
    }

    /// <summary>
    /// Replays the question sound on mouse down, unless input is blocked or the sound is already
    /// playing.
    /// </summary>
    private void SoundRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick
            && !sManager.IsPlaying(ImageClipsFX[GoodSoundIndex]))
            sManager.Play(ImageClipsFX[GoodSoundIndex]);
    }

    private void ChangeLayer(ColliderEventSystem eventTarget, Collider2D other)
    {
        CosFront.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground3";
    }

    public GameObject CosFront;

    /// <summary>
    /// Builds one question and resets the per-question state. It is called by Start, by the
    /// right-answer jump callback and by BallsDisplay after a question ends.
    /// </summary>
    private void PutQ()
    {
        UsedBadImages.Clear();
        isOK = false;
        BadClicksIndex = 0;
        CosFront.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";

        AllIndex aux;
        // Draws until it gets a sound not in UsedImages.
        do
        {
            GoodSoundIndex = SoundRandom.getRandom(false);       //index of sound of the GoodImage
            aux = new AllIndex();
            aux.goodIndex = GoodSoundIndex;
        } while (UsedImages.Contains(aux));

        UsedImages.Add(aux);


        sManager.Play(ImageClipsFX[GoodSoundIndex]);

        GoodImageIndex = GoodImageRandom.getRandom(false);      //GoodImage
        // The correct ball shows the image whose child index equals the sound index, which is what
        // ties the spoken sound to the right ball.
        BottomImageSequence[GoodImageIndex].setCurrentChildIndex(GoodSoundIndex);
        Debug.Log("Good Image: " + BottomImageSequence[GoodImageIndex].CurrentChild.name);



        for (int i = 0; i < BottomImageSequence.Length; i++)
        {
            CheckButtons[i].gameObject.SetActive(true);
            // Undoes the 0.6 shrink from the previous question's jump at once (duration 0) and
            // puts the ball back at its start position.
            BottomImageSequence[i].transform.parent.transform.DOScale(1, 0);
            BottomImageSequence[i].transform.parent.transform.position = BallsInitPositions[i];
            if (i != GoodImageIndex)
            {
                // A wrong image must differ from the correct one and from the other wrong images
                // in this question.
                do
                {
                    BadImageIndex = BadImageRandom.getRandom(false);

                } while (UsedBadImages.Contains(BadImageIndex) || BadImageIndex == GoodSoundIndex);

                UsedBadImages.Add(BadImageIndex);
                BottomImageSequence[i].setCurrentChildIndex(BadImageIndex);
            }


            // Every ball goes on the same sorting layer; a wrongly pressed ball is later moved to
            // Foreground1.
            SpriteRenderer[] renderers = BottomImageSequence[i].transform.parent.GetComponentsInChildren<SpriteRenderer>();
            for ( int k = 0; k<renderers.Length; k++)
            {
                renderers[k].sortingLayerName = "Foreground2";
            }
        }

        StartCoroutine(BallsDisplay());
    }

    /// <summary>
    /// Moves the balls one after another: it waits 0.5 s and then starts each move 0.2 s after the
    /// previous one. With three balls, the last move starts 0.9 s after the call, and input comes
    /// back 0.2 s after that.
    /// </summary>
    private IEnumerator BallsDisplay()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < BottomImageSequence.Length; i++)
        {
                // When isOK is false the balls rise to y -3.33 with an overshoot; otherwise they
                // drop to -7.71, the same height the jumps land at.
                if (!isOK) BottomImageSequence[i].transform.parent.transform.DOMoveY(-3.33f, moveDuration).SetEase(Ease.OutBack);
                else BottomImageSequence[i].transform.parent.transform.DOMoveY(-7.71f, moveDuration).SetEase(Ease.InOutBack);

                yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.2f);

        // Only the drop path chains into the next question; PutQ clears isOK, and its own
        // BallsDisplay raises the new balls.
        if (isOK) PutQ();
        canClick = true;
    }

    /// <summary>
    /// Handles a press on a check button. The button's position in CheckButtons picks the ball it
    /// answers for.
    /// </summary>
    private void DoCheck(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            int index = System.Array.IndexOf(CheckButtons, target);     //index of the clicked button

            if (index == GoodImageIndex)                            //good one
            {
                canClick = false;

                // The x landing point of the jump depends on which of the three slots was pressed:
                // left slot 2.1, middle 0, right -2.1.
                switch(index)
                {
                    case 0: xAngle = 2.1f; break;
                    case 1: xAngle = 0; break;
                    case 2: xAngle = -2.1f; break;
                    default: return;
                }

                isOK = true;
                Debug.Log("Good!");
                sManager.Play(GoodFXClip);
                CheckButtons[index].gameObject.SetActive(false);

                // The other balls drop while the chosen one waits moveDuration, then shrinks to
                // 0.6 and jumps.
                for (int i = 0; i < BottomImageSequence.Length; i++)
                {
                    if (i != index)
                    {
                        BottomImageSequence[i].transform.parent.transform.DOMoveY(-7.71f, moveDuration).SetEase(Ease.InOutBack);
                    }
                }

                BottomImageSequence[index].transform.parent.transform.DOScale(0.6f, moveDuration).SetDelay(moveDuration);

                BottomImageSequence[index].transform.parent.transform
                    .DOJump(new Vector3(xAngle, -7.71f, 0), jumpPower, 0, jumpDuration)
                    .SetDelay(moveDuration).OnComplete(() =>
                    {
                        // When the jump ends, all balls go back to their start positions before
                        // the counter is checked. The game ends 0.5 s later once Asked reaches
                        // ToAsk.
                        for ( int i = 0; i < BottomImageSequence.Length; i++)
                        {
                            BottomImageSequence[i].transform.parent.transform.position = BallsInitPositions[i];
                        }
                        Asked++;

                        if (Asked >= ToAsk) Invoke("DoEndGame", 0.5f);
                        else PutQ();
                    });

            }
            else
            {
                canClick = false;

                BadClicksIndex++;

                switch (index)
                {
                    case 0: xBadAngle = 9f; break;
                    // With int arguments, Random.Range excludes its maximum, so this gives 0 or 1,
                    // and the middle ball flies left (-7) or right (7) with equal chance.
                    case 1: float newSignus = Random.Range(0, 2);

                        if (newSignus == 0) xBadAngle = -7;
                        else xBadAngle = 7;
                            break;

                    case 2: xBadAngle = -9f; break;
                    default: return;
                }




                SpriteRenderer[] renderers = BottomImageSequence[index].transform.parent.GetComponentsInChildren<SpriteRenderer>();
                for (int k = 0; k < renderers.Length; k++)
                {
                    renderers[k].sortingLayerName = "Foreground1";
                }


                CheckButtons[index].gameObject.SetActive(false);
                // The ball's button is hidden so it can't be pressed again. The wrong ball then
                // shrinks and jumps away after 0.3 s, with a lower arc than a right answer:
                // jumpPower 4 gives 4/2 + 1 = 3.
                BottomImageSequence[index].transform.parent.transform.DOScale(0.6f, moveDuration).SetDelay(0.3f);

                BottomImageSequence[index].transform.parent.transform
                    .DOJump(new Vector3(xBadAngle, -7.71f, 0), jumpPower / 2 + 1, 0, jumpDuration)
                    .SetDelay(0.3f).OnComplete(() =>
                    { 

                        CosFront.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                        // If the last life was lost during the jump, the callback stops here so
                        // input stays blocked.
                        if (gameIsDead) return;

                        // A second wrong press gives the question up: isOK makes BallsDisplay drop
                        // the balls and then call PutQ.
                        if (BadClicksIndex >= 2)
                        {
                            canClick = false;
                            BadClicksIndex = 0;
                            isOK = true;
                            StartCoroutine(BallsDisplay());
                        }
                        else canClick = true;
                    });



                sManager.Play(BadFXClip);

                // The life is taken at once, while the jump is still running.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");

                    die((int)END_GAME_STATUS.SUCCEED);
                    return;
                }
                Debug.Log("Bad!");
            }


        }
    }

    /// <summary>
    /// Called with a delay by Invoke, using its name, after the last question.
    /// </summary>
    private void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");

        die((int)END_GAME_STATUS.FAIL);
        canClick = false;
    }

    /// <summary>
    /// Plays the sound for the image that the clicked ball currently shows, selected by that ball's
    /// child index, unless that sound is already playing.
    /// </summary>
    private void ClickTheBall(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            int ind = System.Array.IndexOf(BottomImageSequence, target);
            int i = (int)BottomImageSequence[ind].CurrentChildIndex;
            if (!sManager.IsPlaying(BottomImageClipsFX[i]))
                sManager.Play(BottomImageClipsFX[i]);
        }
    }

    /// <summary>
    /// Scratch value used only while PutQ picks wrong images.
    /// </summary>
    private int BadImageIndex;
}

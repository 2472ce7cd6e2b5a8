/*
 * Runs a round-based listening game: each round drops a frame showing a picture, plays its prompt
 * clip, and lets the player open drawers to hear hint clips and press buttons to pick the answer.
 * Buttons and drawers are paired by array index, so a wrong button also locks its drawer. The
 * goodIndex and secondTarget values set in PutQ decide which hint each drawer plays and which
 * button wins. A correct pick raises the frame and either starts the next round through PutQ or
 * ends the game, while lost lives can end it early.
 */
using System;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Interface;
using UnityEngine;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;

public class DiminutiveIdentifying : MainGameScript
{
    /// <summary>
    /// Wraps a picture index so used pictures can be stored in a list; Contains compares the single
    /// field by value.
    /// </summary>
    public struct Index
    {
        public int index;
    }
    
    public AudioClip[] Clips;
    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;

    public LifeHUD lifeHUD;
    public ObjectSequence ImagesSequence;

    private Randomizer ImageRandom;
    /// <summary>
    /// Picture shown this round; it also picks the block of four clips in ClipsFX.
    /// </summary>
    private int imageIndex;

    private List<Index> UsedImages = new List<Index>();

    public Transform Cadru;
    
    public GameObject RelistenButton;
    public GameObject[] Buttons;
    public GameObject[] Pigeonholes;

    private int btnIndex;
    private int TargetIndex;

    /// <summary>
    /// Start of this picture's four-clip block: the prompt sits at the base, and the hints for the
    /// correct drawer, the second target and any other drawer sit at +1, +2 and +3.
    /// </summary>
    private int goodSoundIndex;
    private Randomizer GoodPingeonRandoml;
    /// <summary>
    /// Index of the correct button and drawer for this round.
    /// </summary>
    private int goodIndex;
    public bool canClick;
    public bool pingeonOpened;

    private Vector3[] SertarInitPosition;

    /// <summary>
    /// Indices of buttons already guessed wrong this round; their drawers are kept disabled when
    /// others are re-enabled.
    /// </summary>
    private List<int> ExpectedButtons = new List<int>();
    /// <summary>
    /// Drawer currently slid open, or -1 when none is open.
    /// </summary>
    private int lastIndex = -1;

    [ReadOnly]
    public int Asked;
    public int ToAsk;

    private SoundManager sManager;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;
    private SoundClip ClickFXClip;
    public SoundClip[] ClipsFX;

    private int secondTarget;

    private Vector3 mPosition;

    /// <summary>
    /// Offset a drawer slides by when opened; it is subtracted to open and added back to close.
    /// </summary>
    public float xIndex;
    public float yIndex; 

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        ClickFXClip = sManager.addSound(ClickFX, "SFX");

        ClipsFX = new SoundClip[Clips.Length];
        for (int i = 0; i < Clips.Length; i++)
        {
            ClipsFX[i] = sManager.addSound(Clips[i], "SFX");
        }



        // Pictures come from 0 to 6, matching the cases of the switch in PutQ.
        ImageRandom = new Randomizer(0, 6, true);
        GoodPingeonRandoml = new Randomizer(0, 2, true);    

        foreach (GameObject item in Buttons)
        {
             item.GetOrAddComponent<MouseEventSystem>().MouseEvent += ButtonHasClicked;
        }

        foreach (GameObject item in Pigeonholes)
        {
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += PigeonholesHasClicked;
        }
        RelistenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickToRelisten;

        // Rest positions are captured here, so a correct answer can slide every drawer back to
        // them.
        SertarInitPosition = new Vector3[Pigeonholes.Length];
        for (int i = 0; i < Pigeonholes.Length; i++)
        {
            SertarInitPosition[i] = Pigeonholes[i].transform.position;
        }

        PutQ();
    }

    void ClickToRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.up && canClick && !sManager.IsPlaying(ClipsFX[goodSoundIndex]))
        {
            sManager.Play(ClipsFX[goodSoundIndex]);
        }
    }

    void PutQ()
    {
        Index tempIndex;

        // Draws again until a picture not yet used in this game comes up, so no picture repeats.
        do
        {
            imageIndex = ImageRandom.getRandom(false);
            tempIndex = new Index() {index = imageIndex};
        } while (UsedImages.Contains(tempIndex));

        UsedImages.Add(tempIndex);

        ImagesSequence.setCurrentChildIndex(imageIndex); 

        // Each picture owns four consecutive clips, so the base is imageIndex times 4; for example
        // picture 3 gives prompt 12 and hints 13, 14 and 15.
        switch (imageIndex)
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
        }

        goodIndex = GoodPingeonRandoml.getRandom(false);
        // Drawer 0 wins → second target is drawer 1, otherwise drawer 0; for example goodIndex 2
        // gives secondTarget 0.
        switch (goodIndex)
        {
            case 0:
                secondTarget = 1;
                break;
            case 1:
                secondTarget = 0;
                break;
            case 2:
                secondTarget = 0;
                break;
        }
       
        // Clicks stay blocked until the frame has finished bouncing in, and the prompt plays only
        // then.
        Cadru.transform.DOMoveY(2.85f, 1.0f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            canClick = true;
            sManager.Play(ClipsFX[goodSoundIndex]);
        });

        foreach (GameObject button in Buttons)
        {
            button.GetComponent<CircleCollider2D>().enabled = true;
        }

        foreach (GameObject pigeonhole in Pigeonholes)
        {
            pigeonhole.GetComponent<BoxCollider2D>().enabled = true;
        }

        // Clears the previous round's open drawer and wrong guesses, since every collider was just
        // re-enabled.
        lastIndex = -1;
        ExpectedButtons.Clear();
    }

    void ButtonHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.up && canClick)
        {
            btnIndex = Array.IndexOf(Buttons, target);
            if (btnIndex == goodIndex)
            {
                // Blocks further clicks while the frame leaves; PutQ sets canClick again once the
                // next frame lands.
                canClick = false;
                sManager.Play(GoodFXClip);
                Debug.Log("Good!");
                Asked++;

                for (int i = 0; i < Pigeonholes.Length; i++)
                {
                    Pigeonholes[i].transform.DOMove(SertarInitPosition[i], 0.5f);
                }

                // The end check runs after the frame has moved out, so the next round or the
                // ending starts only once it is off screen.
                Cadru.transform.DOMoveY(7.6f, 1.0f).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    if (Asked >= ToAsk)
                    {
                        Invoke("DoEndGame", 0.5f);
                    }
                    else
                    {
                        PutQ();
                    }
                });
            }
            else
            {
                // A wrong button disables itself and the drawer with the same index for the rest
                // of the round.
                Buttons[btnIndex].GetComponent<CircleCollider2D>().enabled = false;
                Pigeonholes[btnIndex].GetComponent<BoxCollider2D>().enabled = false;

                ExpectedButtons.Add(btnIndex);

                Debug.Log("Bad!");
                sManager.Play(BadFXClip);
                // Losing the last life ends the game with 0, while the win path in DoEndGame
                // passes 1.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    die(0); // Bad
                }

            }
        }

    }

    void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        die(1);
    }

    void PigeonholesHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.up && canClick)
        {
            TargetIndex = Array.IndexOf(Pigeonholes, target);
            sManager.Play(ClickFXClip);
            PigeonholesTrasnform();

            // Clicks stay off until the drawer's slide tween finishes and its callback sets
            // canClick back to true.
            canClick = false;

            // The correct drawer is checked first, so the second-target hint plays only for a
            // drawer other than the correct one.
            if (TargetIndex == goodIndex)
            {
                sManager.Play(ClipsFX[goodSoundIndex + 1]);
            }
            else if (TargetIndex == secondTarget)
            {
                sManager.Play(ClipsFX[goodSoundIndex + 2]);
            }
            else
            {
                sManager.Play(ClipsFX[goodSoundIndex + 3]);
            }
        }
    }


    private void PigeonholesTrasnform()
    {
        mPosition = new Vector3(Pigeonholes[TargetIndex].transform.position.x-xIndex, Pigeonholes[TargetIndex].transform.position.y-yIndex, 0);

        Pigeonholes[TargetIndex].transform.DOMove(mPosition, 0.5f).OnComplete(() =>
        {
            canClick = true;
        });

        // An open drawer cannot be clicked again, so TargetIndex never equals lastIndex when the
        // drawer is opened by a click.
        Pigeonholes[TargetIndex].GetComponent<BoxCollider2D>().enabled = false;

        // Opening a different drawer closes the previous one, so at most one drawer stays open;
        // for example with lastIndex 1 and a click on 2, drawer 1 slides back and every drawer but
        // 2 and any wrongly guessed ones is re-enabled.
        if (TargetIndex != lastIndex)
        {
            if (lastIndex >= 0)
            {
                mPosition = new Vector3(Pigeonholes[lastIndex].transform.position.x + xIndex, Pigeonholes[lastIndex].transform.position.y+yIndex, 0);
                Pigeonholes[lastIndex].transform.DOMove(mPosition, 0.5f).OnComplete(() =>
                {
                    canClick = true;
                });
            }

            for (int i = 0; i < Pigeonholes.Length; i++)
            {
                if (!ExpectedButtons.Contains(i) && i != TargetIndex)
                {
                    Pigeonholes[i].GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }

        lastIndex = TargetIndex;
    }
}

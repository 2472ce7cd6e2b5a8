/*
 * Runs a shape-matching puzzle: one figure at a time is drawn at random and shown rotated. The
 * player turns it with the rotate button and clicks the puzzle piece it belongs to. A piece
 * matches when its shown child index equals the figure's and the figure's rotation rounds to a
 * multiple of 360. On a match the figure flies onto the piece, the piece fades in, and either the
 * next figure is drawn or die(1) runs once every piece is filled. A wrong click costs a life and
 * disables that piece's collider until the next rotation, and die(0) runs when lives reach zero.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using System;
using System.Collections.Generic;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils;
using DG.Tweening;

public class PuzzleBuilderGame : EduUtils.Interface.MainGameScript
{

    public AudioClip BadFx, GoodFX, clickFX;

    public EduUtils.GameUtil.LifeHUD lifeHud;

    public ObjectSequence FiguresSequence;

    public PuzzleLevelManager Manager;

    Randomizer FigureRandom;
    int FigureIndex;
    GameObject[] PuzzleObjects;
    ObjectSequence[] PuzzleChildFigures;

    public GameObject RotateButton;
    Transform rotObject;
    public bool canClick;
    
    /// <summary>
    /// Figure indices already drawn, so DoStart never draws one twice.
    /// </summary>
    List<int> UsedFigureIndex = new List<int>();
    /// <summary>
    /// Indices into PuzzleObjects of filled pieces, whose colliders stay off.
    /// </summary>
    List<int> ClickedFigures = new List<int>();

    SoundManager sManager;
    SoundClip BadFXClip, GoodFXClip, clickFXClip;
    
    void Start () {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        
        FigureRandom = new Randomizer(0,Manager.max,true);

        // PuzzleObjects[i] is the current child of PuzzleChildFigures[i]; the handlers rely on
        // this shared index through Array.IndexOf.
        PuzzleChildFigures = Manager.LevelSequence.CurrentChild.transform.GetComponentsInChildren<ObjectSequence>();
        PuzzleObjects = new GameObject[PuzzleChildFigures.Length];
        for (int i=0;i<PuzzleObjects.Length;i++)
        {
            PuzzleObjects[i] = PuzzleChildFigures[i].CurrentChild.gameObject;
        }

        foreach(GameObject figures in PuzzleObjects)
        {
            figures.GetOrAddComponent<MouseEventSystem>().MouseEvent += PuzzlePieceHasClicked;
        }
        RotateButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoFigureRotation;

        // The level's figure set is chosen before DoStart, which reads
        // FiguresSequence.CurrentChild.
        FiguresSequence.setCurrentChildIndex(Manager.LevelIndex);
        DoStart();
    }

    void DoStart()
    {
        do
        {
            // Draws again until it gets an index not yet in UsedFigureIndex.
            FigureIndex = FigureRandom.getRandom(false);
        } while (UsedFigureIndex.Contains(FigureIndex));
        UsedFigureIndex.Add(FigureIndex);

        FiguresSequence.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(FigureIndex);

        Vector3 tempVec = FiguresSequence.CurrentChild.transform.eulerAngles;
        float[] vecAngle = {-180f,-90f,90f,0f};
        // Random.Range with ints excludes its upper bound, so angleIn is 0, 1 or 2 and the figure
        // starts at -180, -90 or 90 degrees, never upright.
        int angleIn = UnityEngine.Random.Range(0,vecAngle.Length-1);
        tempVec.z = vecAngle[angleIn];
        FiguresSequence.CurrentChild.transform.eulerAngles = tempVec;

        // Clicks open only once the figure's sprite has faded in over 0.4 s.
        FiguresSequence.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().DOFade(1,0.4f).OnComplete(delegate {
            canClick = true;
        });

        rotObject = FiguresSequence.CurrentChild.transform;
    }

    void DoFigureRotation(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick == true) 
            {
                // canClick is off for the button's 0.15 s scale bounce, blocking piece clicks and
                // further turns.
                canClick = false;
                sManager.Play(clickFXClip);
                target.transform.DOScale(1.1f, 0.1f).SetEase(Ease.InOutCubic).OnComplete(delegate
                {
                    target.transform.DOScale(1f, 0.05f).SetEase(Ease.InOutCubic).OnComplete(delegate
                    {
                        canClick = true;
                    });
                });

                Vector3 tempVec = rotObject.transform.eulerAngles;
                // Each click turns the figure 90 degrees. Example: a figure placed at -90 reads
                // back as 270 from eulerAngles, so one click brings it to a multiple of 360, which
                // the match test accepts.
                tempVec.z += 90;
                tempVec.z = Geom.normalRotation(tempVec.z);
                rotObject.transform.eulerAngles = tempVec;

                // Turning re-enables the colliders that wrong clicks disabled, except on filled
                // pieces.
                for (int i = 0; i < PuzzleObjects.Length; i++)
                {
                    if (ClickedFigures.Contains(i) == false)
                    {
                        PuzzleObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
                    }
                }

            }
        }
    }

    void PuzzlePieceHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick == true)
        {
            int targetIndex = Array.IndexOf(PuzzleObjects, target);
            int indexCurPuzzle = (int) PuzzleChildFigures[targetIndex].CurrentChildIndex;
            int indexFigure = (int) FiguresSequence.CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex;
            float figRot = FiguresSequence.CurrentChild.transform.eulerAngles.z;
            // Rounding lets an angle such as 359.6 count as 360.
            if (indexCurPuzzle == indexFigure && Math.Round(figRot) % 360 == 0)
            {
                Debug.Log("Good!");
                canClick = false;
                ClickedFigures.Add(targetIndex);

                ObjectSequence leftChild = FiguresSequence.CurrentChild.GetComponent<ObjectSequence>();
                leftChild.CurrentChild.transform.DOScale(1,0.5f);
                PuzzleObjects[targetIndex].GetComponent<PolygonCollider2D>().enabled = false;
                leftChild.CurrentChild.transform.DOMove(PuzzleChildFigures[targetIndex].CurrentChild.transform.position, 0.5f, false).OnComplete(delegate {
                    sManager.Play(GoodFXClip);
                    // The moving figure is hidden by scaling it to 0, and the piece's sprite is
                    // shown by an instant fade to full opacity.
                    leftChild.CurrentChild.transform.DOScale(0,0);
                    PuzzleChildFigures[targetIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1,0);
                    // After the last piece, DoEndGame runs 0.5 s later. Otherwise DoStart draws
                    // the next figure after 0.6 s, and canClick stays off until that figure's fade
                    // ends.
                    if (ClickedFigures.Count >= PuzzleChildFigures.Length)
                    {
                        Invoke("DoEndGame", 0.5f);
                    }
                    else 
                    {
                        Invoke("DoStart",0.6f);
                    }
                });

            }
            else
            {
                sManager.Play(BadFXClip);
                // The wrong piece's collider stays disabled until DoFigureRotation turns it back
                // on.
                PuzzleObjects[targetIndex].GetComponent<PolygonCollider2D>().enabled = false;
                Debug.Log("Bad!");
                if (lifeHud.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    die(0);
                }
            }
        }
    }

    void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        die(1);
    }
    
   
}

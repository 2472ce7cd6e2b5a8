/*
 * Runs a maze game in which the player clicks the correct marker in each level, and a monkey then
 * walks that level's path. DoStart hooks clicks on the current level's markers. A wrong marker
 * loses its collider and costs a life; the right one hides all markers and starts StartMove.
 * StartMove tweens the monkey point by point and calls itself when each tween completes. It then
 * pans the camera to the next level and calls DoStart again, or ends the game as a win after the
 * last level.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using Random = UnityEngine.Random;


public class LabirintMonkeyGame : MainGameScript {

    public AudioClip GoodFX;
    public AudioClip BadFX;
    public EduUtils.GameUtil.LifeHUD lifeHUD;
    public GameObject[] Levels;
    public Camera cam;
    public Transform Monkey;
    private TimeCalculator timeCalc;
    public float MoveSpeed;
    private int levelIndex;
    public bool canClick = true;
    /// <summary>
    /// Index of the path point the monkey is walking to; -1 means it has not started the current
    /// level's path.
    /// </summary>
    private int index = -1;
    private LevelManagerClass lvl;

    private SoundManager sManager;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;

    

    void Start () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        timeCalc = new TimeCalculator(MoveSpeed);
        DoStart();
	}
	
	void DoStart () {
        
        lvl = Levels[levelIndex].GetComponent<LevelManagerClass>();
        foreach (GameObject balize in lvl.Balize)
        {
            balize.GetOrAddComponent<MouseEventSystem>().MouseEvent += BalizaClickEvent;
        }
        canClick = true;
    }

    private void BalizaClickEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            int balizaIndex = System.Array.IndexOf(lvl.Balize, target);
            if (balizaIndex == lvl.goodBalizaIndex)
            {
                canClick = false;
                sManager.Play(GoodFXClip);
                Debug.Log("Good Click");
                foreach (GameObject balize in lvl.Balize)
                {
                    balize.SetActive(false);
                }
                StartMove();
            }
            else
            {
                // Disabling the collider stops the same wrong marker from being clicked and
                // charged again.
                lvl.Balize[balizaIndex].GetComponent<PolygonCollider2D>().enabled = false;
                Debug.Log("Bad Click");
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

    void StartMove()
    {
        // After the last point the next level begins. DoStart runs 1.2 s later, after the 1 s
        // camera pan has finished.
        if (index >= lvl.Points.Length - 1)
        {
            levelIndex++;
            index = -1;
            if(levelIndex >= Levels.Length)
            {
                Invoke("DoEndGame", 1f);
            }
            else
            {
                cam.transform.DOMoveX(Levels[levelIndex].transform.position.x, 1f);
                Invoke("DoStart", 1.2f);
            }
        }
        else
        {
            index++;
            Monkey.transform.LookAt2D(lvl.Points[index].position);
            // The tween time comes from timeCalc, built from MoveSpeed in Start, for the distance
            // to the next point.
            float time = timeCalc.calcTime(Monkey.transform.position, lvl.Points[index].transform.position);
            Monkey.transform.DOMove(lvl.Points[index].position, time).SetEase(Ease.Linear).OnComplete(StartMove);
        }
    }

    void DoEndGame()
    {
        canClick = false;
        Debug.Log("END GAME GOOD!");
        die(1);
    }
}

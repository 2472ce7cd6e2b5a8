/*
 * Runs a matching game styled as a football match, in which the player pairs icons on left-side
 * and right-side players against a timer bar. putQ places five pairs by putting a drawn icon index
 * on a random left player and that index plus one on a random right player. doImageClick keeps one
 * selected player in currentSelected and compares the next click with it; a match passes a ball to
 * the enemy goal and scores, and a mismatch costs a life. When the bar fills, timerDone has the
 * enemies pass the ball into the player's goal, which costs a life and restarts the bar. The first
 * five goals lead to a second half with a shorter timer, and five more end the game.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Common;


public class FootballGame : MainGameScript
{

    //clicks
    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;
    public AudioClip[] sounds; //sfx

    /// <summary>
    /// Seconds the bar takes to fill. It starts at 20 and is set to 15 by doReset;
    /// increaseScorePlayer also uses it to tell the first half from the second.
    /// </summary>
    float timerDuration = 20;

    //hud
    public LifeHUD lifeHUD;





    //TimeCalculator
    TimeCalculator tCalc = new TimeCalculator(1, 0.1f);

    //buttons
    public GameObject[] relistenBtns;

    //players
    public FootballPlayer[] playerLeft;
    public FootballPlayer[] playerRight;

    //enemys
    public FootballPlayer[] enemyLeft;
    public FootballPlayer[] enemyRight;

    //all
    FootballPlayer[] allPlayer;
    FootballPlayer[] allEnemy;

    //timer
    public ScalingBar bar;

    //ball
    public GameObject ballPrefab;
    public Transform ballTargetAtPlayer;
    public Transform ballTargetAtEnemy;

    public Transform ballSpawnPlayer;
    public Transform ballSpawnEnemy;

    /// <summary>
    /// The running bar tween, killed when the player scores or loses so the enemy shot does not
    /// fire.
    /// </summary>
    Tween currentTimer;


    Randomizer imageRandom;
    bool canClick;

    public ObjectSequence playerScore;
    public ObjectSequence enemyScore;

    public SpriteRenderer overlay;

    FootballPlayer currentSelected;

    //clicks
    SoundManager sManager;
    SoundClip GoodFXClip;
    SoundClip BadFXClip;
    SoundClip ClickFXClip;
   
    //audio
    SoundClip[] soundFXClips;
    AudibleSound soundToSay;

   
    /// <summary>
    /// False while a relisten sound is playing, so presses can't start overlapping copies.
    /// </summary>
    bool canPlaySound = true;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        ClickFXClip = sManager.addSound(ClickFX, "SFX");

        soundFXClips = new SoundClip[sounds.Length];
        for ( int i = 0; i < sounds.Length;i++)
        {
            soundFXClips[i] = sManager.addSound(sounds[i], "SFX");
        }

        foreach (GameObject relistenBtn in relistenBtns)
        {
            relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenBtnsClicked;
        }

        allPlayer = ArrayUtils.Concat<FootballPlayer>(playerLeft, playerRight);
        allEnemy = ArrayUtils.Concat<FootballPlayer>(enemyLeft, enemyRight);

        // Draws icon indices from the children of the first left player's icon; the same draw is
        // used for all players.
        imageRandom = Randomizer.CreateRandomizer<ParRule>(playerLeft[0].icon.children, false);

        putAvatars();

        putQ();
        startTimer();

        foreach (FootballPlayer p in allPlayer)
        {
            // Click handlers are added after putQ, on each player's objectHolder; doImageClick
            // looks up the FootballPlayer on that object's parent.
            p.objectHolder.AddComponent<MouseEventSystem>().MouseEvent += doImageClick;
        }
    }

    /// <summary>
    /// A relisten button's index is used as an index into allPlayer, so relistenBtns must be
    /// ordered like the combined array built in Start.
    /// </summary>
    void RelistenBtnsClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick && canPlaySound)
        {
            int index = Array.IndexOf(relistenBtns, target);
            StartCoroutine(SaySound((int)allPlayer[index].icon.CurrentChildIndex));
        }
    }

    /// <summary>
    /// Blocks further relisten presses for the clip's length and then allows them again.
    /// </summary>
    IEnumerator SaySound(int soundIndex)
    {
        canPlaySound = false;
        soundToSay = sManager.Play(soundFXClips[soundIndex]);
        yield return new WaitForSeconds(soundToSay.Length);
        soundToSay = null;
        canPlaySound = true;

    }

    /// <summary>
    /// The first click selects a player and a click on the same player deselects it. A click on a
    /// second player compares the two icon names up to the first '_', so names such as "cat_1" and
    /// "cat_2" form a pair.
    /// </summary>
    void doImageClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            FootballPlayer targetPlayer = target.transform.parent.gameObject.GetComponent<FootballPlayer>();

            if (currentSelected == null)
            {
                sManager.Play(ClickFXClip);
                currentSelected = targetPlayer;
                targetPlayer.Select(true);
            }
            else if (currentSelected == targetPlayer)
            {
                sManager.Play(ClickFXClip);
                targetPlayer.Select(false);
                currentSelected = null;
            }else if( targetPlayer.icon.CurrentChild.name.Split('_')[0] == currentSelected.icon.CurrentChild.name.Split('_')[0])
            {
                //disable input
                canClick = false;
                sManager.Play(GoodFXClip);

                Debug.Log("good click!");

                //kill timer
                currentTimer.Kill();

                //play score animation
                GameObject ball =  Instantiate(ballPrefab);
                ball.transform.position = ballSpawnPlayer.position;

                // The ball visits the two matched players from left to right: the one with the
                // smaller x first.
                Transform playerBallTarget = currentSelected.transform.position.x < target.transform.position.x ? currentSelected.transform: target.transform;
                Transform playerBallTarget2 = currentSelected.transform.position.x < target.transform.position.x ? target.transform : currentSelected.transform;

                float t1 = tCalc.calcTime(ball.transform.position, playerBallTarget.position);
                float t2 = tCalc.calcTime(playerBallTarget.position, playerBallTarget2.position);
                float t3 = tCalc.calcTime(playerBallTarget2.position, ballTargetAtEnemy.position);

                // Hiding both players' objectHolders takes the matched pair out of play. Five
                // pairs give five goals, so the board is empty when the score reaches 5.
                currentSelected.objectHolder.SetActive(false);
                targetPlayer.objectHolder.SetActive(false);

                ball.transform.DOMove(playerBallTarget.position, t1).SetEase(Ease.Linear);
                // The three legs are chained with delays of t1 and t1 + t2, so each starts when
                // the previous one ends.
                ball.transform.DOMove(playerBallTarget2.position, t2).SetEase(Ease.Linear).SetDelay(t1);
                ball.transform.DOMove(ballTargetAtEnemy.position, t3).SetEase(Ease.Linear).SetDelay(t1 + t2).OnComplete(() =>
                {
                    Destroy(ball);
                    canClick = true;

                    increaseScorePlayer();

                });



                    currentSelected = null;
            }
            else
            {
                sManager.Play(BadFXClip);
                // bad click!
                Debug.Log("bad click, take life!");
                // A wrong pair clears the selection, so the next click starts a new pair.
                currentSelected.Select(false);
                currentSelected = null;
                //take life
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    currentTimer.Kill();
                    canClick = false;
                    die((int)END_GAME_STATUS.SUCCEED);
                }
            }
        }
    }

    /// <summary>
    /// The score display's child index is the goal count. At 5 goals, a timerDuration of 20 means
    /// the first half, so the screen fades to black and doReset starts the second half; a second
    /// time at 5 goals ends the game.
    /// </summary>
    void increaseScorePlayer()
    {
        playerScore.CurrentChildIndex++;

        if (playerScore.CurrentChildIndex >= 5)
        {
            if (timerDuration == 20)
            {
                overlay.DOColor(Color.black, 0.7f).OnComplete(doReset);
            }
            else
            {
                currentTimer.Kill();
                canClick = false;
                Debug.Log("end game good");
                die((int)END_GAME_STATUS.FAIL);
            }
        }
        else
        {
            startTimer();
        }
         
    }

    /// <summary>
    /// Runs while the screen is black: it resets both scores, shortens the timer, brings every
    /// player back unselected and places new pairs. It fades back in before starting the bar.
    /// </summary>
    void doReset()
    {
        playerScore.setCurrentChildIndex(0);
        enemyScore.setCurrentChildIndex(0);

        timerDuration = 15;

        foreach (FootballPlayer player in allPlayer)
        {
            player.objectHolder.SetActive(true);
            player.Select(false);
        }

        putQ();
        overlay.DOColor(new Color(0, 0, 0, 0), 0.7f).OnComplete(startTimer).SetDelay(0.2f);
    }


    /// <summary>
    /// The life is taken before the enemy score goes up; if it was the last life, the function
    /// returns and the enemy score is not changed.
    /// </summary>
    void increaseScoreEnemy()
    {
        Debug.Log("Take life!");
        sManager.Play(BadFXClip);
        //take life
        if (lifeHUD.decreaseLifes() <= 0)
        {
            Debug.Log("END GAME BAD!"); 
            canClick = false;
            die((int)END_GAME_STATUS.SUCCEED);
            return;
        }

        enemyScore.CurrentChildIndex++;
    }

    /// <summary>
    /// Player avatars are drawn from child indices 2 to 11 and enemy avatars from 12 to 14.
    /// </summary>
    void putAvatars()
    {
        Randomizer playerRan = new Randomizer(2, 11);
        Randomizer enemyRan = new Randomizer(12, 14 ,true);
        foreach (FootballPlayer pp in allPlayer)
        {
            pp.avatars.setCurrentChildIndex(playerRan.getRandom(false));
        }
        foreach (FootballPlayer pe in allEnemy)
        {
            pe.avatars.setCurrentChildIndex(enemyRan.getRandom(false));
        }
    }

    /// <summary>
    /// Resets the bar and tweens it linearly from 0 to 100 over timerDuration; with 20 s that is 5
    /// points per second. When it fills, timerDone runs the enemy shot.
    /// </summary>
    void startTimer()
    {
        bar.precentage = 0;
        currentTimer = DOTween.To(() => getPrecentage(), (x) => setPrecentage(x), 100, timerDuration).SetEase(Ease.Linear).OnComplete(()=>
        {
            timerDone();
        });
    }



    /// <summary>
    /// The shot goes from the enemy spawn to a random right-side enemy, then to a random left-side
    /// enemy, then into the player's goal. Each leg is timed with tCalc and chained with delays.
    /// </summary>
    void timerDone()
    {
        Randomizer rightRan = new Randomizer(enemyRight);
        Randomizer leftRan = new Randomizer(enemyLeft);
        //disable input
        canClick = false;
        // shoot
        GameObject ball = Instantiate(ballPrefab);
        ball.transform.position = ballSpawnEnemy.position;


        Transform r1 = enemyRight[rightRan.getRandom(false)].transform;
        Transform r2 = enemyLeft[leftRan.getRandom(false)].transform;



        float moveTime1 = tCalc.calcTime(ball.transform.position, r1.position);
        float moveTime2 = tCalc.calcTime(r1.position, r2.position);
        float moveTime3 = tCalc.calcTime(r2.position, ballTargetAtPlayer.position);

        ball.transform.DOMove(r1.position, moveTime1).SetEase(Ease.Linear);
        ball.transform.DOMove(r2.position, moveTime2).SetEase(Ease.Linear).SetDelay(moveTime1);
        ball.transform.DOMove(ballTargetAtPlayer.position, moveTime3).SetEase(Ease.Linear).SetDelay(moveTime1 + moveTime2).OnComplete(() =>
        {
            Destroy(ball);
            canClick = true;
            increaseScoreEnemy();
            // The bar is restarted only while the game is still running, since increaseScoreEnemy
            // may have just ended it.
            if (!gameIsDead) startTimer();
        });
    }

    float getPrecentage()
    {
        return bar.precentage;
    }

    void setPrecentage(float value)
    {
        bar.precentage = value;
    }

    /// <summary>
    /// Places five pairs and opens input. Each draw puts index nr on a random left player and nr +
    /// 1 on a random right player, one draw per side each time.
    /// </summary>
    void putQ()
    {
        //initialize icon randomizers
        Randomizer playR = new Randomizer(playerRight);
        Randomizer playL = new Randomizer(playerLeft);
        for (int i = 0; i < 5; i++)
        {
            
            int nr = imageRandom.getRandom(false);
            int inv = nr +1;
            playerLeft[playL.getRandom(false)].icon.setCurrentChildIndex(nr);

            playerRight[playR.getRandom(false)].icon.setCurrentChildIndex(inv);

        }

        canClick = true;
    }
}

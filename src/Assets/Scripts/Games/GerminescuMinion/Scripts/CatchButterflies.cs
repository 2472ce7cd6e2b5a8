/*
 * Runs a catching game in which holding the mouse button grows a bubble that follows the cursor,
 * and releasing the button, or letting the bubble grow past full scale, pops it. On a pop, the
 * flies whose colliders touch the bubble's collider are gathered. If two or more are caught and
 * all share the same name prefix, they are destroyed, the progress bar grows one step per fly, and
 * the same number of new flies spawns at random spawn points. Once the bar reaches full width, the
 * remaining fly tweens are killed and die(1) ends the game.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Interface;

public class CatchButterflies : MainGameScript {
    
    public AudioClip GoodFX;
    SoundClip GoodFXClip;

    EduUtils.Sound.SoundManager sManager;

    public int fliesNeededToWin = 30;
    public float minNewFlyX = -9.0f;
    public float maxNewFlyX = 9.0f;
    public float minNewFlyY = -5.0f;
    public float maxNewFlyY = 5.0f;

    public ParticleSystemCleaner spoofEffectPrefab;

    public GameObject bubble;
    public CircleCollider2D bubbleCollider2D;

    public CircleCollider2D[] startingFlies;
    public GameObject[] flyPrefabs;

    public Transform progressBar;

    public Transform[] spawnPoints;
    EduUtils.GameUtil.Randomizer rndSpawnPoint;

    /// <summary>
    /// Set to false after every pop, so a button still held down cannot regrow the bubble until a
    /// fresh press.
    /// </summary>
    public bool canClick = false;
    float bubbleIncreaseAmount;
    Vector3 mousePos;

    /// <summary>
    /// Live set of catchable flies. It starts as startingFlies and is kept in step with every
    /// destroy and spawn.
    /// </summary>
    List<CircleCollider2D> flies; 

    float progressBarIncreaseAmount;

    bool isEndGame = false;

    // Use this for initialization
    void Start () {
        EduUtils.Sound.SoundManager.reset();

        sManager = EduUtils.Sound.SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");

        rndSpawnPoint = new EduUtils.GameUtil.Randomizer(spawnPoints, true);

        // At zero scale the bubble catches nothing until the button is held.
        bubble.transform.localScale = Vector3.zero;

        // With 30 flies needed, each caught fly adds 1/30 of the bar's full width.
        progressBarIncreaseAmount = 1.0f / fliesNeededToWin;

        flies = new List<CircleCollider2D>();
        for (int i = 0; i < startingFlies.Length; i++) {
            flies.Add(startingFlies[i]);
        }

        PutQ();
    }

    void PutQ() {
        canClick = true;
    }
	
    // Update is called once per frame
	void Update () {
        if (isEndGame == true)
            return;

        // After a pop, Update does nothing until a new press. That press re-enables input, and the
        // same frame goes on to move and grow the bubble.
        if (canClick == false) {
            if (Input.GetMouseButtonDown(0)) {
                canClick = true;
            } else {
                return;
            }            
        } else {
            if (Input.GetMouseButtonUp(0)) { //On UP - pop bubble & destroy flies inside
                BubblePop();
                return;
            }
        }        

        // The z coordinate is forced to 0 so the bubble stays on the same 2D plane as the fly
        // colliders.
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0.0f;        
        bubble.transform.position = mousePos;


        if (Input.GetMouseButton(0)) { //On DOWN - increase scale           
            // The bubble grows by 0.5 per second, so from zero it pops by itself after about two
            // seconds of holding.
            bubbleIncreaseAmount = bubble.transform.localScale.x + (Time.deltaTime * 0.5f);
            if (bubbleIncreaseAmount > 1.0f) {
                BubblePop();
            } else {
                bubble.transform.localScale = new Vector3(bubbleIncreaseAmount, bubbleIncreaseAmount, bubbleIncreaseAmount);
            }
        }
    }

    void BubblePop() {
        canClick = false;

        Instantiate(spoofEffectPrefab, bubble.transform.position, Quaternion.identity);
        // The contact test runs while the bubble still has its popped size. Its scale is reset
        // only afterwards.
        GetFliesInBubble();        

        //reset for next time
        bubble.transform.localScale = Vector3.zero;
    }

    void GetFliesInBubble() {
        //check collision
        List<CircleCollider2D> fliesInsideList = new List<CircleCollider2D>();
        foreach (CircleCollider2D fly in flies) {
            if (fly.IsTouching(bubbleCollider2D))
                fliesInsideList.Add(fly);
        }


        //check how many
        if (fliesInsideList.Count >= 2) {
            //check if they are the same type
            bool isSame = true;
            
            // A fly's type is its name up to the first underscore, so "Red_1" and "Red_2" match,
            // while "Red_1" and "Blue_1" do not.
            string prefabName = fliesInsideList[0].name.Split('_')[0];
            for (int i = 1; i < fliesInsideList.Count; i++) {
                if (fliesInsideList[i].name.Split('_')[0] != prefabName) {
                    isSame = false;
                    break;
                }
            }

            if (isSame == true) {
                sManager.Play(GoodFXClip);


                // The count is captured before the flies are removed, so the same number is
                // respawned.
                int fliesCount = fliesInsideList.Count;

                //increase progress
                //if all done endGame - Good
                float newProgressBarScale = progressBar.localScale.x + (progressBarIncreaseAmount * fliesCount);

                // The clamp makes the exact comparison with 1.0 below reachable. For example,
                // 29/30 plus 2/30 overshoots and becomes 1.
                if (newProgressBarScale > 1.0f)
                    newProgressBarScale = 1.0f;

                progressBar.localScale = new Vector3(newProgressBarScale, 1.0f, 1.0f);


                //destroy, so if i'm going to just remove them and add new ones,
                //they would not get in the bubble, since the bubble is collected as a list all at once
                foreach (CircleCollider2D fly in fliesInsideList) {
                    flies.Remove(fly);
                    Destroy(fly.gameObject);
                }

                if (newProgressBarScale == 1.0f) {
                    isEndGame = true;
                    Debug.Log("END GAME GOOD");

                    // Stops the DOTween tweens on the surviving flies before the game ends.
                    foreach (CircleCollider2D fly in flies) {
                        fly.transform.DOKill();
                    }

                    die(1);
                } else {
                    //instantiate new flies that have not been caught
                    for (int i = 0; i < fliesCount; i++) {
                        // Each new fly gets a random prefab and a spawn point from rndSpawnPoint.
                        // Adding it to flies makes it catchable on later pops.
                        GameObject newFly = Instantiate(flyPrefabs[Random.Range(0, flyPrefabs.Length)], spawnPoints[rndSpawnPoint.getRandom()].position, Quaternion.identity);
                        flies.Add(newFly.GetComponent<CircleCollider2D>());
                    }
                }
            }
        }
    }
}

/*
 * Runs an ambulance race in which progress along a DOTween tween with id "trace" fills a scaling
 * bar, while holding the mouse on the "up_arrow" or "down_arrow" objects steers the ambulance.
 * Each trigger contact on the ambulance costs a life after a delay, then swaps the obstacle for an
 * effect. Running out of lives calls die(0). DoEndGame stops steering, drives the ambulance to the
 * hospital and calls die(1) shortly after it arrives. Start must look up mainTween before Update
 * reads it.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class AmbulanceRaceGame : EduUtils.Interface.MainGameScript
{
    public AudioClip BadFx;
    public AudioClip GoodFX;

    public EduUtils.GameUtil.LifeHUD lifeHud;

    public EduUtils.Visual.ParticleSystemCleaner PoofExplosion;
    public EduUtils.Visual.ParticleSystemCleaner WatherFX;

    public GameObject[] Arrows;
    public GameObject Ambulance;
    public EduUtils.Characters.ArrowKeyMover Mover;
    public EduUtils.Visual.ScalingBar Barr;
    Tween mainTween;

    public float delay;

    public Transform Hospital;

    //Clipuri
    EduUtils.Sound.SoundManager sManager;
    EduUtils.Sound.SoundClip BadFXClip;
    EduUtils.Sound.SoundClip GoodFXClip;

    //Kick start
    void Start()
    {
        //init audio
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();

        //populate the sound class
        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");

        // GetOrAddComponent makes sure the ambulance has a collider event source, so every trigger
        // entry starts DoObstacleEffect.
        Ambulance.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerEntered += ObstacleTriggerEntered;

        // Only the first tween tagged "trace" is used, and Update reads its elapsed percentage
        // every frame.
        mainTween = DOTween.TweensById("trace")[0];
    }

    void ObstacleTriggerEntered(EduUtils.Events.ColliderEventSystem eventTarget, Collider2D other)
    {
        StartCoroutine(DoObstacleEffect(other));
    }

    IEnumerator DoObstacleEffect(Collider2D other)
    {
        // Each trigger entry starts its own coroutine, so two entries within the delay each cost a
        // life.
        yield return new WaitForSeconds(delay);

        sManager.Play(BadFXClip);
        // The returned value is treated as the remaining lives. At zero or below the game ends and
        // the obstacle is left in place.
        if (lifeHud.decreaseLifes() <= 0)
        {
            //GAME END BAD -------------------
            Debug.Log("END GAME BAD!");
            die(0);
            yield break;
        }

        // Only an obstacle named exactly "wather" gets the water effect; any other name gets the
        // poof.
        if (other.gameObject.name == "wather")
        {
            Instantiate(WatherFX, other.transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(PoofExplosion, other.transform.position, Quaternion.identity);
        }
        Destroy(other.gameObject);
    }

    public void DoEndGame()
    {
        //GAME END SUCCESS -------------------
        sManager.Play(GoodFXClip);
        Mover.canMove = false;
        // The target is offset 1.5 left and 1.7 below the hospital with z set to 0, so a hospital
        // at (10, 2) gives (8.5, 0.3, 0). The move lasts 2 seconds.
        Ambulance.transform.DOMove(new Vector3(Hospital.transform.position.x - 1.5f, Hospital.transform.position.y - 1.7f, 0), 2f).OnComplete(() =>
        {
            // Invoke by name reaches the private End 0.5 seconds after arrival, so the game ends
            // about 2.5 seconds after DoEndGame.
            Invoke("End", 0.5f);
        });
    }

    private void End()
    {
        Debug.Log("END GAME GOOD!");
        die(1);
    }

    void Update()
    {
        // Once the bar goes above 99.5 the else branch keeps it pinned at 100. For example, 0.996
        // elapsed writes 99.6, and the next frame snaps it to 100.
        if (Barr.precentage <= 99.5f)
        {
            Barr.precentage = mainTween.ElapsedPercentage(true) * 100;
        }
        else
        {
            Barr.precentage = 100;
        }

        // GetMouseButton stays true while the button is held, so the ambulance moves again on
        // every frame.
        if (Input.GetMouseButton(0))
        {
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // A zero-direction ray acts as a point test for whatever collider is under the cursor.
            RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector2.zero);

            if (hit.collider == null)
                return;

            if (hit.collider.gameObject.name == "up_arrow")
            {
                Mover.moveUp();
            }
            if (hit.collider.gameObject.name == "down_arrow")
            {
                Mover.moveDown();
            }
        }
    }
}

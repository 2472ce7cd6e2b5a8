/*
 * Runs a first-aid clicker in which every ObjectSequence shows one child: nrOfGoodItems randomly
 * picked sequences draw it from the (0, 13) index pool and the rest from the (14, 25) pool. A
 * mouse-down on a child whose name starts with "good" shrinks it, destroys its parent and spawns
 * an effect, while other children only log. Each child reacts to its first click only. The game
 * ends with die(1) once enough good effects have finished.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MedicalClicker : EduUtils.Interface.MainGameScript
{
    public EduUtils.Visual.ObjectSequence[] allObjects;
    public EduUtils.Visual.ParticleSystemCleaner goodEffectPrefab;

    private EduUtils.GameUtil.Randomizer goodRandom, badRandom;

    public int nrOfGoodItems = 4;

    List<GameObject> alreadyClicked;
    int goodClicks;

    void Start()
    {
        goodRandom = new EduUtils.GameUtil.Randomizer(0, 13, false);
        badRandom = new EduUtils.GameUtil.Randomizer(14, 25, false);
        putQ();
    }

    void putQ()
    {
        //generate the good item indexies
        EduUtils.GameUtil.Randomizer goodItemIndexies = new EduUtils.GameUtil.Randomizer(allObjects, false);
        List<EduUtils.Visual.ObjectSequence> goodItemsObjects = new List<EduUtils.Visual.ObjectSequence>();
        // Contains below treats this list as a set, so at most nrOfGoodItems sequences draw from
        // the good pool.
        for (int i = 0; i < nrOfGoodItems; i++)
        {
            goodItemsObjects.Add(allObjects[goodItemIndexies.getRandom(false)]);
        }

        foreach (var item in allObjects)
        {
            if (goodItemsObjects.Contains(item))
            {
                item.setCurrentChildIndex(goodRandom.getRandom(false));
            }
            else
            {
                item.setCurrentChildIndex(badRandom.getRandom(false));

            }
            // The handler is attached only to the child currently shown.
            item.CurrentChild.AddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += doObjectClick;
        }
        alreadyClicked = new List<GameObject>();
    }

    void doObjectClick(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.Down && !alreadyClicked.Contains(target))
        {
            // Good or bad is decided by the name prefix alone, not by which index pool chose the
            // child.
            if (target.name.StartsWith("good"))//good
            {
                StartCoroutine(doDestroy(target));

                Debug.Log("good click!");

                // Good clicks are counted when the effect finishes rather than at the click, so
                // the game ends only after the last effect completes.
                Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity).ParticleSystemDone += goodEffectDone;

            }
            else
            {
                Debug.Log("bad click!");
            }

            // Good and bad targets are both recorded, so every child ignores any later click.
            alreadyClicked.Add(target);
        }
    }

    void goodEffectDone(EduUtils.Events.ParticleSystemEvent target)
    {
        goodClicks++;
        // With nrOfGoodItems at 4, the fourth finished effect calls die(1).
        if (goodClicks >= nrOfGoodItems)
        {
            Debug.Log("end game good!");
            die(1);
        }
    }

    IEnumerator doDestroy(GameObject target)
    {
        target.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.3f);
        // The parent is destroyed after the 0.3 second shrink, which removes the whole sequence.
        Destroy(target.transform.parent.gameObject);
    }
}

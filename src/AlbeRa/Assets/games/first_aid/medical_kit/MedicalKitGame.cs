/*
 * Runs a round-based picking game in which each round fills every slot in ObSequence with a good
 * item (four distinct slots) or a bad one, each drawn at random without repeats, and hooks each
 * shown item to ObjectHasClicked. Clicking a good item plays its sound and voice, tweens its slot
 * into the Kit and counts it. Once all four are collected, Asked grows, and either DoStart begins
 * a new round or DoEndGame calls die(1). Clicking a bad item disables it and costs a life, and
 * die(0) is called when no lives remain. canClick blocks input during animations and round
 * changes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MedicalKitGame : EduUtils.Interface.MainGameScript
{
    public AudioClip[] VoicesFX;

    public AudioClip BadFx;
    public AudioClip GoodFX;

    public EduUtils.GameUtil.LifeHUD lifeHud;

    public GameObject Kit;

    public GameObject ScalingScreen;

    public EduUtils.Visual.ObjectSequence[] ObSequence;
    /// <summary>
    /// GoodObRandom picks the good item variant, BadObRandom the bad variant, and GoodPosRandom
    /// which slots hold good items.
    /// </summary>
    EduUtils.GameUtil.Randomizer GoodObRandom, BadObRandom, GoodPosRandom;

    int obIndex;
    int goodObIndex, badObIndex;

    int maxGoodObjects;

    /// <summary>
    /// Counts good items whose collect animation has finished this round, and is compared with
    /// GoodPositions.Count to close the round.
    /// </summary>
    int CollectedObjectIndex;

    public bool canClick = true;
    /// <summary>
    /// Slot indexes that hold a good item this round, filled with four distinct values in DoStart.
    /// </summary>
    List<int> GoodPositions = new List<int>();
    List<int> BadObIndexes = new List<int>();

    GameObject[] ObjectArray;

    [ReadOnly]
    public int Asked;
    public int ToAsk;

    //Clips
    EduUtils.Sound.SoundManager sManager;
    EduUtils.Sound.SoundClip BadFXClip;
    EduUtils.Sound.SoundClip GoodFXClip;

    EduUtils.Sound.SoundClip[] VoicesFXClips;

    /// <summary>
    /// Good variants already used this round, wrapped in Index so the repeat check compares
    /// goodIndex by value.
    /// </summary>
    List<Index> UsedIndexes = new List<Index>();

    /// <summary>
    /// Counts good clicks when they happen rather than when their animation ends, so the last
    /// animation can see that the fourth item was already picked.
    /// </summary>
    int maxSelectedObjects;
    /// <summary>
    /// Length of the last voice clip played, used as the wait before the next round starts or the
    /// game ends.
    /// </summary>
    float delay;

    void Start()
    {
        //init audio
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();

        //populate the sound class
        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");

        VoicesFXClips = new EduUtils.Sound.SoundClip[VoicesFX.Length];

        for (int i = 0; i < VoicesFX.Length; i++)
        {
            VoicesFXClips[i] = sManager.addSound(VoicesFX[i], "SFX");
        }

        GoodObRandom = new EduUtils.GameUtil.Randomizer(0, 13, true);
        BadObRandom = new EduUtils.GameUtil.Randomizer(0, 11, true);

        GoodPosRandom = new EduUtils.GameUtil.Randomizer(0, ObSequence.Length - 1, true);

        ObjectArray = new GameObject[ObSequence.Length];

        DoStart();
    }

    void DoStart()
    {
        // Emptying the per-round lists keeps the repeat checks below limited to this round's
        // picks.
        GoodPositions.Clear();
        UsedIndexes.Clear();
        BadObIndexes.Clear();

        CollectedObjectIndex = 0;
        // Draws four distinct slots, so ObSequence needs at least four entries or this loop cannot
        // finish.
        for (int i = 0; i < 4; i++)
        {
            do
            {
                obIndex = GoodPosRandom.getRandom(false);
            } while (GoodPositions.Contains(obIndex));

            GoodPositions.Add(obIndex);
        }

        for (int i = 0; i < ObSequence.Length; i++)
        {
            // Resets the slot to its resting scale at once, undoing the shrink to 0 that a
            // collected slot got last round.
            ObSequence[i].transform.DOScale(0.9f, 0);

            if (GoodPositions.Contains(i))
            {
                // Child 0 of a slot is its nested good-item sequence, and child 1 (below) is the
                // bad-item sequence.
                ObSequence[i].setCurrentChildIndex(0);
                EduUtils.Visual.ObjectSequence goodSequence = ObSequence[i].CurrentChild.GetComponent<EduUtils.Visual.ObjectSequence>();

                Index index;
                do
                {
                    goodObIndex = GoodObRandom.getRandom(false);
                    index = new Index { goodIndex = goodObIndex };
                } while (UsedIndexes.Contains(index));
                UsedIndexes.Add(index);
                goodSequence.setCurrentChildIndex(goodObIndex);
                // Stores the shown leaf object, which is the same object the click handler
                // receives as target.
                ObjectArray[i] = goodSequence.CurrentChild.gameObject;
            }
            else
            {
                ObSequence[i].setCurrentChildIndex(1);
                EduUtils.Visual.ObjectSequence badSequence = ObSequence[i].CurrentChild.GetComponent<EduUtils.Visual.ObjectSequence>();
                // Redraws until the bad variant is unused, so no two bad slots show the same item.
                do
                {
                    badObIndex = BadObRandom.getRandom(false);
                } while (BadObIndexes.Contains(badObIndex));

                BadObIndexes.Add(badObIndex);
                badSequence.setCurrentChildIndex(badObIndex);
                ObjectArray[i] = badSequence.CurrentChild.gameObject;
            }
        }

        foreach (GameObject item in ObjectArray)
        {
            item.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += ObjectHasClicked;
        }

        // Fades the cover sprite out over 0.5 s after a 0.3 s delay, and allows clicks only once
        // the fade completes.
        ScalingScreen.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetDelay(0.3f).OnComplete(() => { canClick = true; });
    }

    private void ObjectHasClicked(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.Down && canClick)
        {
            // Maps the clicked object back to its slot index.
            int index = System.Array.IndexOf(ObjectArray, target);

            // Whether an item is good is read from its name containing "good", not from
            // GoodPositions.
            if (ObjectArray[index].name.Contains("good"))
            {
                // Blocks further clicks until this item's tween chain finishes.
                canClick = false;
                maxSelectedObjects++;
                Debug.Log("Good!");
                sManager.Play(GoodFXClip);
                target.GetComponent<PolygonCollider2D>().enabled = false;
                target.GetComponent<SpriteRenderer>().sortingOrder = 2;
                // The parent is the good-item sequence, so this equals the goodObIndex chosen in
                // DoStart, and VoicesFX needs an entry for every such index; for example, variant
                // 5 plays VoicesFXClips[5].
                int voiceIndex = (int)target.transform.parent.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChildIndex;
                sManager.Play(VoicesFXClips[voiceIndex]);
                delay = VoicesFXClips[voiceIndex].Clip.length;
                // Pops the item to 1.1, then moves its slot (the grandparent, an ObSequence entry)
                // to the Kit after 0.2 s, then shrinks the slot to 0.
                target.transform.DOScale(1.1f, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    GameObject gTarget = target.transform.parent.transform.parent.gameObject;
                    Vector3 pos = gTarget.transform.position;
                    gTarget.transform.DOMove(Kit.transform.position, 0.5f).SetDelay(0.2f).OnComplete(() =>
                    {
                        gTarget.transform.DOScale(0, 0.3f).OnComplete(() =>
                    {
                        // After the fourth good click (maxSelectedObjects is 4), input stays off
                        // through the round change.
                        if (maxSelectedObjects > 3)
                        {
                            canClick = false;
                        }
                        else
                        {
                            canClick = true;
                        }
                        CollectedObjectIndex++;
                        // The slot goes back to its start position still at scale 0, so it stays
                        // hidden until DoStart rescales it.
                        gTarget.transform.position = pos;
                        // With four good slots, the fourth finished animation closes the round:
                        // CollectedObjectIndex 4 >= Count 4.
                        if (CollectedObjectIndex >= GoodPositions.Count)
                        {
                            Asked++;

                            maxSelectedObjects = 0;

                            //END LEVEL GOOD--------------------------
                            Debug.Log("END ...Load Next!");

                            // Both branches wait for the voice clip (delay). On restart, the cover
                            // fades back in after 1 s, so DoStart's fade-out reveals the new
                            // layout.
                            if (Asked >= ToAsk)
                            {
                                canClick = false;
                                Invoke("DoEndGame", delay);
                            }
                            else
                            {
                                ScalingScreen.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetDelay(1f);
                                Invoke("DoStart", delay);
                            }
                        }
                    });
                    });
                });
            }
            else
            {
                // Disabling the collider stops the same bad item from costing more than one life.
                target.GetComponent<PolygonCollider2D>().enabled = false;
                Debug.Log("Bad!");
                sManager.Play(BadFXClip);
                // decreaseLifes returns the lives left, and zero or less ends the game with
                // die(0).
                if (lifeHud.decreaseLifes() <= 0)
                {
                    //END GAME BAD--------------------------
                    Debug.Log("END GAME BAD!");
                    die(0);
                }
            }
        }
    }

    void DoEndGame()
    {
        canClick = false;
        Debug.Log("END GAME GOOD!");
        die(1);
    }

    /// <summary>
    /// Holds a good variant index, and List.Contains compares goodIndex by value.
    /// </summary>
    public struct Index
    {
        public int goodIndex;
    }
}

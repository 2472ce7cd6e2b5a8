/*
 * Runs a round-based fruit game in which each round gives every entry in Fruits a random fruit
 * variant. Two or three fruits are marked good by setting their sign sequence to child 0 with a
 * unique letter, and the rest get child 1 with a unique sign. DisplayFruits raises the fruits to
 * random heights before clicks are allowed, and FruitHasClicked removes good fruits and costs a
 * life for any other. When all good fruits are found, Asked grows, and either UndisplayFruits
 * lowers the fruits and restarts DoStart or DoEndGame calls die(1). Running out of lives calls
 * die(0).
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmartFruitGame : EduUtils.Interface.MainGameScript
{
    public EduUtils.GameUtil.LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;
    public EduUtils.Visual.ObjectSequence[] Fruits;

    /// <summary>
    /// Chooses the local Y that each fruit rises to in DisplayFruits.
    /// </summary>
    EduUtils.GameUtil.Randomizer PosRandom;
    float yPos;

    EduUtils.GameUtil.Randomizer FruitRandom;
    int fruitIndex;

    GameObject[] FruitChild;

    /// <summary>
    /// Number of good fruits this round, set in DoStart to 2 or 3.
    /// </summary>
    public int maxGoodFruits;

    EduUtils.GameUtil.Randomizer GoodFruitPosition;
    int goodPositionIndex;

    EduUtils.GameUtil.Randomizer GoodLetterRandom;
    int LetterIndex;
    EduUtils.Visual.ObjectSequence GoodFruitSequence;
    /// <summary>
    /// Good fruits clicked this round, and reaching maxGoodFruits ends the round.
    /// </summary>
    public int FruitsFoundIndex;

    //Clipuri
    EduUtils.Sound.SoundManager sManager;
    EduUtils.Sound.SoundClip goodFXClip, badFXClip;

    public bool CanClick;
    /// <summary>
    /// Per-round repeat checks: letters on good fruits, good positions as plain ints for the fill
    /// loop, signs on the other fruits, and good positions wrapped in Index.
    /// </summary>
    List<int> UsedLetterIndex = new List<int>();
    List<int> UsedFurits = new List<int>();
    List<int> UsedSigns = new List<int>();
    List<Index> UsedIndex = new List<Index>();

    [ReadOnly]
    public int Asked;
    public int ToAsk;

    //Kick start
    private void Start()
    {
        //init audio
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();

        //populate the sound class
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        PosRandom = new EduUtils.GameUtil.Randomizer(4, 10, true);

        FruitRandom = new EduUtils.GameUtil.Randomizer(0, 7, true);

        GoodFruitPosition = new EduUtils.GameUtil.Randomizer(0, 5, true);

        GoodLetterRandom = new EduUtils.GameUtil.Randomizer(0, 12, true);

        DoStart();
    }

    private void DoStart()
    {
        FruitsFoundIndex = 0;

        UsedFurits.Clear();
        UsedIndex.Clear();
        UsedLetterIndex.Clear();
        UsedSigns.Clear();

        FruitChild = new GameObject[Fruits.Length];

        //populate the gameobjetcs
        for (int i = 0; i < Fruits.Length; i++)
        {
            // Restores full scale at once, because found fruits were shrunk to 0.
            Fruits[i].transform.DOScale(1, 0);

            // Fruit variants may repeat across entries; only letters and signs are kept unique.
            fruitIndex = FruitRandom.getRandom(false);
            Fruits[i].setCurrentChildIndex(fruitIndex);

            FruitChild[i] = Fruits[i].CurrentChild.gameObject;
        }

        //add the mouse event to the child
        foreach (GameObject item in FruitChild)
        {
            item.GetComponent<PolygonCollider2D>().enabled = true;
            // UndisplayFruits destroyed the previous component, so from the second round on this
            // adds a fresh one holding a single handler.
            item.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += FruitHasClicked;
        }

        // The int overload of Random.Range excludes its upper bound, so this yields 2 or 3.
        maxGoodFruits = Random.Range(2, 4);

        //put good items
        for (int i = 0; i < maxGoodFruits; i++)
        {
            goodPositionIndex = GoodFruitPosition.getRandom(false);
            Index index = new Index { index = goodPositionIndex };
            // Redraws until the position is new, so maxGoodFruits distinct fruits become good.
            while (UsedIndex.Contains(index))
            {
                goodPositionIndex = GoodFruitPosition.getRandom(false);
                index = new Index { index = goodPositionIndex };
            }
            UsedIndex.Add(index);

            //get the good sequence
            GoodFruitSequence = Fruits[goodPositionIndex].CurrentChild.transform.GetChild(0).transform.GetChild(0).GetComponent<EduUtils.Visual.ObjectSequence>();
            GoodFruitSequence.setCurrentChildIndex(0);
            EduUtils.Visual.ObjectSequence ColorSequence = GoodFruitSequence.CurrentChild.GetComponent<EduUtils.Visual.ObjectSequence>();

            do
            {
                LetterIndex = GoodLetterRandom.getRandom(false);
            } while (UsedLetterIndex.Contains(LetterIndex));

            ColorSequence.setCurrentChildIndex(LetterIndex);

            UsedLetterIndex.Add(LetterIndex);
            UsedFurits.Add(goodPositionIndex);
        }

        //populate the empty fruits
        //index 1 for others
        for (int i = 0; i < Fruits.Length; i++)
        {
            // Each fruit not picked above gets a non-good sign (child 1) with a distinct value
            // from 0 to 20, so at most 21 such fruits can be filled.
            if (!UsedFurits.Contains(i))
            {
                EduUtils.Visual.ObjectSequence objectSequence = Fruits[i].CurrentChild.transform.GetChild(0).transform.GetChild(0).GetComponent<EduUtils.Visual.ObjectSequence>();
                objectSequence.setCurrentChildIndex(1);

                int index = 0;

                do
                {
                    index = Random.Range(0, 21);
                } while (UsedSigns.Contains(index));

                EduUtils.Visual.ObjectSequence ColorSequence = objectSequence.CurrentChild.GetComponent<EduUtils.Visual.ObjectSequence>();
                ColorSequence.setCurrentChildIndex(index);

                UsedSigns.Add(index);

            }
        }

        SetPosition();
    }

    void SetPosition()
    {
        StartCoroutine(DisplayFruits());
    }



    IEnumerator DisplayFruits()
    {
        // Waits 0.5 s, then raises the fruits one by one, 0.1 s apart. Clicks stay off until every
        // fruit has started moving.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < Fruits.Length; i++)
        {
            yPos = PosRandom.getRandom(false);

            Fruits[i].transform.DOLocalMoveY(yPos, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);
        }
        CanClick = true;
    }

    void FruitHasClicked(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.Down && CanClick)
        {
            int index = System.Array.IndexOf(FruitChild, target);
            CanClick = false;

            // Reads the sign sequence that DoStart set, where child index 0 means good and any
            // other index means bad.
            EduUtils.Visual.ObjectSequence sign = FruitChild[index].transform.GetChild(0).transform.GetChild(0).GetComponent<EduUtils.Visual.ObjectSequence>();
            int indexSign = (int)sign.CurrentChildIndex;
            switch (indexSign)
            {
                case 0:
                    sManager.Play(goodFXClip);
                    // Shrinks the whole fruit entry, which DoStart later rescales to 1.
                    FruitChild[index].transform.parent.transform.DOScale(0, 0.3f).SetEase(Ease.InOutBack);
                    FruitChild[index].GetComponent<PolygonCollider2D>().enabled = false;
                    FruitsFoundIndex++;
                    // Re-enabled at once because no animation gates the next click, unless the
                    // round ends just below.
                    CanClick = true;
                    if (FruitsFoundIndex >= maxGoodFruits)
                    {
                        //END LEVEL GOOD--------------------------
                        Asked++;
                        CanClick = false;
                        Debug.Log("END LEVEL!");

                        // On the final round, die(1) is called after 1 s; otherwise the fruits are
                        // lowered and a new round starts.
                        if (Asked >= ToAsk)
                        {
                            Invoke("DoEndGame", 1f);
                        }
                        else
                        {
                            StartCoroutine(UndisplayFruits());
                        }
                    }
                    break;
                default:
                    FruitChild[index].GetComponent<PolygonCollider2D>().enabled = false;
                    sManager.Play(badFXClip);
                    Debug.Log("Bad!");
                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        //END GAME BAD--------------------------
                        Debug.Log("END GAME BAD!");
                        die(0);
                    }
                    else
                    {
                        // Clicks resume only while lives remain.
                        CanClick = true;
                    }
                    break;
            }
        }
    }
    IEnumerator UndisplayFruits()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < Fruits.Length; i++)
        {
            Fruits[i].transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InOutBack);
            yield return new WaitForSeconds(0.1f);
        }
        // Destroying each MouseEventSystem drops the handler, so DoStart's GetOrAddComponent
        // subscribes FruitHasClicked once per round.
        foreach (GameObject item in FruitChild)
        {
            Destroy(item.GetComponent<EduUtils.Events.MouseEventSystem>());
        }
        // The new round starts 1 s after the last lowering tween has been started.
        Invoke("DoStart", 1f);
    }

    void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        die(1);
    }

    /// <summary>
    /// Holds a fruit position, and List.Contains compares index by value.
    /// </summary>
    public struct Index
    {
        public int index;
    }
}

/*
 * Runs a tap-the-objects round. Start picks one level at random, avoiding the one shown last time,
 * and activates it. Each of its children gets a mouse handler. Releasing on a child whose name
 * starts with "good" costs a life, once per object. Any other child is hidden and counted, and a
 * particle effect replaces it; when that effect finishes, the win is checked.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Common;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class BooringBathroom : MainGameScript {

    /// <summary>
    /// Static, so it outlives a reload of the scene; -1 means no level has been shown yet.
    /// </summary>
    private static int lastLevelIndex = -1;
    public AudioClip BadFx;
    public AudioClip GoodFX;

    public LifeHUD lifeHud;
    public ParticleSystemCleaner goodClickEffect;

    public GameObject[] levels;

    private int neededClicks;
    private int goodClickCount;

    /// <summary>
    /// Objects that already cost a life, so repeated taps on one of them are ignored.
    /// </summary>
    private List<GameObject> badClicks = new List<GameObject>();

    #region Sound logic
    private SoundManager sManager;
    private SoundClip BadFXClip;
    private SoundClip GoodFXClip;
    #endregion


    private void Start ()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");

        Randomizer levelRandomizer = new Randomizer(levels, false);

        if (lastLevelIndex != -1)
        {
            levelRandomizer.randomRule.addBlock(lastLevelIndex);
        }
        lastLevelIndex = levelRandomizer.getRandom(false);
        levels[lastLevelIndex].SetActive (true);
        // The win target is the level's child count minus four; for example, 10 children need 6
        // counted taps.
        neededClicks = levels[lastLevelIndex].transform.childCount - 4;
        foreach (Transform item in levels [lastLevelIndex].transform) {
			item.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += doItemClick;
		}

	}
		
	private void doItemClick(GameObject target, MouseEventType type)
	{
		switch (type) {
		case (MouseEventType.up):
			if (target.name.StartsWith ("good"))
            {
                if (!badClicks.Contains(target))
                {
                    badClicks.Add(target);
                    Debug.Log("Bad click!");

                    sManager.Play(BadFXClip);

                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(0); // Bad
                    }
                }
			} else {
				sManager.Play(GoodFXClip);
				target.SetActive (false);
				goodClickCount++;
                ParticleSystemCleaner tempPs = Instantiate(goodClickEffect, target.transform.position, Quaternion.identity);
                tempPs.ParticleSystemDone += checkEndGame;
              
			}
			break;
		}
	}

	/// <summary>
	/// Runs when a spawned effect finishes, so the win waits for an effect rather than being
	/// declared at the tap itself.
	/// </summary>
	private void checkEndGame(ParticleSystemEvent target)
	{
		if (goodClickCount == neededClicks)
        {
            Debug.Log("end game good!");
			die (1); // Good
		}
	}
}

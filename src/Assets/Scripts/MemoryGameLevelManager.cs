/*
 * Hosts a sequence of MemoryGame levels. The difficulty selector's event sets the starting index,
 * and renderLevel replaces any current instance with a fresh copy of that prefab, subscribing to
 * its completion and sound events. Sound codes 0, 1 and 2 play the bad, good and click clips.
 * After levelsToSolve completions, die(1) ends the game.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.SceneManagement;
using EduUtils.Visual;
using EduUtils.Common;
using EduUtils.Interface;


 public class MemoryGameLevelManager : MainGameScript {

	public AudioClip BadFx;
	SoundClip BadFXClip;

	public AudioClip GoodFX;
	SoundClip GoodFXClip;

	public AudioClip clickFX;
	SoundClip clickFXClip;

	public int levelsToSolve = 3;

	// Use this for initialization
	void Start () {	
		SoundManager.reset();

		sManager = SoundManager.getInstance();

		BadFXClip = sManager.addSound(BadFx, "SFX");
		
		GoodFXClip = sManager.addSound(GoodFX, "SFX");

		clickFXClip = sManager.addSound(clickFX, "SFX");

		selector.LevelSelcted += Selector_LevelSelcted;
	}

	public GradiDificultySelector selector;

	public MemoryGame[] levels;

	int currentLevelIndex = 0;
	int completedLevels = 0;

	MemoryGame currentLevel = null;

	private SoundManager sManager;


	void Selector_LevelSelcted()
	{
		currentLevelIndex = selector.selectedLevel;
		renderLevel();
	}

	void renderLevel() {
		if( currentLevel != null) {
			// Destroying the old instance keeps only one level's events live.
			GameObject.Destroy(currentLevel.gameObject);
			currentLevel = null;
		}

		currentLevel = Instantiate(levels[currentLevelIndex]);
		currentLevel.gameObject.SetActive(true);
		currentLevel.LevelDone += LevelComplete;
		currentLevel.DoSound += DoSound;
	}

	void DoSound(int soundIndex) {
		if( soundIndex == 0) {
			sManager.Play(BadFXClip);
		} else if ( soundIndex == 1) {
			sManager.Play(GoodFXClip);
		} else if ( soundIndex == 2) {
			sManager.Play(clickFXClip);
		}
	}

	void LevelComplete() {
		completedLevels++;

		// Completions are counted, not indexes. With levelsToSolve 3, two prefabs and a start at
		// 0, the levels played are 0, 1, 1.
		if( completedLevels == levelsToSolve) {
			Debug.Log("end game good!");
			die(1);
		} else {
			// The index stops at the last prefab, which then repeats.
			if (currentLevelIndex < levels.Length - 1) currentLevelIndex++;
			renderLevel();
		}
	}
}

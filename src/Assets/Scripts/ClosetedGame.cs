/*
 * Runs a sorting round where each item slides from startPoint to midPoint and the player clicks
 * the cupboard matching its category. Start sets up sounds and randomizers, calls putQ, then hooks
 * cupboard clicks to doCuboardClick. A correct click, or a second distinct wrong click, tweens the
 * item away, and animDone destroys it and calls putQ for the next one. Running out of lives calls
 * die(0), and reaching toAsk items calls die(1).
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface;
using EduUtils.Events;

public class ClosetedGame : MainGameScript{

	public AudioClip GoodFX;
	public AudioClip BadFX;

	public LifeHUD lifeHUD;
	
	public Transform startPoint;
	public Transform midPoint;
	public Transform endPoint;
	
	public ObjectSequence objectPrefab;

	public GameObject[] cuboards;

	private ObjectSequence currentObject;
	private Randomizer[] objectRandoms;
	private Randomizer catRandom;

	[Range(3,12)]
	public int toAsk = 12;

	private int[] askedCat = new int[3];

	private bool canClick;
	private int badClicks;
	private int asked;
	private int lastCat = -1;

	private List<GameObject> badClickCuboards;

	private SoundManager sManager;
	private SoundClip GoodFXClip;
	private SoundClip BadFXClip;

	// Use this for initialization
	void Start () {
		// set the sound FXs
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		GoodFXClip = sManager.addSound(GoodFX, "SFX");
		BadFXClip = sManager.addSound(BadFX, "SFX");

		// Each randomizer spans child indices of the item prefab, and its array position serves as
		// the category index compared with cupboard positions.
		objectRandoms = new Randomizer[]{
			new Randomizer(0,8, false),//cat dress
			new Randomizer(9,15, false),//cat boys
			new Randomizer(16,24, false)//cat girls
		};

		catRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(objectRandoms, false);

		putQ();

		//init the cuboards
		foreach (GameObject cub in cuboards)
			cub.AddComponent<MouseEventSystem>().MouseEvent += doCuboardClick;
	}

	void doCuboardClick(GameObject target, MouseEventType type){
		if (type == MouseEventType.MOUSE0_UP && canClick) {
			int index = System.Array.IndexOf<GameObject>(cuboards, target);
			// The category index is matched against the position in cuboards, so the cuboards
			// order must match the objectRandoms order.
			if(index==lastCat){
				//good click
				sManager.Play(GoodFXClip);

				Debug.Log("good click");
				canClick = false;
				currentObject.transform.DOMove(target.transform.position, 0.7f).SetEase(Ease.Linear);
				currentObject.transform.DOScale(Vector3.zero, 0.7f).SetEase(Ease.Linear).OnComplete(animDone);
			}
			else if(!badClickCuboards.Contains(target)){
				//bad click
				badClickCuboards.Add(target);
				badClicks++;

				sManager.Play(BadFXClip);
				
				Debug.Log("bad click");

				if(lifeHUD.decreaseLifes() <= 0){
					Debug.Log("END GAME BAD!");
					//bad end here
					die(0);
				} else if (badClicks >= 2) {
					canClick = false;
					currentObject.transform.DOMove(endPoint.transform.position, 1.2f).SetEase(Ease.Linear).OnComplete(animDone);
				}
			}
		}
	}

	void animDone(){
		Destroy(currentObject.gameObject);
		putQ();
	}

	void putQ(){
		if (asked >= toAsk) {
			Debug.Log("end game good");
			//win
			die(1);
			return;
		}
		
		int catIndex = catRandom.getRandom();

		while (askedCat [catIndex] >= 12) 
			catIndex = catRandom.getRandom();

		lastCat = catIndex;

		currentObject = Instantiate (objectPrefab);
		currentObject.transform.position = startPoint.position;
		// Clicks stay blocked until the item reaches midPoint.
		currentObject.transform.DOMove(midPoint.position, 1.2f).SetEase(Ease.Linear).OnComplete(() => {canClick = true;});
		
		currentObject.setCurrentChildIndex(objectRandoms[catIndex].getRandom());
		
		// This list is recreated for each item, so wrong-click tracking starts over with every
		// question.
		badClickCuboards = new List<GameObject>();
		Debug.Log(catIndex);
		badClicks = 0;

		asked ++;
	}
}

/*
 * Runs a tennis-style rally as a chain of DOTween completion callbacks. TrowTheBall ends the game
 * once either score sequence reaches index 5; otherwise it serves the ball to a fixed point and
 * calls StartGame. StartGame either sends the ball to a fault position and scores for Monkey, or
 * bounces it to Monkey, lets a random draw decide whether Monkey misses, and then bounces it back
 * to Bondarel and calls StartGame again. The player's click on Bondarel keeps the rally alive only
 * while ExMark is visible; that window is timed by SetInactiveExMark, and isActive carries the
 * result between these methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface;
using EduUtils.Events;

public class AwkwardTenisGame : MainGameScript {

	public AudioClip GoodFX;
	public AudioClip BadFX;
	public AudioClip ClickFX;

	public Transform Ball;
	public Transform[] FaultPositions;
	public GameObject ExMark;
	public ObjectSequence BodarelNumberSeqeunce;
	public ObjectSequence MonkeyNumberSequence;
	public Transform Bondarel_A;
	public Transform Bondarel_B;
	public Transform Monkey_A;
	public Transform Monkey_B;
	public Transform BondarelHand;
	public GameObject Bondarel;
	public GameObject Monkey;

	private TimeCalculator timeCalc;

	public float jePower;
	public float lPower;
	public float mSpeed;
	public float handPowerIndex;
	public float monkeyRotIndex;
	public float delay;
	
	public bool isActive;
	public bool canClick;
	public bool canCheck;
	
	public float MonkeyFoultIndex;

	private float timeToMove;
	private int bNindex;
	private int mNindex;

	private Vector3 BallInitPosition;

	private Randomizer FaultIndexRandom;

	private SoundManager sManager;
	private SoundClip GoodFXClip;
	private SoundClip BadFXClip;
	private SoundClip ClickFXClip;

	public float activateDelay;
	public float inactivateDelay;

	void Start(){
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		GoodFXClip = sManager.addSound(GoodFX, "SFX");
		BadFXClip = sManager.addSound(BadFX, "SFX");
		ClickFXClip = sManager.addSound(ClickFX, "SFX");
		timeCalc = new TimeCalculator(mSpeed, 1);
		FaultIndexRandom = new Randomizer(0, 4, true);
		
		BallInitPosition = Ball.position;
	
		Bondarel.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoBondarelAnim;
		
		TrowTheBall();
	}

	void TrowTheBall()
	{
		canClick = false;

		// Both scores are checked before every serve, so a point recorded just before the Invoke
		// can end the game here.
		if (BodarelNumberSeqeunce.CurrentChildIndex >= 5)
		{
			Debug.Log("END GAME GOOD!");
			//win
			die(1);
			return;
		}
		else if (MonkeyNumberSequence.CurrentChildIndex >= 5)
		{
			//loose
			Debug.Log("END GAME BAD!");
			die(0);
			return;
		}

		isActive = true;
		
		
		// The hand swings to 40 degrees after the delay and then back to zero, timed against the
		// ball serve below.
		BondarelHand.transform.DORotate(new Vector3(0, 0, 40), handPowerIndex).SetDelay(delay).OnComplete(() =>
		{
			BondarelHand.transform.DORotate(Vector3.zero, handPowerIndex);
		});

		// The serve always lands on the same fixed point, then hands control to StartGame.
		Ball.transform.DOJump(new Vector3(-6.07f, 1.7f, 0), 3, 0, 1.2f).SetDelay(0.2f).SetEase(Ease.Linear).OnComplete(StartGame);
	}

	void DoBondarelAnim(GameObject target, MouseEventType type)
	{
		// Only a left-button release counts, and only while canClick is set by StartGame.
		if (type == MouseEventType.MOUSE0_UP && canClick)
		{
			canCheck = true;

			if (!sManager.IsPlaying(ClickFXClip))
				sManager.Play(ClickFXClip);
			

			// The click counts as a return only if ExMark is showing at that moment; a click
			// outside the window sets isActive to false, which makes the next StartGame a fault.
			if (ExMark.activeSelf)
			{
				isActive = true;
			}
			else isActive = false;

			BondarelHand.transform.DORotate(new Vector3(0, 0, 50), handPowerIndex).OnComplete(() =>
			{
				BondarelHand.transform.DORotate(Vector3.zero, handPowerIndex);
			});
		}
	}

	void StartGame()
	{
		canClick = true;
		ExMark.SetActive(false);

		jePower = Random.Range(1.5f, 3.5f);

		// isActive is false here when the player did not click inside the ExMark window. After a
		// serve it is always true, because TrowTheBall sets it.
		if (!isActive)
		{
			mNindex++;

			Ball.DOMove(FaultPositions[0].position, 0.5f).OnComplete(() =>
			{
				canClick = false;
				sManager.Play(BadFXClip);

				Debug.Log("Bondarel Fault!!!");
				// Every running tween is killed before the ball is reset, so no unfinished jump or
				// rotation moves it again after the reset.
				DOTween.KillAll();
				MonkeyNumberSequence.setCurrentChildIndex(mNindex);
				Ball.position = BallInitPosition;

				Invoke("TrowTheBall", 0.5f);
			});

			return;
		}

		// Monkey's landing x is drawn from 1.6 to 4.2 while y is kept; the two-argument Vector3
		// constructor sets z to 0.
		Monkey_A.position = new Vector3(Random.Range(1.6f, 4.2f), Monkey_A.position.y);
		timeToMove = timeCalc.calcTime(Ball.position, Monkey_A.position);
		
		canClick = true;
		canCheck = true;

		Ball.DOJump(Monkey_A.position, jePower, 0, timeToMove).SetEase(Ease.Linear).OnComplete(() =>
		{
			// Clearing isActive as soon as the ball reaches Monkey means the player must click
			// again inside the ExMark window to return the next ball.
			isActive = false;
			jePower = Random.Range(1.5f, 3.5f);
			timeToMove = timeCalc.calcTime(Ball.position, Monkey_B.position);

			MonkeyFoultIndex = FaultIndexRandom.getRandom();
			// A draw of 0 means Monkey will miss; its swing is then delayed by 0.1 to 0.6 s, while
			// any other value swings at once.
			if (MonkeyFoultIndex == 0)
			{
				Monkey.transform.DORotate(new Vector3(0, 0, -50), monkeyRotIndex).SetDelay(Random.Range(0.1f, 0.6f)).OnComplete(() =>
				{
					Monkey.transform.DORotate(Vector3.zero, monkeyRotIndex);
				});
			}
			else
				Monkey.transform.DORotate(new Vector3(0, 0, -50), monkeyRotIndex).OnComplete(() =>
				{
					Monkey.transform.DORotate(Vector3.zero, monkeyRotIndex);
				});
			
			Ball.DOJump(Monkey_B.position, lPower, 0, timeToMove).SetEase(Ease.Linear).OnComplete(() =>
			{
				if (MonkeyFoultIndex == 0)
				{
					canClick = false;
					sManager.Play(GoodFXClip);

					Debug.Log("Monkey Fault!!!");
					// Monkey's miss scores for Bondarel; the counter is pushed into the sequence
					// only after the ball reaches FaultPositions[1].
					bNindex++;

					Ball.DOMove(FaultPositions[1].position, 1f).OnComplete(() =>
					{
						BodarelNumberSeqeunce.setCurrentChildIndex(bNindex);
						Ball.position = BallInitPosition;

						Invoke("TrowTheBall", 0.5f);
					});

					return;
				}
				else
				{
					jePower = Random.Range(1.5f, 3.5f);

					Bondarel_A.position = new Vector3(Random.Range(-3.2f, -0.8f), Bondarel_A.position.y);
					timeToMove = timeCalc.calcTime(Ball.position, Bondarel_A.position);

					// The ExMark window opens activateDelay seconds after the return starts and
					// stays open for inactivateDelay seconds.
					StartCoroutine(SetInactiveExMark());

					Ball.DOJump(Bondarel_A.position, jePower, 0, timeToMove).SetEase(Ease.Linear).OnComplete(() =>
					{
						timeToMove = timeCalc.calcTime(Ball.position, Bondarel_B.position);

						// Reaching Bondarel_B re-enters StartGame, which closes the rally loop.
						Ball.DOJump(Bondarel_B.position, lPower, 0, timeToMove).SetEase(Ease.Linear).OnComplete(StartGame);
					});
				}
			});
		});
	}

	private IEnumerator SetInactiveExMark()
	{
		yield return new WaitForSeconds(activateDelay);
		ExMark.SetActive(true);

		yield return new WaitForSeconds(inactivateDelay);
		ExMark.SetActive(false);
	}
}

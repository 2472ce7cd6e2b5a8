/*
 * Starts and halts the roll animation of the color child a ball currently shows.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class BallMouseEvent : GenericMouseEvent<BowlingBall> { }

public class BowlingBall : MonoBehaviour {

	public ObjectSequence colorSequence;
	public bool rolling;

	public ObjectSequence number;

	string[] animNames = new string[] {"moving_bila_albastra", "moving_bila_mov", "moving_bila_verde"};


	public void doRoll(){
		// The animation name is picked by the shown child's index, so animNames must follow the
		// order of colorSequence's children.
		colorSequence.CurrentChild.GetComponent<Animator>().Play(animNames[colorSequence.CurrentChildIndex], 0);
	}

	public void stopRoll(){
		colorSequence.CurrentChild.GetComponent<Animator> ().enabled = false;
	}
}

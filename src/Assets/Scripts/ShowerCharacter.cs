/*
 * Runs one character's scratch animation and its timed shampoo-then-shower sequence, then raises
 * ShowerDone when the sequence ends. scratch plays the animation and clears canScratch, and a
 * delayed Invoke sets it back. shower sets isShowering and starts a coroutine: it lowers shampoo,
 * waits for the droplet's collider to touch something, then lowers a shower head, plays water
 * particles and removes everything. The game script reads both public flags to judge clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using EduUtils.Events;
using EduUtils.Visual;

using DG.Tweening;

public class ShowerCharacter : MonoBehaviour {

	public ObjectSequence character;
	Animator anim;

	public bool isShowering;

	public bool canScratch = true;

	public GameObject showerHeadPrefab;
	public GameObject shampooPrefab;

	public GameObject waterDropPrefab;

	public GameObject effectPrefab;

	private bool dropletTouched;

	public event UnityAction ShowerDone;


	void Start() {
		// The Animator is cached once, from whichever child is current at Start, and scratch
		// always plays on it.
		anim = character.CurrentChild.GetComponent<Animator> ();
	}

	void scratchDone() {
		canScratch = true;
	}

	public void scratch() {
		if (canScratch && !isShowering) {
			canScratch = false;
			anim.Play ("scrach", 0);
			// The delay before canScratch returns to true is 3.05 s when child index 1 is shown
			// and 2 s otherwise.
			Invoke("scratchDone", character.CurrentChildIndex == 1 ? 3.05f: 2);
		}
	}

	public void shower() {
		isShowering = true;
		StartCoroutine (doShower());
	}

	IEnumerator doShower() {

		GameObject shampoo = Instantiate (shampooPrefab);

		shampoo.transform.position = new Vector3 (gameObject.transform.position.x, 7.1f, 0);

		Rigidbody2D droplet = shampoo.GetComponentInChildren<Rigidbody2D> ();
		// The droplet stays hidden until the shampoo's 0.5 s descent ends.
		droplet.gameObject.SetActive (false);

		shampoo.transform.DOMoveY (5.54f, 0.5f).SetEase (Ease.Linear);


		// The listener is attached and the flag reset before the droplet is activated, so only a
		// touch from this run ends the wait below.
		droplet.gameObject.AddComponent<ColliderEventSystem> ().ColliderEntered += dropletTouch;
		dropletTouched = false;

		yield return new WaitForSeconds (0.5f);

		droplet.gameObject.SetActive (true);
		droplet.simulated = true;

		// Polls once per frame until dropletTouch sets the flag.
		while (!dropletTouched) {
			yield return new WaitForEndOfFrame ();
		}


		Destroy (droplet.gameObject);
		shampoo.transform.DOMoveY (7.1f, 0.5f).SetEase (Ease.Linear);
		GameObject effect = Instantiate (effectPrefab, gameObject.transform.position, Quaternion.identity);
		yield return new WaitForSeconds (0.7f);

		Destroy (shampoo);

		GameObject showerHead = Instantiate (showerHeadPrefab);
		showerHead.transform.position = new Vector3 (gameObject.transform.position.x, 6.73f, 0);
		showerHead.transform.DOMoveY (5.34f, 0.5f).SetEase (Ease.Linear);

		yield return new WaitForSeconds (0.5f);

		ParticleSystem waterEffect = showerHead.GetComponentInChildren<ParticleSystem>();
		waterEffect.Play ();

		yield return new WaitForSeconds (2f);
		Destroy (effect);
		yield return new WaitForSeconds (0.3f);
		Destroy (waterEffect.gameObject);
		showerHead.transform.DOMoveY (6.73f, 0.5f).SetEase (Ease.Linear);
		yield return new WaitForSeconds (0.5f);

		Destroy (showerHead);

		// isShowering stays true for 3 s more, which blocks scratching, new clicks and new scratch
		// picks.
		yield return new WaitForSeconds (3f);

		isShowering = false;

		if (ShowerDone != null) {
			ShowerDone();
		}
	}

	private void dropletTouch(ColliderEventSystem eventTarget, Collider2D other) {
		dropletTouched = true;
	}

}

/*
 * Runs the parent platform's animation. While the player stands on the platform, "fast" plays
 * once; otherwise "slow" loops.
 */
using UnityEngine;
using System.Collections;

public class alphaAnim : MonoBehaviour {

	public physPlat parentPlat;
	public bool playingFastAnim;
	public bool playedFastAnim;

	void Start () {
		parentPlat = (physPlat) transform.parent.GetComponent(typeof(physPlat));
	}

	public IEnumerator fastAnim() {
		playingFastAnim = true;
		playedFastAnim = true;
		animation.CrossFade("fast");
		yield return new WaitForSeconds(animation["fast"].length);
		playingFastAnim = false;
	}
	
	// Update is called once per frame
	void Update () {
		// playedFastAnim stops the coroutine from being restarted on every frame while the player
		// stays on the platform. The string form of StartCoroutine lets the StopCoroutine call
		// below cancel it.
		if(parentPlat.playerStanding && !playedFastAnim) {
			StartCoroutine("fastAnim");
		}
		// Leaving the platform rearms the fast animation for the next landing and cuts it off, so
		// "slow" takes over in the same frame.
		if(!parentPlat.playerStanding) {
			playedFastAnim = false;
			StopCoroutine("fastAnim");
			playingFastAnim = false;
		}

		if(!playingFastAnim) {
			animation.CrossFade("slow");
		}
	}
}

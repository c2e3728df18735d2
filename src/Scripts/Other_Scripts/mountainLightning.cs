/*
 * Loops lightning flashes on a vignette. Each flash waits a random whole number of seconds, drops
 * vignetteIntensity to -5 for 0.03 seconds, on about half of flashes repeats after 0.2 seconds,
 * then schedules the next one.
 */
using UnityEngine;
using System.Collections;

public class mountainLightning : MonoBehaviour {
	public Vignetting vig;
	void Start () {
		startFlash();
	}
	IEnumerator flash(float time){
		print("flash");
		yield return new WaitForSeconds(time);
		vig.vignetteIntensity = -5f;
		yield return new WaitForSeconds(0.03f);
		vig.vignetteIntensity = 2.5f;
		if(Random.value > 0.5f){
			print("secondFlash");
			yield return new WaitForSeconds(0.2f);
			vig.vignetteIntensity = -5f;
			yield return new WaitForSeconds(0.03f);
			vig.vignetteIntensity = 2.5f;
		}
		startFlash();
	}
	void startFlash(){
		print("start Flash");
		// The integer overload returns 5 to 19, never 20.
		float time = Random.Range(5, 20);
		print(time.ToString());
		StartCoroutine("flash", time);
	}
}

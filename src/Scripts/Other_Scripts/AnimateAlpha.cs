/*
 * Pulses a material's alpha: play starts a fade up to 0.6 at rate units per second, then Update
 * fades it back to 0. The material comes from this object's MeshRenderer unless manuallySetMat is
 * set.
 */
using UnityEngine;
using System.Collections;

public class AnimateAlpha : MonoBehaviour {
	public bool manuallySetMat;
	public Material mat;
	public float alpha;
	private float rate;
	public bool fadeIn;
	public bool fadeOut;
	public IEnumerator play(float time){
		rate = time;
		fadeIn = true;
		fadeOut = false;
		yield return new WaitForSeconds(time);
	}
	void Update () {
		if(!manuallySetMat){
			MeshRenderer mr = (MeshRenderer)GetComponent(typeof(MeshRenderer));
			mat = mr.material;
		}
		mat.color = new Color(1f, 1f, 1f, alpha);
		if(fadeIn){
			alpha = Mathf.MoveTowards(alpha, 0.6f, rate * Time.deltaTime);
			if(alpha >= 0.6f){
				fadeOut = true;
				fadeIn = false;
			}
		}
		if(fadeOut){
			alpha = Mathf.MoveTowards(alpha, 0, rate * Time.deltaTime);
		}
	}
}

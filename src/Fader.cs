/*
 * Cycles an object between a visible, solid state and a faded, passable one. Update moves
 * fadeValue toward 1 or 0 by Time.deltaTime, and at either end starts the pause coroutine, which
 * reverses the direction after pauseTime. The value drives the material's alpha and the looping
 * sound's pitch and volume. Comparing it with dividePoint decides each frame whether the object
 * sits in place with a solid collider, usable climb nodes and bolts shown, or sits 10 units back
 * on z as a trigger with nodes and bolts off.
 */
using UnityEngine;
using System.Collections;
 
public class Fader : isCollidingTrigger {
	public ParticleRenderer bolt1;
	public ParticleRenderer bolt2;
	public Material mat;
	public bool altTiming;
	public climbTrigger[] attatchedNodes;
	public float pauseTime;
	public float fadeValue;
	public float dividePoint;
	public bool fadeIn,fadeOut;
	bool nodesActive;
	public bool autoSelectMat = true;
	public AudioClip clip;
	AudioSource source;
	
	/// <summary>
	/// Update clears both flags at a bound before starting this, so the value holds still for
	/// pauseTime seconds before the opposite fade begins.
	/// </summary>
	IEnumerator pause(bool In){
		yield return new WaitForSeconds(pauseTime);
		if(In){ fadeIn = true; fadeOut = false;}
		if(!In){ fadeIn = false; fadeOut = true;}
	}
	// Use this for initialization
	void Awake () {
		if(!altTiming){
			fadeValue = 1;
			fadeOut = true;
		}else{
			fadeValue = 0;
			fadeIn = true;
		}
		if(autoSelectMat){
			MeshRenderer meshRenderer = (MeshRenderer) GetComponent(typeof(MeshRenderer));
			mat = meshRenderer.material;}
		gameObject.AddComponent<AudioSource>();
		source = GetComponent<AudioSource>();
		source.playOnAwake = false;
		source.loop = true;
		source.maxDistance = 5;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.clip = clip;
		// This replaces any inspector value. At a steady frame rate a full fade takes about one
		// second, so a whole cycle takes about twelve seconds.
		pauseTime = 5;
		
		
		climbTrigger BL = null;
		climbTrigger BR = null;
		climbTrigger TL = null;
		climbTrigger TR = null;
		
		// Climb triggers are looked up by name among the parent's children. Any that are absent
		// stay null and are skipped below.
		if(transform.parent.FindChild("BottomLeftCT")){ BL = transform.parent.FindChild("BottomLeftCT").GetComponent<climbTrigger>();}
		if(transform.parent.FindChild("BottomRightCT")){ BR = transform.parent.FindChild("BottomRightCT").GetComponent<climbTrigger>();}
		if(transform.parent.FindChild("TopLeftCT")){ TL = transform.parent.FindChild("TopLeftCT").GetComponent<climbTrigger>();}
		if(transform.parent.FindChild("TopRightCT")){ TR = transform.parent.FindChild("TopRightCT").GetComponent<climbTrigger>();}
		
		if(BL){ BL.node1.transform.localPosition = new Vector3(0.24f,0.7f,0f);BL.node2.transform.localPosition = new Vector3(0.7f,0.24f,0f);}
		if(BR){ BR.node1.transform.localPosition = new Vector3(0.24f,0.7f,0f);BR.node2.transform.localPosition = new Vector3(0.7f,0.24f,0f);}
		if(TL){ TL.node1.transform.localPosition = new Vector3(0.24f,0.7f,0f);TL.node2.transform.localPosition = new Vector3(0.7f,0.24f,0f);}
		if(TR){ TR.node1.transform.localPosition = new Vector3(0.24f,0.7f,0f);TR.node2.transform.localPosition = new Vector3(0.7f,0.24f,0f);}
		
		BoxCollider collider = gameObject.GetComponent<BoxCollider>();
		collider.size = new Vector3(0.138f,0.138f,0.138f);
	}
	
	/// <summary>
	/// Makes the collider solid unless a Player-tagged object overlaps it. In that case it checks
	/// again every 0.1 seconds, so the surface does not turn solid around the player.
	/// </summary>
	void retryColliderizing(){
		if(collider.isTrigger){
			if(isColliding){
				if(collidingWith.tag == "Player"){
					Invoke("retryColliderizing",0.1f);
				}else{
					collider.isTrigger = false;
				}
			}else{
				collider.isTrigger = false;
			}
		}
	}
	
	void Update () {
		mat.color = new Color(mat.color.r,mat.color.g,mat.color.b,fadeValue);
		// Audio is held back for the first two seconds after level load and is restarted whenever
		// it is not playing.
		if(!source.isPlaying && Time.timeSinceLevelLoad > 2){
			source.Play();
		}
		// At fadeValue 0.5, the clip plays at pitch 0.5 and volume 0.25.
		source.pitch = fadeValue;
		source.volume = fadeValue*1/2;
		if(dividePoint > 1 || dividePoint < 0){
			print("Divide point out of bounds");
		}
		if(fadeIn){
			if(fadeValue < 1){
				// The step can overshoot. From 0.99 with a delta of 0.02 the value becomes 1.01,
				// and that value is applied as alpha and pitch.
				fadeValue = fadeValue + Time.deltaTime;
			}
			if(fadeValue >= 1){
				StartCoroutine("pause", false);
				fadeIn = false;}
		}
		if(fadeOut){
			if(fadeValue > 0){
				fadeValue = fadeValue - Time.deltaTime;
			}
			if(fadeValue <= 0){
				StartCoroutine("pause", true);
				fadeOut = false;}
		}
		
		// A value exactly equal to dividePoint matches neither branch, so the previous state
		// carries over for that frame.
		if(fadeValue > dividePoint){
			transform.localPosition = new Vector3(0,0,0);
			if(collider.isTrigger){
				if(isColliding){
					if(collidingWith.tag == "Player"){
						retryColliderizing();
					}else{
						collider.isTrigger = false;
					}
				}else{
					collider.isTrigger = false;
				}
			}
			
			// nodesActive limits node toggling to once per change of state. Null entries are
			// skipped.
			if(!nodesActive){
				foreach(climbTrigger node in attatchedNodes){
					if(node){
						node.canUse = true;}
				}
				nodesActive = true;
			}
			
			hideUntilShown hUS = GetComponent<hideUntilShown>();
			if(!hUS.hidden){
				bolt1.enabled = true;
				bolt2.enabled = true;}
		}
		if(fadeValue < dividePoint){
			
			
			transform.localPosition = new Vector3(0,0,-10);
			collider.isTrigger = true;
			
			if(nodesActive){
				foreach(climbTrigger node in attatchedNodes){
					
					if(node){
						node.canUse = false;}
				}
				nodesActive = false;
			}
			
			
			
			bolt1.enabled = false;
			bolt2.enabled = false;
		}
		}
}

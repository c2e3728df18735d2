/*
 * A switchable device that the player turns off by touching it while grounded, optionally only
 * under a given gravity direction. Awake repositions the climb triggers under the
 * great-grandparent. Start adds hideUntilShown to the meshes under the grandparent. While on,
 * Update tags the parent "negater". Once a non-node negater is touched under the right conditions,
 * turnOff hands the visual teardown to the animationManager and marks itself and its linked nodes
 * off. After that, their parents are untagged.
 */
using UnityEngine;
using System.Collections;

public class Negater : isCollidingTrigger {
	
	public bool switchedOff;
	public int collectGravDirection;
	public Negater[] nodes;
	public bool isNode;
	public Animation cord;
	public Animation lights;
	public Animation[] spins;
	public isCollidingTrigger trig;
	
	
	void Start(){
		// Mesh renderers get hideUntilShown unconditionally. Skinned renderers get it only if they
		// do not already have one.
		MeshRenderer[] meshes = transform.parent.parent.gameObject.GetComponentsInChildren<MeshRenderer>();
		
		foreach(MeshRenderer mesh in meshes){
			mesh.gameObject.AddComponent<hideUntilShown>();
		}
		
		SkinnedMeshRenderer[] sMeshes = transform.parent.parent.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach(SkinnedMeshRenderer mesh in sMeshes){
			if(!mesh.GetComponent<hideUntilShown>()){
				mesh.gameObject.AddComponent<hideUntilShown>();
			}
		}
	}
	void Awake () {
		switchedOff = false;
		
		climbTrigger BL = null;
		climbTrigger BR = null;
		climbTrigger TL = null;
		climbTrigger TR = null;
		
		if(transform.parent.parent.parent.FindChild("BottomLeftCT")){ BL = transform.parent.parent.parent.FindChild("BottomLeftCT").GetComponent<climbTrigger>();}
		if(transform.parent.parent.parent.FindChild("BottomRightCT")){ BR = transform.parent.parent.parent.FindChild("BottomRightCT").GetComponent<climbTrigger>();}
		if(transform.parent.parent.parent.FindChild("TopLeftCT")){ TL = transform.parent.parent.parent.FindChild("TopLeftCT").GetComponent<climbTrigger>();}
		if(transform.parent.parent.parent.FindChild("TopRightCT")){ TR = transform.parent.parent.parent.FindChild("TopRightCT").GetComponent<climbTrigger>();}
		
		if(BL){ BL.node1.transform.localPosition = new Vector3(0.3f,0.7f,0f);BL.node2.transform.localPosition = new Vector3(0.7f,0.3f,0f);}
		if(BR){ BR.node1.transform.localPosition = new Vector3(0.3f,0.7f,0f);BR.node2.transform.localPosition = new Vector3(0.7f,0.3f,0f);}
		if(TL){ TL.node1.transform.localPosition = new Vector3(0.3f,0.7f,0f);TL.node2.transform.localPosition = new Vector3(0.7f,0.3f,0f);}
		if(TR){ TR.node1.transform.localPosition = new Vector3(0.3f,0.7f,0f);TR.node2.transform.localPosition = new Vector3(0.7f,0.3f,0f);}

	}
	
	/// <summary>
	/// The coroutine is started on the animationManager rather than on this object. Linked nodes
	/// are switched off directly, and they never run this check themselves.
	/// </summary>
	void turnOff() {
		animationManager aManager = (animationManager) FindObjectOfType(typeof(animationManager));
		aManager.StartCoroutine("deactivateNegater",this);
		switchedOff = true;
		foreach(Negater neg in nodes){
			neg.switchedOff = true;
		}
	}
	
	/// <summary>
	/// Plays the cord break, then after 0.8 seconds destroys the light and spin objects of this
	/// negater and of every linked node.
	/// </summary>
	public IEnumerator offAnimations(){
		cord.Play("break");
		yield return new WaitForSeconds(8/10f);
		 Destroy(lights.gameObject);
		 foreach(Animation anim in spins)
	    {
			Destroy(anim.gameObject);
		}
		 foreach(Negater neg in nodes){
			Destroy(neg.lights.gameObject);
			 foreach(Animation anim in neg.spins)
		    {
				Destroy(anim.gameObject);
			}
		}
		
		 
	}
	
	
	void Update () {
		// The player is looked up again every frame.
		PlayerController player = (PlayerController) FindObjectOfType(typeof(PlayerController));
		if(switchedOff){
		transform.parent.tag = "Untagged";
		}else{
		transform.parent.tag = "negater";
		}
		// Nodes never turn themselves off. collectGravDirection 0 accepts any gravity direction.
		// Any other value must equal player.shiftDirection. In both cases the player must be
		// moving, grounded and overlapping trig.
		if(!isNode){
			if(!switchedOff){
			if(collectGravDirection == 0){
				if(!player.stopped){
					if(player.gTrig.isGrounded){				
						if(trig.isColliding && trig.collidingWith.tag == "Player"){
							turnOff();
						}
					}
				}
			}else{
				
				if(!player.stopped){
					if(player.gTrig.isGrounded){
						if(player.shiftDirection == collectGravDirection){						
							if(trig.isColliding && trig.collidingWith.tag == "Player"){
								turnOff();
							}
						}
					}
				}
				}
			}
		}
	}
}

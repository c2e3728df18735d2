/*
 * Kills the player on contact with its trigger, but only once the player is no longer climbing. At
 * that point it plays the death animation and sound a single time.
 */
using UnityEngine;

public class Killer : MonoBehaviour {
	
	PlayerController player;
	worldManager manager;
	animationManager aManager;
	public isCollidingTrigger trig;
	public Animation anim;
	public AudioClip sf_killer;
	
	bool active;
	SphereCollider col;
	bool logDeath;
	bool killed;

	void Start () {
		player = (PlayerController) FindObjectOfType(typeof(PlayerController));
		aManager = (animationManager) FindObjectOfType(typeof(animationManager));
		manager = (worldManager) FindObjectOfType(typeof(worldManager));
		
		// Render queuer components are added at start, and child meshes are given a fixed priority
		// of -1.
		GameObject eyeLid = transform.FindChild("Killer").gameObject;
		eyeLid.AddComponent<skinnedRenderQueuer>();
		
		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		
		foreach(MeshRenderer ms in meshes){
			ms.gameObject.AddComponent<renderQueuer>();
			renderQueuer RQ = ms.gameObject.GetComponent<renderQueuer>();
			RQ.automaticallySetPriority = false ;
			RQ.renderPriority = -1;
		}
		
		active = true;
		col = GetComponent<SphereCollider>();
	
	}
	
	
	void Update () {
		
		
		// The hit sphere is larger while the player climbs: a radius of 0.03 while climbing, 0.012
		// otherwise.
		if(player.aManager.climbing){
			col.radius = 30f/1000f;
		}else{
			col.radius = 12f/1000f;
		}
		
		
		
		// logDeath records contact from the trigger callbacks. The kill itself waits until the
		// animationManager is not climbing. The killed flag keeps the animation and the one-shot
		// sound from repeating on later frames.
		if(logDeath){
			if(!killed){
				if(!aManager.climbing){
					player.isDead = true;
					aManager.killerDead = true;
					
					if(!anim.isPlaying){
					anim.Play("play",PlayMode.StopAll);
					}
					audio.PlayOneShot(sf_killer);
					
					killed = true;
				}
			}
		}
	}
	/// <summary>
	/// Contact counts only while active is true.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			if(active){
				logDeath = true;
			}
		}
	}
			
	void OnTriggerStay(Collider other){
		if(other.tag == "Player"){
			if(active){
				logDeath = true;
			}
		}
	}
}

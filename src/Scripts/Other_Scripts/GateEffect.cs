/*
 * Each frame, turns this object's particle emitter on while the scene's gate reports endLevel or
 * emit is set, and off otherwise.
 */
using UnityEngine;

public class GateEffect : MonoBehaviour {
	public bool emit;
	void Update(){
		gate Gate = (gate)FindObjectOfType(typeof(gate));
		ParticleEmitter emitter = gameObject.GetComponent<ParticleEmitter>();
		if(Gate.endLevel || emit){
			emitter.emit = true;
		}
		else{
			emitter.emit = false;
		}
	}
}

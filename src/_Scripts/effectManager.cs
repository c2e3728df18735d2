/*
 * Makes this object's ParticleEmitter emit each time e_jump is called.
 */
using UnityEngine;

public class effectManager : MonoBehaviour {
	public void e_jump(){
		GetComponent<ParticleEmitter>().Emit();
	}
}

/*
 * Each frame, sets the skinned mesh material's render queue to renderPriority, or, when
 * automaticallySetPriority is on, to the rounded negated z position plus renderPriority minus one.
 */
using UnityEngine;

public class skinnedRenderQueuer : MonoBehaviour {
	public bool automaticallySetPriority = true;
	public int renderPriority = 0;
	SkinnedMeshRenderer mr;
	void Awake () {
		mr = (SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer));
	}
	void Update () {
			if(automaticallySetPriority){
				// Example: z = -2 with renderPriority 0 gives 2 + (0 - 1) = 1.
				mr.material.renderQueue = Mathf.RoundToInt(-transform.position.z)+(renderPriority-1);
			}
			if(!automaticallySetPriority){
				mr.material.renderQueue = renderPriority;
			}
	}
}

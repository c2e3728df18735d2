/*
 * Each frame, sets a material's render queue to renderPriority, or, when automaticallySetPriority
 * is on, to the rounded negated z position plus renderPriority. The material is the mesh
 * renderer's own, found at start, or the assigned mat.
 */
using UnityEngine;

public class renderQueuer : MonoBehaviour {
	public bool automaticallySetPriority = true;
	public bool automaticallSetMaterial = true;
	public Material mat;
	public int renderPriority = 0;
	MeshRenderer mr;
	void Start () {
		if(automaticallSetMaterial){
			mr = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		}
	}
	void Update () {
		if(automaticallSetMaterial){
			if(automaticallySetPriority){
				// Example: z = -3.4 and renderPriority 2 give RoundToInt(3.4) + 2 = 5, so more
				// negative z yields a higher queue.
				mr.material.renderQueue = Mathf.RoundToInt(-transform.position.z)+renderPriority;
			}
			if(!automaticallySetPriority){
				mr.material.renderQueue = renderPriority;
			}
		}
		else{
			if(automaticallySetPriority){
				mat.renderQueue = Mathf.RoundToInt(-transform.position.z)+renderPriority;
			}
			if(!automaticallySetPriority){
				mat.renderQueue = renderPriority;
			}
		}
	}
}

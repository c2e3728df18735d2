/*
 * Each frame, writes the R, G, B and A fields into a material's color, either the assigned one or
 * the mesh renderer's own.
 */
using UnityEngine;

public class Glow : MonoBehaviour {

	public float R;
	public float G;
	public float B;
	public float A;
	public bool autoSelectMat;
	public bool dontSetAlpha;
	public Material mat;
	
	void Update () {
		if(autoSelectMat){
			MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
			mat = mr.material;
		}
		if(!dontSetAlpha){
			mat.color = new Color(R, G, B, A);
		}
		else{
			// Keeps the material's current alpha, so only the RGB fields apply.
			mat.color = new Color(R, G, B, mat.color.a);
		}
	}
}

// Stands in for the Standard Assets image effects the game's scripts name: plain components holding their settings.
using UnityEngine;

public class Vignetting : MonoBehaviour {
	public float vignetteIntensity = 0.375f;
	public float chromaticAberrationIntensity;
}

public class DepthOfField : MonoBehaviour { }

public class BloomAndFlares : MonoBehaviour { }

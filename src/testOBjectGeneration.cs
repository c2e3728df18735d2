/*
 * Serializable data holders for spawn positions and rotations, four of them per obstacle.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class piggyBackPos
{
	public Vector3 spawnPos;
	public Vector3 spawnRot;
}

[System.Serializable]
public class obsticlePos
{
	public piggyBackPos topPos;
	public piggyBackPos bottomPos;
	public piggyBackPos leftPos;
	public piggyBackPos rightPos;
}

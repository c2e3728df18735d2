/*
 * Holds level settings and the coin count, and each frame recomputes nearKiller: true only when
 * some Killer lies within one unit of the PlayerController, false when there is no player.
 */
using UnityEngine;

public class worldManager : MonoBehaviour {
	public string stageName;
	public int levelNumber;
	public bool levelIsTutorial;
	public bool loadTutorial;
	public bool turnAroundOnClimb;
	public int collectedCoins;
	public bool nearKiller;

	void Update(){
		PlayerController player = (PlayerController)FindObjectOfType(typeof(PlayerController));
		nearKiller = false;
		if(player){
			foreach(Killer killer in (Killer[])FindObjectsOfType(typeof(Killer))){
				if(Vector3.Distance(killer.transform.position, player.transform.position) < 1){
					nearKiller = true;
				}
			}
		}
	}
}

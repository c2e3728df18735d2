/*
 * Moves a background object up and down along its local y axis. Its speed swings between -maxSpeed
 * and +maxSpeed. Each object waits a random 0 to 1.5 seconds and picks a random first direction,
 * so several objects drift out of step.
 */
using UnityEngine;

public class backgroundMovement : MonoBehaviour {


	private float speed;
	private bool moveUp;
	public float maxSpeed = 0.3f;
	public float changeSpeed = 0.075f;
	private bool started;
	private float startTime;

	void Start () {
		startTime = Random.value * 1.5f;
			if (Random.value > 0.5f) {
				moveUp = true;
			}
			else {
				moveUp = false;
			}

			started = false;

	}


	void Update () {

		transform.Translate(new Vector3(0, speed * Time.deltaTime, 0));
		
		
		if(Time.timeSinceLevelLoad > startTime) {
			started = true;
		}
		if(started) {
			
			if(moveUp) {
				if(speed < maxSpeed) {
					// Speed changes by changeSpeed per second. With the defaults it takes 4
					// seconds to go from 0 to 0.3, then 8 seconds to swing from 0.3 to -0.3.
					speed = speed + (changeSpeed * Time.deltaTime);
				}
				else {
					moveUp = false;
				}
			}
			else {
				if(speed > -maxSpeed) {
					speed = speed - (changeSpeed * Time.deltaTime);
				}
				else {
					moveUp = true;
				}
			}
			
		}
	}
}

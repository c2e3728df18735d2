/*
 * Drives a follow camera for the player. Update animates a rotation offset during the spinner
 * effect. LateUpdate then eases the camera toward a point offset from the player and turns its
 * roll toward the player's roll plus that offset. Start caches audio and the HUD, snaps to the
 * player, and repositions climb-trigger nodes around every "spinnerfy" trigger. While the HUD
 * shows the escape menu the camera jumps to zoomPos, and once a victory or defeat screen fades in
 * it is parked at a fixed pose.
 */
using UnityEngine;
using System.Collections;

public class Cam : MonoBehaviour
{	
	//Camera and player settings
	public PlayerController target;
	public HUD hud;
	public Transform cam;
	
	AudioSource audio;
	public AudioClip spinnerSFX;
	public Transform spinnerFX;
	
	public float horFollowSpeed=1;
	public float vertFollowSpeed=1;
	public float zoomSpeed=1;
	public float rotateSpeed=1;
	public float verticalOffset;
	public float horizontalOffset;
	public float rotationOffset;
	
	public bool spinnered;
	
	public float normalDistance=10; //Distance behind player at default height
	public float perspective=60;
	
	public Vector3 zoomPos;
	public Vector3 targetPos;
	
	public bool move;
	public bool screenIsDeath;
	public bool zoomOut;
	public bool moveAfterWin;
	public float horIncrease;
	public float vertIncrease;
	public float distanceIncrease;
	
	bool choseRandomOffset;
	float offsetTarget;

	// Use this for initialization
	void Start () {
        // Requires a scene object named "miscSfx" with an AudioSource, because the spinner sound
        // plays through it.
        audio = GameObject.Find("miscSfx").GetComponent<AudioSource>();
        spinnered = false;        
        // The distance is set to 6 before resetPos reads it, so the camera always starts 6 units
        // behind the player on z.
        normalDistance = 6;
		
		hud=(HUD)FindObjectOfType(typeof(HUD));
		move=true;
		targetPos=transform.position;
		// Snapping here makes the first LateUpdate lerp start at the player instead of at the
		// camera's scene position.
		resetPos();

        isCollidingTrigger[] triggers = (isCollidingTrigger[])FindObjectsOfType(typeof(isCollidingTrigger));
        foreach (isCollidingTrigger trigger in triggers)
        {
            // Only triggers whose enter message is exactly "spinnerfy" are changed. Each must have
            // a parent, because its corner climb triggers are looked up as siblings by name.
            if (trigger.enterMessage == "spinnerfy")
            {
                trigger.sendSelfWithMessage = true;

                climbTrigger bottomLeft=null;
                climbTrigger bottomRight=null;
                climbTrigger topLeft=null;
                climbTrigger topRight = null;
                if (trigger.transform.parent.FindChild("BottomLeftCT"))
                {
                    bottomLeft = trigger.transform.parent.FindChild("BottomLeftCT").GetComponent<climbTrigger>();
                }
                if (trigger.transform.parent.FindChild("BottomRightCT"))
                {
                    bottomRight = trigger.transform.parent.FindChild("BottomRightCT").GetComponent<climbTrigger>();
                }
                if (trigger.transform.parent.FindChild("TopLeftCT"))
                {
                    topLeft = trigger.transform.parent.FindChild("TopLeftCT").GetComponent<climbTrigger>();
                }
                if (trigger.transform.parent.FindChild("TopRightCT"))
                {
                    topRight = trigger.transform.parent.FindChild("TopRightCT").GetComponent<climbTrigger>();
                }
                // A corner that was not found stays null and is skipped. Every corner that exists
                // gets the same two node positions.
                if (bottomLeft)
                {
                    bottomLeft.node1.transform.localPosition = new Vector3(.24f, .7f, 0);
                    bottomLeft.node2.transform.localPosition = new Vector3(.7f, .24f, 0);
                }
                if (bottomRight)
                {
                    bottomRight.node1.transform.localPosition = new Vector3(.24f, .7f, 0);
                    bottomRight.node2.transform.localPosition = new Vector3(.7f, .24f, 0);
                }
                if (topLeft)
                {
                    topLeft.node1.transform.localPosition = new Vector3(.24f, .7f, 0);
                    topLeft.node2.transform.localPosition = new Vector3(.7f, .24f, 0);
                }
                if (topRight)
                {
                    topRight.node1.transform.localPosition = new Vector3(.24f, .7f, 0);
                    topRight.node2.transform.localPosition = new Vector3(.7f, .24f, 0);
                }
                
            }
        }
	}
	
	/// <summary>
	/// Called through Invoke from LateUpdate, so tracking stops 0.12 s after a death or level end.
	/// </summary>
	void falsifyMove()
	{	
			move=false;
	}
	public void resetPos()
	{
		// Example: a player at (3,2,0) with horizontalOffset 0, verticalOffset 1 and distance 6
		// gives (3,3,-6).
		targetPos=new Vector3(target.transform.position.x+horizontalOffset,target.transform.position.y+verticalOffset, target.transform.position.z-normalDistance);
				transform.position=targetPos;
				transform.eulerAngles=new Vector3(0,0,target.transform.eulerAngles.z+rotationOffset);
	}
	/// <summary>
	/// This sticks only while the HUD is in escMenu, because LateUpdate sets zoomOut back to false
	/// in any other state.
	/// </summary>
	public void ZoomOut()
	{
		zoomOut = true;
		targetPos=zoomPos;
		transform.position=targetPos;
		transform.eulerAngles=Vector3.zero;
	}

    IEnumerator resetRotationOffset(float resetTime)
    {
        print(resetTime.ToString());
        // After the delay the offset and flag are cleared, so spinnerfy can start the effect
        // again.
        yield return new WaitForSeconds(resetTime);
        rotationOffset = 0;
        spinnered = false;
    }


    public void spinnerfy()
    {
        // The guard keeps a second call during the effect from replaying the sound or starting
        // another reset coroutine.
        if (!spinnered)
        {
            audio.volume = 0.25f;
            audio.PlayOneShot(spinnerSFX);

            choseRandomOffset = false;
            // The integer overload of Random.Range returns 10 to 19, so the effect lasts a whole
            // number of seconds.
            StartCoroutine("resetRotationOffset", Random.Range(10, 20));
            
            
            spinnered = true;
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
        if(spinnered)
        {
            // The effect object sits at z 0.6 while active and is pushed back to z -2 otherwise.
            spinnerFX.localPosition = new Vector3(0, 0, .6f);
            audio.clip = spinnerSFX;
            if (!audio.isPlaying)
            {
                audio.Play();
            }

            // First the offset makes one full turn at 360 degrees per second. It then restarts at
            // 0 and climbs to a random 90 to 269 degrees, where it is held. At a deltaTime of 0.02
            // it gains 7.2 degrees per frame, so a target of 180 is reached in 25 frames.
            if (!choseRandomOffset)
            {
                if (rotationOffset < 360)
                {
                    rotationOffset += (Time.deltaTime * 360);
                }
                else
                {
                    rotationOffset = 0;
                    offsetTarget = Random.Range(90, 270);
                    choseRandomOffset = true;
                }
            }
            else
            {
                if(rotationOffset < offsetTarget)
                {
                    rotationOffset += (Time.deltaTime * 360);
                }
                else
                {
                    rotationOffset = offsetTarget;
                }
            }

        }
        else
        {
            spinnerFX.localPosition = new Vector3(0, 0, -2f);
            if (audio.isPlaying)
            {
                audio.Stop();
            }
        }
		// Once the death screen is up, the spinner is cleared every frame, and the next Update
		// stops its sound.
		if(screenIsDeath)
		{
			spinnered=false;
		}
		
	}
	
	void LateUpdate ()
	{
		Vector3 targetEuler=new Vector3(target.transform.eulerAngles.x,target.transform.eulerAngles.y,target.transform.eulerAngles.z+rotationOffset);
		PlayerController pl=(PlayerController)FindObjectOfType(typeof(PlayerController));
		// The horizontal and vertical follow speeds swap axes for east and west gravity, so each
		// speed stays tied to the player's own sideways or up axis. z is never eased.
		if(pl.currentGD == PlayerController.gravityDirections.North || pl.currentGD == PlayerController.gravityDirections.South)
		{	
			transform.position=new Vector3(
				Mathf.Lerp(transform.position.x, targetPos.x, horFollowSpeed * Time.deltaTime), 
				Mathf.Lerp(transform.position.y, targetPos.y, vertFollowSpeed * Time.deltaTime), 
				targetPos.z
			);
		}
		if(pl.currentGD == PlayerController.gravityDirections.East || pl.currentGD == PlayerController.gravityDirections.West)
		{
			transform.position=new Vector3(
				Mathf.Lerp(transform.position.x, targetPos.x, vertFollowSpeed * Time.deltaTime), 
				Mathf.Lerp(transform.position.y, targetPos.y, horFollowSpeed * Time.deltaTime), 
				targetPos.z
			);
		}
		gate g=(gate)FindObjectOfType(typeof(gate));
		// A gate must exist in the scene. Invoke is queued again on every frame this condition
		// holds.
		if(target.dieOnLand||g.endLevel||pl.isDead)
		{	
			if(!moveAfterWin)
			{
				Invoke("falsifyMove",0.12f);
			}
		}
		else
		{	
			move=true;	
		}
		if(move)
		{
			if(!zoomOut)
			{
				targetPos=new Vector3(target.transform.position.x+horizontalOffset,target.transform.position.y+verticalOffset, target.transform.position.z-normalDistance);
                cam.GetComponent<Camera>().orthographic = false;

                // A mask of -1 renders every layer. -513 clears only bit 9 (512), so layer 9 is
                // hidden while zoomed out.
                cam.GetComponent<Camera>().cullingMask = -1;
			}
			else
			{	
				// Pressing Escape while zoomed out snaps the camera back behind the player.
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					resetPos();
				}
				else
				{
					targetPos=zoomPos;
					transform.position=targetPos;
					transform.eulerAngles=Vector3.zero;
				}
				cam.GetComponent<Camera>().cullingMask = -513;
			}
		}
	
		//When the level ends
		if(moveAfterWin&&g.endLevel)
		{	
			// The offsets and distance grow each second, and targetPos is rebuilt from them, so
			// the camera keeps drifting away after the win.
			move=true;
			horizontalOffset+=horIncrease*Time.deltaTime;
			verticalOffset+=vertIncrease*Time.deltaTime;
			normalDistance+=distanceIncrease*Time.deltaTime;
		}
		
		//When the player wins or loses and a Screen is fading in
		if(hud.gameState == HUD.gameStates.victory || hud.gameState == HUD.gameStates.defeat)
		{	
			if(hud.fadeIn)
			{	
				screenIsDeath=true;
			}
		}
		
		//Center it at 0,180 so it doesn't have an influence. Camera isn't rendered anyway when death Screen is running.
		if(screenIsDeath)
		{
			// This pose applies every frame once screenIsDeath is set, and the flag is never
			// cleared here.
			transform.position=new Vector3(0,0,-10);
			transform.eulerAngles=new Vector3(0,180,0);	
		}
		else
		{
			if(!zoomOut)
			{
				// Euler z is read in the range 0 to 360, so a gap above 180 is eased toward
				// target+360 instead, taking the short way. Example: a camera at 350 with a target
				// of 10 has a gap of 340, so it lerps toward 370. The wrap branches ease x and y
				// toward 0.
				if(transform.eulerAngles.z-targetEuler.z<=180 && (transform.eulerAngles.z-targetEuler.z>=-180))
				{
					transform.eulerAngles=Vector3.Lerp(transform.eulerAngles, targetEuler, rotateSpeed*Time.deltaTime);
				}
				
				if(transform.eulerAngles.z-targetEuler.z>180)
				{
					transform.eulerAngles=Vector3.Lerp(transform.eulerAngles, new Vector3(0,0,targetEuler.z+360), rotateSpeed*Time.deltaTime);
					
				}
				
				if(transform.eulerAngles.z-targetEuler.z<-180)
				{
					transform.eulerAngles=Vector3.Lerp(transform.eulerAngles, new Vector3(0,0,targetEuler.z-360), rotateSpeed*Time.deltaTime);
					
				}
			}
			// zoomOut is set after the move block has run, so a menu change takes effect on the
			// next frame.
			if(hud.gameState == HUD.gameStates.escMenu)
			{
				zoomOut=true;
			}
			else
			{	
				zoomOut=false;
			}
		}
		
		//For field of view setting
		cam.GetComponent<Camera>().fov=perspective;
	}
	

}

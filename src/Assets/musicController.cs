/*
 * Plays background music on this object's AudioSource and switches it to lose or win clips as a
 * level ends. Start sets volumes and starts the background clip; Update reapplies mute and volume
 * each frame when controlAudio is set, then picks a clip from camera and gate state. The
 * coroutines share playedOnce and StopMusic with Update, setting StopMusic once a clip's length
 * has passed.
 */
using UnityEngine;
using System.Collections;

// manages music.

[System.Serializable]
public class Clips
{
	public AudioClip background;
	public AudioClip win;
	public AudioClip lose;
	public AudioClip piece;
}
public class musicController : MonoBehaviour {
	
	
	public AudioSource bgMusicSource;
	public AudioSource[] otherSources;
	public Clips clips;
	
	public float bgmVolume = 0.8f;	//background music for main scene too loud. maybe just me
	public float sfxVolume = 1f;	//sfx volume
	public bool controlAudio;
	
	bool playedOnce;
	public bool StopMusic;
	public bool mute;
	
	
	public void playPiece() {
		bgMusicSource.PlayOneShot(clips.piece);
	}
	IEnumerator stopMusic(float time)
	{
		yield return new WaitForSeconds(time);
		StopMusic = true; 
	}

	void Start () {
		// Overrides the inspector value; Update reapplies this 0.5 whenever audio control is on
		// and not muted.
		bgmVolume = 0.5f;
		bgMusicSource = GetComponent<AudioSource>();
		bgMusicSource.mute = false;
		bgMusicSource.volume = bgmVolume;
		// Collected once, so sources created later are never adjusted; this object's own source is
		// included.
		otherSources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
		
		if(controlAudio) {
		foreach(AudioSource audio in otherSources)
		{
			if(audio.gameObject.name != "backgroundMusic")
				audio.volume = sfxVolume;
		}
		}
		playedOnce = false;
		
		bgMusicSource.clip = clips.background;
		bgMusicSource.Play();
	}
	IEnumerator winClip()
	{ 
		// Only swaps the clip; playback starts when Update finds the source idle.
		yield return new WaitForSeconds(1.1f);
			bgMusicSource.clip = clips.win;
	}
	
	void Update () 
	{
		
		//volume controls. yep baby. only if your controlAudio bool is on 
		PlayerController player = (PlayerController)FindObjectOfType(typeof(PlayerController));
		Cam cam = (Cam)FindObjectOfType(typeof(Cam));
		if(controlAudio) {
			if(mute) {
				bgMusicSource.volume = 0;
				foreach(AudioSource audio in otherSources)
				{
					audio.volume = 0;
				}
			}
			else {
				bgMusicSource.volume = bgmVolume;
				foreach(AudioSource audio in otherSources)
				{
						if(audio.gameObject.name != "backgroundMusic")
							audio.volume = sfxVolume;
				}
			}
		}
		
		//alternating between win and lose music
		if(!cam.move && !player.Gate.endLevel)
		{
			
			bgMusicSource.clip = clips.lose;
			bgMusicSource.loop = false;
			// Keeps the lose clip from restarting every frame.
			if(!playedOnce) {
			bgMusicSource.Play();
			playedOnce = true;
			StartCoroutine("stopMusic", clips.lose.length);
			}
		}
		if(player.Gate.endLevel && !player.Gate.finalGate)
		{
			if(player.Gate.normalGate || player.Gate.computerGate) 
				bgMusicSource.clip = clips.win;
			else 
				StartCoroutine("winClip");
			
			bgMusicSource.loop = false;
			
			
			if(!bgMusicSource.isPlaying)
			{
				bgMusicSource.Play();
				playedOnce = true;
				StartCoroutine("stopMusic", clips.win.length);
			}
		}
		if(cam.move && !player.Gate.endLevel)
		{
			bgMusicSource.loop = true;
		}
		
		// StopMusic is never cleared, so once a clip finishes the source is stopped again on every
		// later frame.
		if(StopMusic)
		{
			bgMusicSource.Stop();
		
		}
	
	}
}

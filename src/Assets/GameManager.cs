using UnityEngine;
				
//hacky game manager thing
//used for switching main level of game, and other weird nonsense

//sets graphics quality in Start...

[System.Serializable]
public class Stage
{
	public string name;			//what we are naming the stage
	public int levels;			//amount of levels included in this stage
	public Vector2 levelRange;	//the first and last levels we're including in this stage
}
public class GameManager : MonoBehaviour {

	public Stage[] stages;		
	public Stage tutorial;
	
	
	
	bool setUnlockedTuts;
	
	bool setQuality;
	DepthOfField DoF;
	BloomAndFlares bloom;
	Vignetting vignetting;
	
	PlayerController player;
	void Start () {
		
		player = (PlayerController)FindObjectOfType(typeof(PlayerController));
		
		
		int set = xmlWriter.instance.getSetting("qualityLevel");
		switch(set)
		{
		case 0:
			QualitySettings.currentLevel = QualityLevel.Fastest;
			break;
		case 1:
			QualitySettings.currentLevel = QualityLevel.Fast;
			break;
		case 2:
			QualitySettings.currentLevel = QualityLevel.Simple;
			break;
		case 3:
			QualitySettings.currentLevel = QualityLevel.Good;
			break;
		case 4:
			QualitySettings.currentLevel = QualityLevel.Beautiful;
			break;
		}
		
		//post-fx from the saved setting; the menu has none of them
		bool postfx = xmlWriter.instance.getSetting("postfx") == 1;
		DoF = (DepthOfField)FindObjectOfType(typeof(DepthOfField));
		bloom = (BloomAndFlares)FindObjectOfType(typeof(BloomAndFlares));
		vignetting = (Vignetting)FindObjectOfType(typeof(Vignetting));
		if(DoF){ DoF.enabled = postfx; }
		if(bloom){ bloom.enabled = postfx; }
		if(vignetting){ vignetting.enabled = postfx; }
		
		setUnlockedTuts = true;
		
		// find the total amount of levels in the game
		int totalLevels = 0;
		for(int i = 0; i < stages.Length; i ++)
		{
			totalLevels += stages[i].levels;
		}
		
		print (totalLevels.ToString());
		
		//the max number of levels to unlock before the next zone unlocks
		if(PlayerPrefs.GetInt("unlockedLevels") > 10 && PlayerPrefs.GetInt("unlockedTutorials") < 2)
			PlayerPrefs.SetInt("unlockedTutorials", 2);
		
		if(PlayerPrefs.GetInt("unlockedLevels") > 20 && PlayerPrefs.GetInt("unlockedTutorials") < 3)
			PlayerPrefs.SetInt("unlockedTutorials", 3);
		
		if(PlayerPrefs.GetInt("unlockedLevels") > 30 && PlayerPrefs.GetInt("unlockedTutorials") < 4)
			PlayerPrefs.SetInt("unlockedTutorials", 4);
		
		if(PlayerPrefs.GetInt("unlockedLevels") > 40 && PlayerPrefs.GetInt("unlockedTutorials") < 5)
			PlayerPrefs.SetInt("unlockedTutorials", 5);
		
		if(PlayerPrefs.GetInt("unlockedLevels") > 50 && PlayerPrefs.GetInt("unlockedTutorials") < 6)
			PlayerPrefs.SetInt("unlockedTutorials", 6);
		
		if(PlayerPrefs.GetInt("unlockedLevels") > 60 && PlayerPrefs.GetInt("unlockedTutorials") < 7)
			PlayerPrefs.SetInt("unlockedTutorials", 7);
		
		if(PlayerPrefs.GetInt("unlockedLevels") > 70 && PlayerPrefs.GetInt("unlockedTutorials") < 8)
			PlayerPrefs.SetInt("unlockedTutorials", 8);
		
		if(PlayerPrefs.GetInt("unlockedLevels") > 80 && PlayerPrefs.GetInt("unlockedTutorials") < 9)
			PlayerPrefs.SetInt("unlockedTutorials", 9);
		
		//if subject is in a level, unlock the next level, if subject is in a tutorial, unlock the next tutorial. in both cases, if the next one is already unlocked, do nothing.
		if(player)
		{
			worldManager manager = (worldManager)FindObjectOfType(typeof(worldManager));
			if(!manager.levelIsTutorial)
			{
				if(PlayerPrefs.GetInt("unlockedLevels") < Application.loadedLevel)
					PlayerPrefs.SetInt ("unlockedLevels", Application.loadedLevel);
			}
			else
			{
				if(PlayerPrefs.GetInt("unlockedTutorials") < Application.loadedLevel - 90)
					PlayerPrefs.SetInt ("unlockedTutorials", Application.loadedLevel - 90);
			}
		}
		
		//if the user hasn't unlocked past the tutorials, always unlock the first 10 levels 
		if(PlayerPrefs.GetInt("unlockedTutorials") >= 2 && PlayerPrefs.GetInt("unlockedLevels") < 11)
			PlayerPrefs.SetInt ("unlockedLevels", 11);
		
		if(PlayerPrefs.GetInt("unlockedTutorials") >= 3 && PlayerPrefs.GetInt("unlockedLevels") < 21)
			PlayerPrefs.SetInt ("unlockedLevels", 21);
		
		if(PlayerPrefs.GetInt("unlockedTutorials") >= 4 && PlayerPrefs.GetInt("unlockedLevels") < 31)
			PlayerPrefs.SetInt ("unlockedLevels", 31);
		
		if(PlayerPrefs.GetInt("unlockedTutorials") >= 5 && PlayerPrefs.GetInt("unlockedLevels") < 41)
			PlayerPrefs.SetInt ("unlockedLevels", 41);
		
		if(PlayerPrefs.GetInt("unlockedTutorials") >= 6 && PlayerPrefs.GetInt("unlockedLevels") < 51)
			PlayerPrefs.SetInt ("unlockedLevels", 51);
		
		if(PlayerPrefs.GetInt("unlockedTutorials") >= 7 && PlayerPrefs.GetInt("unlockedLevels") < 61)
			PlayerPrefs.SetInt ("unlockedLevels", 61);
		
		if(PlayerPrefs.GetInt("unlockedTutorials") >= 8 && PlayerPrefs.GetInt("unlockedLevels") < 71)
			PlayerPrefs.SetInt ("unlockedLevels", 71);
		
		
		if(PlayerPrefs.GetInt("unlockedTutorials") >= 9 && PlayerPrefs.GetInt("unlockedLevels") < 81)
			PlayerPrefs.SetInt ("unlockedLevels", 81);
		
		
		//if the user has not yet unlocked all the levels, make sure they cant access last level group
		if(PlayerPrefs.GetInt("unlockedLevels") < 81 && PlayerPrefs.GetInt("unlockedTutorials") > 8)
			PlayerPrefs.SetInt("unlockedTutorials", 8);
		
		
		
		
		
		if(xmlWriter.instance.getAllPieces() < 8)
			PlayerPrefs.SetInt ("unlockEndgame", 0);
		else
			PlayerPrefs.SetInt ("unlockEndgame", 1);
		
		if(PlayerPrefs.HasKey("unlockEndgame"))
		{
			if(PlayerPrefs.GetInt("unlockEndgame") == 1)
			{
				if(xmlWriter.instance.getAllPieces() == 8)
				{
					if(PlayerPrefs.GetInt("unlockedLevels") < 81)
						PlayerPrefs.SetInt("unlockedLevels", 81);
				
					if(PlayerPrefs.GetInt("unlockedTutorials") < 9)
						PlayerPrefs.SetInt ("unlockedTutorials", 9);
				}
				else
				{
					if(PlayerPrefs.GetInt("unlockedLevels") > 80)
						PlayerPrefs.SetInt("unlockedLevels", 80);
				
					if(PlayerPrefs.GetInt("unlockedTutorials") > 8)
						PlayerPrefs.SetInt ("unlockedTutorials", 8);
					// locking endgame tutorial if needed
				}
			}
		}
		else
		{
			if(PlayerPrefs.GetInt("unlockedLevels") > 80)
				PlayerPrefs.SetInt("unlockedLevels", 80);
				
			if(PlayerPrefs.GetInt("unlockedTutorials") > 8)
				PlayerPrefs.SetInt ("unlockedTutorials", 8);
		}
		
	}
	void Update()
	{
		print(PlayerPrefs.GetInt("unlockedTutorials").ToString());
		print (xmlWriter.instance.getAllPieces().ToString());
		
		// make sure at least the first tutorial / level is always unlocked
		if(!PlayerPrefs.HasKey("unlockedLevels") || PlayerPrefs.GetInt ("unlockedLevels") < 1)
			PlayerPrefs.SetInt ("unlockedLevels", 1);
		if(!PlayerPrefs.HasKey("unlockedTutorials") || PlayerPrefs.GetInt ("unlockedTutorials") < 1)
			PlayerPrefs.SetInt("unlockedTutorials", 1);
		
		
		//setting the max level subject can unlock, 
		if(xmlWriter.instance.getAllPieces() < 8 && PlayerPrefs.GetInt("unlockedLevels") > 80)
		{
			PlayerPrefs.SetInt ("unlockedLevels", 80);
		}
		
		if(PlayerPrefs.GetInt ("unlockedLevels") > 90)
			PlayerPrefs.SetInt ("unlockedLevels", 90);
		
		
		//increase tutorial counter 
		if(player)
		{
			if(player.doing.won)
			{
				worldManager manager = (worldManager)FindObjectOfType(typeof(worldManager));
				if(manager)
				{
					if(manager.loadTutorial && setUnlockedTuts)
					{
						setUnlockedTuts = false;
					}
				
					if(!manager.loadTutorial && !manager.levelIsTutorial)
					if(PlayerPrefs.GetInt ("unlockedLevels") < Application.loadedLevel + 1)
						PlayerPrefs.SetInt ("unlockedLevels", Application.loadedLevel + 1);
				}
			}
		}
	}
	
	
	
}

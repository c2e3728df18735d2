/*
 * Tracks a level's score: a time-decaying point pool, a directness bonus and a coin multiplier,
 * combined once into a final total when the level ends. Start sets the starting points from the
 * level index and finds the PlayerController and worldManager that every other method uses. Each
 * frame, Update drains points over time while the player is neither dead nor won, and calls
 * AddBonuses once when the player's gate signals the end. Other scripts call AddPoints and
 * AddDirectnessPoints. Floating text popups come from the "PointText" resource and spawn at the
 * player's hair bone.
 */
using UnityEngine;

public class pointSystem : MonoBehaviour {


    public bool manualMultipliers;
	
	public int startingPoints = 10000;
	public int subtractionSpeed = 40;
	
	public int currentPoints;
    public int modifiedCurrentPoints;
	public GameObject textPrefab;
	public Transform startingPos;
	public Color positiveColor = Color.blue;
	public Color negativeColor = Color.red;
	public int testNumber = 100;
	
	public int startingDirectnessPoints;
	public int directnessPoints;
	
	public int totalPoints;
	
	PlayerController player;
	bool bonusesGiven;
	/// <summary>
	/// Fractional carry. Whole points move to currentPoints and the remainder stays here.
	/// </summary>
	float pointsToSubtract;	//what time has taken off the points and currentPoints does not show yet (under one point)
	worldManager manager;
	
	// Use this for initialization
	void Start () {
				
		positiveColor = Color.black;		
		
		player = (PlayerController)FindObjectOfType(typeof(PlayerController));
		manager = (worldManager)FindObjectOfType(typeof(worldManager));

        print(((Mathf.FloorToInt((Application.loadedLevel - 1) / 10) + 1) * 10).ToString());
		
		if (!manager.levelIsTutorial)	
        {

            if (!manualMultipliers)
            {
                // Levels come in groups of ten with integer division. Level 25: (24/10)+1 = 3, so
                // 10000 + 100*(25-30) + 3000*3 = 18500. Later levels within a group get fewer
                // points, and later groups get more.
                startingPoints = 10000 + 100 * (Application.loadedLevel - (Mathf.FloorToInt((Application.loadedLevel - 1) / 10) + 1) * 10) + 3000*(Mathf.FloorToInt((Application.loadedLevel-1)/10) + 1);
            }
        }
		else if (!manualMultipliers)
        {
			// Tutorial levels are numbered from 90, so level 92 starts with 10200.
			startingPoints = 10000 + 100 * (Application.loadedLevel-90);
		}
		
		startingDirectnessPoints = 3000;
		directnessPoints = startingDirectnessPoints;
		
		currentPoints = startingPoints;
		
		// Popups spawn at this deep rig transform. Any missing child in the path makes FindChild
		// return null and breaks the chain.
		startingPos = player.transform.FindChild("movementOffset").FindChild("rotationOffset").FindChild("shiftposes").FindChild("BodyCtrl").FindChild("HipCtrl").FindChild("Spine 1").FindChild("Spine 2").FindChild("Neck").FindChild("Head").FindChild("Hair");
		
		bonusesGiven = false;
		
		textPrefab = (GameObject)Resources.Load("PointText", typeof(GameObject));
		
		
	}
	
	
	/// <summary>
	/// Total is points plus directness, scaled by coins. With 5000 + 3000 and 2 coins, 8000 * 1.4 =
	/// 11200. Only non-tutorial levels store a high score, and only when it beats the stored one.
	/// </summary>
	void AddBonuses()
	{
		AddTotalPoints(currentPoints,"Points Earned: ");
		AddTotalPoints(directnessPoints,"Direct Path Bonus: ");
		PlainText("Directness Bonus: " + directnessPoints.ToString());
		
		float multiplier = 1;
		switch (manager.collectedCoins)
		{
		case 1: multiplier = 1.2f; break;
		case 2: multiplier = 1.4f; break;
		case 3: multiplier = 1.6f; break;
		}
		
		totalPoints = Mathf.RoundToInt(totalPoints*multiplier);

        if (totalPoints < 0)
        {
            totalPoints = 0;
        }

        if (!manager.levelIsTutorial)
        {
            if (xmlWriter.instance.GetHighScore(Application.loadedLevel) < totalPoints)
            {
                xmlWriter.instance.SetHighScore(Application.loadedLevel, totalPoints);
            }
        }
		
		
	}
	
	public void PlainText(string textShown)
	{
		GameObject point = (GameObject)Instantiate(textPrefab,startingPos.position, Quaternion.Euler(player.transform.eulerAngles.x, player.transform.eulerAngles.y, player.transform.eulerAngles.z));
		pointText text = point.GetComponent<pointText>();
		
		text.color = positiveColor;
		text.text = textShown;
		text.showUp = true;
	}
	
	void AddTotalPoints(int amount, string textShown)
	{
		
		totalPoints += amount;
		
		
	}
	
	public void AddDirectnessPoints(int amount)
	{
		directnessPoints += amount;
	}
	
	public void AddPoints(int amount, bool secret)
	{
		
		currentPoints += amount;
		
		if (!secret)
		{
			// The popup copies the player's current rotation.
			GameObject point = (GameObject)Instantiate(textPrefab,startingPos.position, Quaternion.Euler(player.transform.eulerAngles.x, player.transform.eulerAngles.y, player.transform.eulerAngles.z));
			pointText text = point.GetComponent<pointText>();
			string newText = string.Empty;
			
			if (amount > 0)
			{
				newText = "+" + amount.ToString();
				text.color = positiveColor;
			}
			// Zero counts as negative and is shown without a plus sign, in negativeColor.
			if (amount <= 0)
			{
				newText = amount.ToString();
				text.color = negativeColor;
			}
			text.text = newText;
			text.showUp = true;
		}		
	}
	
	void Update () {
		
		// The bonusesGiven flag keeps the bonus from being added again on later frames.
		if (player.Gate.endLevel && !bonusesGiven)
		{
			AddBonuses();
			bonusesGiven = true;
		}

		// Preview of the coin multiplier. A coin count outside 0 to 3 leaves the previous value.
		switch (manager.collectedCoins)
		{
		case 0: modifiedCurrentPoints = currentPoints; break;
		case 1: modifiedCurrentPoints = Mathf.RoundToInt(currentPoints*1.2f); break;
		case 2: modifiedCurrentPoints = Mathf.RoundToInt(currentPoints*1.4f); break;
		case 3: modifiedCurrentPoints = Mathf.RoundToInt(currentPoints*1.6f); break;
		}
		
		if (currentPoints > 0 && (!player.doing.dead && !player.doing.won))
		{
			// At subtractionSpeed 40 and 60 fps, about 0.67 accrues per frame, so a point is
			// removed roughly every other frame.
			pointsToSubtract += Time.deltaTime*subtractionSpeed;
			currentPoints -= Mathf.FloorToInt(pointsToSubtract);
			pointsToSubtract -= Mathf.FloorToInt(pointsToSubtract);
		}
		else if (currentPoints < 0)
		{
			currentPoints = 0;
		}
	}		
	
}

/*
 * Stores per-level high scores, best times and coin counts, plus settings and collected pieces, in
 * an XML file in the application's data folder. The document is loaded on Start, and every getter
 * and setter reloads it first if it is still null. Each setter saves the whole file straight after
 * its edit. A lazily found or created singleton gives access.
 */
using UnityEngine;
using System.Xml;
	
public class xmlWriter : MonoBehaviour {

    static private xmlWriter s_Instance = null;
    static public xmlWriter instance
    {

        get
        {

            if (s_Instance == null)
            {

                s_Instance = FindObjectOfType(typeof(xmlWriter)) as xmlWriter;
            }

            if (s_Instance == null)
            {

                GameObject gameObj = new GameObject("xmlWriter");

                s_Instance = gameObj.AddComponent(typeof(xmlWriter)) as xmlWriter;

                Debug.Log("Could not locate an xmlWriter object. xmlWriter was Generated Automaticly.");
            }
            return s_Instance;
        }

    }

	
	void OnApplicationQuit () 
	{
        s_Instance = null;
	}
	
	/// <summary>
	/// In-memory copy of the save file; the getters read from it and the setters write through it.
	/// </summary>
	XmlDocument saves;
	
	
	// Use this for initialization
	void Start () 
	{
		saves = new XmlDocument();
		// With no resolver, external resources referenced by the file are not fetched while
		// loading.
		saves.XmlResolver = null;
		// Load throws if the file is missing or is not valid XML.
		saves.Load(Application.dataPath + "/saves.xml");
	}
	
	void updateXML()
	{
		saves = new XmlDocument();
		saves.XmlResolver = null;
		saves.Load(Application.dataPath + "/saves.xml");
	}
	
	public void clearAll()
	{
		// Covers levels 1 to 90 inclusive, so 270 setter calls plus 8 piece resets, each of which
		// saves the file.
		for (int i = 1; i <= 90; i++)
		{
			SetBestTime(i, 0);
			SetBestCoins(i, 0);
			SetHighScore(i, 0);
		}
		setPiece("field", false);
		setPiece("mountains", false);
		setPiece("desert", false);
		setPiece("savanna", false);
		setPiece("jungle", false);
		setPiece("aquatic", false);
		setPiece("arctic", false);
		setPiece("subterrane", false);
	}
	
	public int GetHighScore(int level)
	{
		if (saves == null)
		{
			updateXML();
		}
		
		// Level 7 gives the path "saves/points/level7"; a missing node makes InnerText throw, and
		// non-numeric text makes ToInt32 throw.
		int highscore = System.Convert.ToInt32(saves.SelectSingleNode("saves/points/level" + level.ToString()).InnerText);
		return highscore;
	}	
	
	public int GetBestTime(int level)
	{
		if (saves == null)
		{
			updateXML();
		}
		
		int besttime = System.Convert.ToInt32(saves.SelectSingleNode("saves/times/level" + level.ToString()).InnerText);
		return besttime;
	}
	
	public int GetAllCoins()
	{		
		if (saves == null)
		{
			updateXML();
		}
		
		int allCoins = 0;
		// Sums the coin nodes for levels 1 to 90; every one of those nodes must exist.
		for (int i=1; i<=90; i++)
		{
			allCoins += System.Convert.ToInt32(saves.SelectSingleNode("saves/coins/level"+i.ToString()).InnerText);
		}
		return allCoins;
	}
	
	public int GetBestCoins(int level)
	{
		if (saves == null)
		{
			updateXML();
		}
		
		int bestcoins = System.Convert.ToInt32(saves.SelectSingleNode("saves/coins/level" + level.ToString()).InnerText);
		return bestcoins;
	}
	
	public int getSetting(string setting)
	{		
		if (saves == null)
		{
			updateXML();
		}
		
		// The setting name is appended as the last XPath step, so it must match an element name
		// exactly.
		int returnValue = System.Convert.ToInt32(saves.SelectSingleNode("saves/savedSettings/" + setting).InnerText);
		
		return returnValue;
	}	
	
	public int getPiece(string piece)
	{		
		if (saves == null)
		{
			updateXML();
		}
		
		int returnValue = System.Convert.ToInt32(saves.SelectSingleNode("saves/pieces/" + piece).InnerText);
		
		return returnValue;
	}
	
	public int getAllPieces()
	{
		if (saves == null)
		{
			updateXML();
		}
		
		int returnValue1 = System.Convert.ToInt32(saves.SelectSingleNode("saves/pieces/field").InnerText);
		int returnValue2 =  System.Convert.ToInt32(saves.SelectSingleNode("saves/pieces/mountains").InnerText);
		int returnValue3 =  System.Convert.ToInt32(saves.SelectSingleNode("saves/pieces/desert").InnerText);
		int returnValue4 =  System.Convert.ToInt32(saves.SelectSingleNode("saves/pieces/savanna").InnerText);
		int returnValue5 =  System.Convert.ToInt32(saves.SelectSingleNode("saves/pieces/jungle").InnerText);
		int returnValue6 =  System.Convert.ToInt32(saves.SelectSingleNode("saves/pieces/aquatic").InnerText);
		int returnValue7 =  System.Convert.ToInt32(saves.SelectSingleNode("saves/pieces/arctic").InnerText);
		int returnValue8 =  System.Convert.ToInt32(saves.SelectSingleNode("saves/pieces/subterrane").InnerText);
		// Each piece is stored as 0 or 1 by setPiece, so the sum counts collected pieces in the
		// range 0 to 8.
		int returnValue = returnValue1+returnValue2+returnValue3+returnValue4+returnValue5+returnValue6+returnValue7+returnValue8;
		
		return returnValue;
	}
	
	
	// update xml
	public void SetBestTime(int level, int amount)
	{
		if (saves == null)
		{
			updateXML();
		}
		
		saves.SelectSingleNode("saves/times/level"+ level.ToString()).InnerText = amount.ToString();		
		// Saving after each edit keeps the file current without a separate save step.
		saves.Save(Application.dataPath + "/saves.xml");
	}	
	
	public void SetBestCoins(int level, int amount)
	{
		if (saves == null)
		{
			updateXML();
		}
		
		saves.SelectSingleNode("saves/coins/level"+ level.ToString()).InnerText = amount.ToString();		
		saves.Save(Application.dataPath + "/saves.xml");
	}
	
	public void SetHighScore(int level, int amount)
	{
		if (saves == null)
		{
			updateXML();
		}
		
		saves.SelectSingleNode("saves/points/level"+ level.ToString()).InnerText = amount.ToString();		
		saves.Save(Application.dataPath + "/saves.xml");
	}
	
	public void SetSetting(string settings, int amount)
	{
		if (saves == null)
		{
			updateXML();
		}
		
		saves.SelectSingleNode("saves/savedSettings/"+settings).InnerText = amount.ToString();		
		saves.Save(Application.dataPath + "/saves.xml");
	}	
	
	public void setPiece(string piece, bool Value)
	{
		if (saves == null)
		{
			updateXML();
		}
		
		// Written as "1" or "0" so that getPiece and getAllPieces can parse it as an integer.
		if (Value)
		{
			saves.SelectSingleNode("saves/pieces/"+piece).InnerText = "1";		
			saves.Save(Application.dataPath + "/saves.xml");
		}
		else
		{
			saves.SelectSingleNode("saves/pieces/"+piece).InnerText = "0";		
			saves.Save(Application.dataPath + "/saves.xml");
		}
	}	
}

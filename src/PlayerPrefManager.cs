/*
 * Keeps groups of named values, set in the inspector, in step with Unity PlayerPrefs under keys of
 * the form entry name, underscore, group name. On Start, keys that already exist are loaded into
 * the arrays, keys that are missing are seeded from the configured values, and then every entry is
 * read back. When autoRefreshArrays is set, a coroutine re-reads all entries every five seconds. A
 * lazily found or created singleton gives other scripts access.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class playerPrefManager: MonoBehaviour
{
		
	public bool autoRefreshArrays;	
	public prefArray[] prefList;
        
	
	/// <summary>
	/// Cached instance; the getter fills it on first use.
	/// </summary>
	static private playerPrefManager s_Instance = null;
	static public playerPrefManager instance 
	{
		
		get{	
			
			if( s_Instance == null)
			{
				
				// Look for an instance already in the scene before creating one.
				s_Instance = FindObjectOfType(typeof(playerPrefManager)) as playerPrefManager;
			}
			
			if (s_Instance == null)
			{
		
				// None in the scene: build a new GameObject to carry the component.
				GameObject gameObj = new GameObject("AManager");
				
				s_Instance = gameObj.AddComponent(typeof(playerPrefManager)) as playerPrefManager;
				
				Debug.Log("Could not locate an AManager object. AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
		
	}
	
	void OnApplicationQuit () 
	{
		// Drop the cached reference when the application quits.
		s_Instance = null;
	}
	
	void ResetArrays()
	{
		
		int i=0;	
		foreach(prefArray pA in prefList)
		{
			int j=0;
			foreach(pref p in pA.prefs)
			{
				
				// Key example: entry "speed" in group "car" gives "speed_car"; the same key is
				// used by UpdateArrays.
				if(PlayerPrefs.HasKey(p.name+"_"+pA.name))
				{
					switch(pA.valueType)
					{
					case prefArray.valueTypes.integer:
						// Counters i and j track the position so the value is written into
						// prefList itself.
						prefList[i].prefs[j].Int = PlayerPrefs.GetInt(p.name+"_"+pA.name);
						break;
					case prefArray.valueTypes.floatingPoint:
						prefList[i].prefs[j].Float = PlayerPrefs.GetFloat(p.name+"_"+pA.name);
						break;
					case prefArray.valueTypes.textString:
                                                prefList[i].prefs[j]._String = PlayerPrefs.GetString(p.name + "_" + pA.name);
						break;
					}
				}
				else
				{
					// Key missing: store the configured value so it becomes the stored default.
					switch(pA.valueType)
					{
					case prefArray.valueTypes.integer:
						PlayerPrefs.SetInt(p.name+"_"+pA.name, prefList[i].prefs[j].Int);
						break;
					case prefArray.valueTypes.floatingPoint:
						PlayerPrefs.SetFloat(p.name+"_"+pA.name, prefList[i].prefs[j].Float);
						break;
					case prefArray.valueTypes.textString:
                                                PlayerPrefs.SetString(p.name + "_" + pA.name, prefList[i].prefs[j]._String);
						break;
					}
				}
				
				
				
				
				j++;
			}
			i++;
		}
		
		
		
	}
	
	/// <summary>
	/// Reads every entry without checking HasKey, so a missing key yields the PlayerPrefs default
	/// (0, 0f or an empty string).
	/// </summary>
	public void UpdateArrays()
	{
		int i=0;
		foreach(prefArray pA in prefList)
		{
			int j=0;
			foreach(pref p in pA.prefs)
			{
				switch(pA.valueType)
				{
				case prefArray.valueTypes.integer:
					prefList[i].prefs[j].Int = PlayerPrefs.GetInt(p.name+"_"+pA.name);
					break;
				case prefArray.valueTypes.floatingPoint:
					prefList[i].prefs[j].Float = PlayerPrefs.GetFloat(p.name+"_"+pA.name);
					break;
				case prefArray.valueTypes.textString:
					prefList[i].prefs[j]._String = PlayerPrefs.GetString(p.name+"_"+pA.name);
					break;
				}
				j++;
			}
			i++;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Seeding must run first so that missing keys hold the configured values before they are
		// read back.
		ResetArrays();		
		UpdateArrays();
		if(autoRefreshArrays){
			// Started by name, so the string must match the coroutine method's name.
			StartCoroutine("refreshArrayLoop");
		}
	}
	
	
	
	
	IEnumerator refreshArrayLoop() {
		while(true){
			// Wait between reads; the loop only ends when the coroutine is stopped or the object
			// goes away.
			yield return new WaitForSeconds (5.0f);
			UpdateArrays();
		}
	}
	
}

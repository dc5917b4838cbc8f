/*
 * Activates the level named by the saved selectedLevel preference, defaulting to Level1, and
 * deactivates the rest. StartLevelManager returns that level's LevelData and records its position
 * in index, which NextLevel uses to pick the next level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour 
{
	public static LevelManager instance;
	
	public Level currentLevel;
	
	public int index;
	
	public List <string> Opponents = new List<string>();
	
	public List <Level> Levels = new List<Level>();
	
	
	public LevelData StartLevelManager()
	{
		instance = this;
		LevelData levelData = null;
		
		Account.instance.selectedLevel = PlayerPrefs.GetString("selectedLevel","Level1");
		
		// All levels are switched off first. If names repeat, each match is activated but the last
		// one sets currentLevel and levelData, which stays null when nothing matches.
		foreach(Level level in Levels)
		{
			level.thisLevel.SetActive(false);
		}
		for(int i = 0; i < Levels.Count; i ++)
		{
			if(Levels[i].LevelName == Account.instance.selectedLevel)
			{
				if(Account.instance.selectedLevel == String.Empty)
				{
					Account.instance.selectedLevel = Levels[i].LevelName;
				}
				
				Levels[i].thisLevel.SetActive(true);
				
				levelData = Levels[i].thisLevel.GetComponent<LevelData>();
				
				currentLevel = Levels[i];
			}
		}
		
		index = Levels.IndexOf(currentLevel);
		
		return levelData;
	}
	
	[Serializable]
	public class Level
	{
		public string LevelName;
		
		public GameObject thisLevel;
	}
}

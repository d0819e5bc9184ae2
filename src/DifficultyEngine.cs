/*
 * Maps a chosen difficulty to round settings. They are written into one DifficultyParams object
 * created in the constructor, and that same object is returned on every call.
 */
using UnityEngine;
using System;

public class DifficultyEngine : System.Object
{
	private DifficultyParams levelData;
	
		
	public DifficultyEngine()
	{
		levelData = new DifficultyParams();
	}
	
	/// <summary>
	/// Every call overwrites the shared levelData and returns it, so a result kept from an earlier
	/// call changes too. An enum value outside Easy, Medium and Hard leaves the fields as they
	/// were. CurrentRound is never set here.
	/// </summary>
	public DifficultyParams SetBaseDifficulty(DifficultyTypes.Difficulty selectedLevel)
	{
		switch(selectedLevel)
		{
			case DifficultyTypes.Difficulty.Easy:
					levelData.currentLevel = DifficultyTypes.Difficulty.Easy;
					levelData.KeepAliveTime = 4.0f;
					levelData.MaxCharacters = 2; 
					levelData.MinCharacters = 1; 
					levelData.MaxGoodGuys = 2; 
					levelData.MinGoodGuys = 1; 
					levelData.MinBadGuys = 1;
					levelData.MaxBadGuys = 1; 
					levelData.IncrementModifier = 1;
					levelData.RoundTime = 4f;
					
				break;
			
			case DifficultyTypes.Difficulty.Medium:
				
					levelData.currentLevel = DifficultyTypes.Difficulty.Medium;
					levelData.KeepAliveTime = 3.0f;
					levelData.MaxCharacters = 3; 
					levelData.MinCharacters = 2; 
					levelData.MaxGoodGuys = 2; 
					levelData.MinGoodGuys = 2; 
					levelData.MinBadGuys = 1;
					levelData.MaxBadGuys = 1; 
					levelData.IncrementModifier = 2;
					levelData.RoundTime = 5f;
				break;
				
			case DifficultyTypes.Difficulty.Hard:
					levelData.currentLevel = DifficultyTypes.Difficulty.Hard;
					levelData.KeepAliveTime = 3.0f;
					// Hard sets every min and max count to 4, so its counts have no range.
					levelData.MaxCharacters = 4; 
					levelData.MinCharacters = 4; 
					levelData.MaxGoodGuys = 4; 
					levelData.MinGoodGuys = 4; 
					levelData.MinBadGuys = 4;
					levelData.MaxBadGuys = 4; 
					levelData.IncrementModifier = 2;
					levelData.RoundTime = 4f;
				break;
		}
		
		return levelData;
	}
}

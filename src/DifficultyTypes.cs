using UnityEngine;

/// <summary>
/// Wraps the Difficulty enum, numbered from 1, so 0 matches no level.
/// </summary>
public class DifficultyTypes 
{
	public enum Difficulty
	{
		Easy = 1,
		Medium = 2,
		Hard = 3
	}
}

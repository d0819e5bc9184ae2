using UnityEngine;

/// <summary>
/// Property bag of round settings. SetBaseDifficulty fills every property except CurrentRound,
/// which stays 0 unless something else sets it.
/// </summary>
public class DifficultyParams
{	
	public DifficultyTypes.Difficulty currentLevel { get; set; }
	public int CurrentRound { get; set; }
	public int MaxCharacters { get; set; }
	public int MinCharacters { get; set; }
	public int MaxGoodGuys { get; set; }
	public int MinGoodGuys { get; set; }
	public int MaxBadGuys { get; set; }
	public int MinBadGuys { get; set; }
	public float KeepAliveTime { get; set; }
	public int IncrementModifier { get; set; }
	public float RoundTime { get; set; }	
}

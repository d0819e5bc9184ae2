using UnityEngine;

public class WolfAttributes {

	public int pointsModifier; // This is the modifier applied to points this wolf gives
	public int shotsToDie; // How many shots I player to kill this wolf
	public int lifeBonus; // Number of wool points this wolf gives

}

public class StandardWolf : WolfAttributes
{
	public StandardWolf()
	{
		pointsModifier = 1;
		shotsToDie = 1;
		lifeBonus = 0;
	}
}

public class AngryWolf : WolfAttributes
{
	public AngryWolf()
	{
		// Gives twice the points of a standard wolf for the same single shot.
		pointsModifier = 2;
		shotsToDie = 1;
		lifeBonus = 0;
	}
}

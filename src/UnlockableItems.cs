/*
 * Stores upgrade state for the shaver and the ammo, each starting at level 0 with a zero modifier.
 * The shaver's modifier is a float and the ammo's is an int. UnlockableTypes lists the item kinds,
 * with None first.
 */
using UnityEngine;

public class UnlockableItems  {

	public UnlockableItems () {}

	public Shaver shaverProperties = new Shaver();
	public Ammo ammoProperties = new Ammo();

}

public class Shaver
{
	public int ItemLevel = 0;
	public float ModifierValue = 0f;
	public Color ColorModifier;
}

public class Ammo
{
	public int ItemLevel = 0;
	public int ModifierValue = 0;
	public Color ColorModifier;
}

public class UnlockableTypes 
{
	public enum types
	{
		None,
		Sheep,
		Wolf,
		Shaver,
		Ammo
	}
}

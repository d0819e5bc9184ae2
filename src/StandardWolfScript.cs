using UnityEngine;

public class StandardWolfScript : MonoBehaviour {

	public int pointsModifier; // This is the modifier applied to points this wolf gives
	public int shotsToDie; // How many shots I player to kill this wolf
	public int lifeBonus; // Number of wool points this wolf gives

	// Use this for initialization
	void Start () 
	{
		// Create a reference to the wolf attributes 
		StandardWolf prop = new StandardWolf();
		// When Start runs, these values overwrite anything set in the Inspector.
		pointsModifier = prop.pointsModifier;
		shotsToDie = prop.shotsToDie;
		lifeBonus = prop.lifeBonus;
	}
	
	// Update is called once per frame
	void Update () {
	}
}

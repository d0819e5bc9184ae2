/*
 * Shows the game-over screen. Start caches the background, the two button GUITextures and the two
 * hit-catcher objects by name. DoGameOver later loads the background texture from Resources,
 * enables all three GUITextures and moves the hit catchers to fixed x positions.
 */
using UnityEngine;

public class GameOverScreen : MonoBehaviour
{
	GUITexture background;
	GUITexture btnRestart;
	GUITexture btnMain;
	GameObject restartHitCatcher;
	GameObject mainHitCatcher;

	void Start () {
		background = GameObject.Find("backgroundGO").GetComponent<GUITexture>();
        btnMain = GameObject.Find("btnMainGO").GetComponent<GUITexture>();
		btnRestart = GameObject.Find("btnRestartGO").GetComponent<GUITexture>();
		restartHitCatcher = GameObject.Find("restartGOHitCatcher");
		mainHitCatcher = GameObject.Find("mainGOHitCatcher");
	}

    public void DoGameOver() {
		background.texture = Resources.Load("GameOverScrV3",typeof(Texture)) as Texture;
		background.enabled = true;
		btnMain.enabled = true;
		btnRestart.enabled = true;
		PositionHitCatchers();
    }

	/// <summary>
	/// Only x changes; each hit catcher keeps its own y and z.
	/// </summary>
	private void PositionHitCatchers() {
		float restX = -2.035f;
		float mainX = 2.37f;
		Vector3 newPosition = restartHitCatcher.transform.position;
		newPosition.x = restX;
		restartHitCatcher.transform.position = newPosition;
		
		newPosition = mainHitCatcher.transform.position;
		newPosition.x = mainX;
		mainHitCatcher.transform.position = newPosition;
	}
	
}

using UnityEngine;

/// <summary>
/// Loads a screen's background texture from Resources while the screen is shown and lets it go
/// when it is hidden. Each background is named after its texture.
/// </summary>
public class MaterialLoader : MonoBehaviour {
	
	public void LoadMainMenu(bool show){
		LoadTexture("MainMenu_Base", show);
	}
	
	public void LoadSettings(bool show){
		LoadTexture("BgSettings", show);
	}
	
	public void LoadPause(bool show){
		LoadTexture("BgPause", show);
	}
	
	public void LoadGameOver(bool show){
		LoadTexture("BgGameOver", show);
	}
	
	public void LoadStore(bool show){
		LoadTexture("BgStore", show);
	}
	
	public void LoadScores(bool show){
		LoadTexture("BgScores", show);
	}
	
	public void LoadTutorial(bool show){
		LoadTexture("TutorialPanel", show);
	}
	
	/// <summary>
	/// DifficultySelector swaps the chosen button's texture, so each opening of the panel gives
	/// all three their normal textures back.
	/// </summary>
	public void LoadDifficulty(){
		LoadTexture("btnEasy", true);
		LoadTexture("btnMedium", true);
		LoadTexture("btnHard", true);
	}
	
	/// <summary>
	/// btnOk is loaded only when the item can be bought; the info dialog shows Cancel alone.
	/// </summary>
	public void LoadStoreDialogBox(bool show, bool canBuy){
		LoadTexture("btnCancel", show);
		if(canBuy){
			LoadTexture("btnOk", show);
		}
	}
	
	private void LoadTexture(string objectName, bool show){
		GameObject.Find(objectName).renderer.material.mainTexture = show ? Resources.Load(objectName, typeof(Texture)) as Texture : null;
	}
}

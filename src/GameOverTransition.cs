/*
 * Plays the game-over transition. DoGoTransition stores the run's wool, round text and difficulty,
 * and a coroutine shows the transition texture on targetPlate and waits 1.3 seconds. It then
 * records the run in Config, opens the game-over screen through SceneManager, restores the plate
 * and freezes the game.
 */
using UnityEngine;

using System.Collections;

public class GameOverTransition : MonoBehaviour
{
    public Texture normalTexture;
    public Texture GOTransitionTexture;

    public GameObject targetPlate;
    
    int _gatheredWool;
    string _rounds;
    string _difficulty;
    public void DoGoTransition(int score, int gatheredWool, string rounds, string difficulty) {
        _gatheredWool = gatheredWool;
        _rounds = rounds;
        _difficulty = difficulty;
        StartCoroutine(GOTransition());
    }

    private void DOGameOverScr() {
        GameObject.Find("CameraLevel").GetComponent<Config>().AddToScoreList(_gatheredWool, _rounds, _difficulty);
        GameObject.Find("CameraLevel").GetComponent<Config>().AddTotalWool(_gatheredWool);
        GameObject.Find("CameraLevel").GetComponent<AudioListener>().enabled = false;
        GameObject.Find("CameraMainMenu").GetComponent<SceneManager>().DoGameOverScreen(_gatheredWool);
    }

    IEnumerator GOTransition() {
        targetPlate.active = true;
        targetPlate.renderer.enabled = true;
        targetPlate.renderer.material.mainTexture = GOTransitionTexture;
        yield return new WaitForSeconds(1.3f); //animation time
        DOGameOverScr();
        UndoGOTransition();
    }

    /// <summary>
    /// Sets Time.timeScale to 0 last. Because WaitForSeconds counts scaled time, a later
    /// GOTransition only finishes once the time scale is set back above 0.
    /// </summary>
    public void UndoGOTransition() {
        targetPlate.renderer.material.mainTexture = normalTexture;
        targetPlate.renderer.enabled = false;
        Time.timeScale = 0;
    }
}

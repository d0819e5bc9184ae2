/*
 * Fills the ScoreList text with rows from Config.fullScore and returns to the main menu when
 * btnExitScore is tapped. UpdateScores calls config.LoadSettings before building the text, so the
 * rows reflect the stored settings. Each row is followed by a blank line.
 */
using UnityEngine;

public class ScoreScreenManager : MonoBehaviour {

    private SceneManager manager;
    private Config config;

    void Start() {
        manager = GameObject.Find("CameraMainMenu").GetComponent<SceneManager>();
        config = GameObject.Find("CameraMainMenu").GetComponent<Config>();
    }

    public void UpdateScores() {
        config.LoadSettings();
        string scoreList = BuildScoreList();

        GameObject.Find("ScoreList").GetComponent<TextMesh>().text = scoreList;
    }

    /// <summary>
    /// A row such as "120|3" becomes "120 WOOL  ROUND: 3". Every row passed here needs at least two
    /// '|'-separated fields.
    /// </summary>
    private string ProcessScoreRow(string row) {
        string[] param = row.Split('|');
        return param[0] + " WOOL  ROUND: " + param[1];
    }

    private string BuildScoreList() {
        string[] aHolder = GameObject.Find("CameraMainMenu").GetComponent<Config>().fullScore;
        string outputString = string.Empty;

        foreach (string str in aHolder) {
            // A row equal to "0" after trimming is shown unformatted.
            if (str.Trim() == "0") { outputString += str + "\n\n"; }
            else { outputString += ProcessScoreRow(str) + "\n\n"; }
        }

        return outputString;
    }

    void OnEnable() {
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
    }

    void OnDisable() {
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
    }

    private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos) {
        FindButton(fingerPos);
    }

    private void PlaySound() {
        audio.Play();
    }

    private void FindButton(Vector2 screenPos) {
        Ray ray_to_check = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit[] hits = Physics.RaycastAll(ray_to_check);

        for (int i = 0; i < hits.Length; i++) {
            if (hits[i].collider.gameObject.name.Contains("btnExitScore")) {
                PlaySound();
                manager.DoMainMenu();
                break;
            }
        }
    }
}

/*
 * Button handlers for the game-over panel, each calling into the singleton managers and then
 * hiding the panel. Restart clears the grid, score and shapes; save-me asks for a shape that fits
 * and resumes play; home resets the score and shows the start-up panel.
 */
using UnityEngine;

public class GameOverPanelScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void RestartButtonClick()
    {
        GridManagerScript.Instance.ResetGrid();
        ScoreManagerScript.Instance.ResetScoreStatistics();
        ShapeManagerScript.Instance.ReAnimateShapes();
        UIManagerScript.Instance.IsEnableGameOverPanel = false;
    }

    public void OnSaveMeButtonClick()
    {
        ShapeManagerScript.Instance.GetFitableShape();
        UIManagerScript.Instance.IsEnableGameOverPanel = false;
    }

    public void OnHomebuttonClick()
    {
        ScoreManagerScript.Instance.ResetScoreStatistics();
        UIManagerScript.Instance.IsEnableGameOverPanel = false;
        UIManagerScript.Instance.IsEnableStartUpPanel = true;
    }
}

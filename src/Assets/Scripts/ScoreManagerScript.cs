/*
 * Keeps the current score in memory for other scripts, which reach it through the static Instance
 * set in Awake; resetting sets it back to zero.
 */
using UnityEngine;

public class ScoreManagerScript : MonoBehaviour {
    private static ScoreManagerScript scoreInstance;

    public static ScoreManagerScript Instance
    {
        get { return scoreInstance; }
    }

    private int score;

    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    void Awake()
    {
        scoreInstance = this;
    }

    public void ResetScoreStatistics()
    {
        score = 0;
    }
}

/*
 * Holds the board's theme sprites and the chosen theme numbers, which are stored in PlayerPrefs,
 * and repaints the board's cells in one theme. Other scripts reach it through the static Instance,
 * which Awake sets.
 */
using UnityEngine;

public class SceneManagerScript : MonoBehaviour {
    private static SceneManagerScript sceneInstance;

    public static SceneManagerScript Instance
    {
        get { return sceneInstance; }
    }

    // what the board's cells wear, one sprite a theme
    public Sprite[] hexThemes, squareThemes;

    public int CurrentHexThemeIndex
    {
        // This gives 0 until a theme number has been stored, because PlayerPrefs.GetInt falls back
        // to 0.
        get { return PlayerPrefs.GetInt("hexThemeIndex"); }
        set { PlayerPrefs.SetInt("hexThemeIndex", value); }
    }

    public int CurrentSquareThemeIndex
    {
        get { return PlayerPrefs.GetInt("squareThemeIndex"); }
        set { PlayerPrefs.SetInt("squareThemeIndex", value); }
    }

    void Awake()
    {
        sceneInstance = this;
    }

    public void ChangeTheme(int index)
    {
        // The sprite list follows the board's current shape, so index must be inside that array.
        // Null cells in the grid are skipped.
        Sprite[] themes = GridManagerScript.Instance.IsHexGrid ? hexThemes : squareThemes;
        foreach (GameObject cell in GridManagerScript.Instance.grid)
        {
            if (cell != null)
                cell.GetComponent<SpriteRenderer>().sprite = themes[index];
        }
    }
}

/*
 * Button handlers for the gameplay panel: a theme button that cycles themes and a pause button
 * that opens the pause panel, both playing the click sound.
 */
using UnityEngine;

public class GamePlayPanelScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void OnChangeThemeButtonClick()
	{
        AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_CLICK, 1);
        // Both theme indices advance together and wrap to 0 when they reach their array length;
        // for example, with three hex themes the index goes from 2 to 3 and then back to 0. Only
        // the index for the current grid kind is applied.
        SceneManagerScript.Instance.CurrentHexThemeIndex += 1;
        if (SceneManagerScript.Instance.hexThemes.Length == SceneManagerScript.Instance.CurrentHexThemeIndex)
            SceneManagerScript.Instance.CurrentHexThemeIndex = 0;

        SceneManagerScript.Instance.CurrentSquareThemeIndex += 1;
        if (SceneManagerScript.Instance.squareThemes.Length == SceneManagerScript.Instance.CurrentSquareThemeIndex)
            SceneManagerScript.Instance.CurrentSquareThemeIndex = 0;
        
        if(GridManagerScript.Instance.IsHexGrid)
        SceneManagerScript.Instance.ChangeTheme(SceneManagerScript.Instance.CurrentHexThemeIndex);
        else
        SceneManagerScript.Instance.ChangeTheme(SceneManagerScript.Instance.CurrentSquareThemeIndex);

	}

    public void OnPauseButtonClick()
    {
        AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_CLICK, 1);
        UIManagerScript.Instance.IsEnablePausePanel = true;
    }
}

/*
 * Theme picker panel that highlights the current square theme's button and, on click, writes the
 * chosen index to both hex and square theme slots of SceneManagerScript. On enable it also paints
 * the panel white or black from GridManagerScript's light flag. The back button asks
 * UIManagerScript to close this panel and reopen the startup panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class ThemePanelScript : MonoBehaviour
{
	public Image themePanel;
	
	public Color defaultColor;
	public Color selectedColor;
	
	[SerializeField]
	public Image[] backSprites;

	void Start ()
	{
		ResetStastitics();
	}
	
	void OnEnable()
	{
		// Unity's object-to-bool check skips the restyle while no grid manager exists; Start still
		// sets the highlights.
		if (GridManagerScript.Instance)
		{
			ResetStastitics();
			if(GridManagerScript.Instance.IsLight)
			{
				themePanel.color = Color.white;
			}
			else
			{
				themePanel.color = Color.black;
			}
		}
	}
	
	void Update ()
	{
	}
	
	private void ResetStastitics()
	{
		// Slot j is treated as theme j, so one sprite is highlighted when the index is within the
		// array's range and none otherwise.
		for (int j = 0; j < backSprites.Length; j++)
		{
			if (SceneManagerScript.Instance.CurrentSquareThemeIndex == j)
			{
				backSprites[j].color = selectedColor;
			}
			else
			{
				backSprites[j].color = defaultColor;
			}
		}
	}
	
	public void OnThemeButtonClick(int index)
	{
		AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_CLICK, 1f);
		SceneManagerScript.Instance.CurrentHexThemeIndex = index;
		SceneManagerScript.Instance.CurrentSquareThemeIndex = index;
		ResetStastitics();
	}
	
	public void OnBackButtonClick()
	{
		AudioManager.Instance.PlayAudioClip(ConstanceAndTags.AUDIO_CLICK, 1f);
		UIManagerScript.Instance.IsEnableThemChangerPanel = false;
		UIManagerScript.Instance.IsEnableStartUpPanel = true;
	}
}

/*
 * Singleton that shows and hides the game's UI panels. Most panel setters start WaitAndOpen, which
 * fires a "show" or "hide" Animator trigger and toggles the shared dark backdrop at once. After a
 * per-panel delay it sets the panel's active state, which gives a hide animation time to play. The
 * pause panel instead slides on and off screen through PauseCoroutine and Move. Callers only
 * assign the IsEnable... properties; the getters report activeSelf, which can lag a setter by its
 * delay.
 */
using UnityEngine;
using System.Collections;

public enum CheckIn
{
	NONE,
	FORWORD,
	BACKWORD,
	BOTH
}

public class UIManagerScript : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so Instance is null before that, and the last instance to wake wins.
	/// </summary>
	private static UIManagerScript uiInstance;
	private int rateUsPanelCounter;
	/// <summary>
	/// Keeps the running slide so a later pause toggle can stop it before starting a new one.
	/// </summary>
	private IEnumerator pauseCoroutine;
	
	public GameObject gameOverPanel;
	public GameObject backImage;
	public GameObject startUpPanel;
	public GameObject noMoreMovesPanel;
	public GameObject pausePanel;
	public GameObject themeChangerPanel;
	public GameObject settingPanel;
	
	private string lastPanelname = string.Empty;
		    
	void Awake ()
	{
		uiInstance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	public static UIManagerScript Instance
	{
		get
		{
			return uiInstance;
		}
	}
	
	public bool IsEnableGameOverPanel
	{
		get
		{ 
			return gameOverPanel.activeSelf;
		}
		set
		{
			// Both branches differ only in the backdrop flag, which follows value: opening shows
			// the backdrop and closing hides it.
			if (value)
			{
				StartCoroutine(WaitAndOpen(gameOverPanel, value, 0.3f, true));
			}
			else
			{
				StartCoroutine(WaitAndOpen(gameOverPanel, value, 0.3f, false));
			}
		}
	}
	
	public bool IsEnableStartUpPanel
	{
		get
		{ 
			return startUpPanel.activeSelf;
		}
		set
		{
			if (value)
			{
				StartCoroutine(WaitAndOpen(startUpPanel, value, 0.4f, true));
			}
			else
			{
				StartCoroutine(WaitAndOpen(startUpPanel, value, 0.5f, false));
			}
		}
	}
	
	public bool IsEnablePausePanel
	{
		get
		{ 
			return pausePanel.activeSelf;
		}
		set
		{
			// This also cancels any pending WaitAndOpen on this component, so its delayed
			// SetActive never runs.
			StopAllCoroutines();
			if (value)
			{
				
				StartCoroutine(PauseCoroutine(true));
			}
			else
			{
				
				StartCoroutine(PauseCoroutine(false));
			}
		}
	}
	
	/// <summary>
	/// Each slide starts from the panel's current position, so reversing mid-slide continues
	/// smoothly. Opening activates the panel before sliding to (0,0); closing slides to (0,2000)
	/// and only then deactivates it.
	/// </summary>
	private IEnumerator PauseCoroutine(bool isVal)
	{
		if (pauseCoroutine != null)
		{
			StopCoroutine(pauseCoroutine);
		}
		if (isVal)
		{
			pausePanel.SetActive(true);
			pauseCoroutine = Move(pausePanel, pausePanel.GetComponent<RectTransform>().anchoredPosition, new Vector2(0, 0), 0.2f);
			yield return StartCoroutine(pauseCoroutine);
		}
		else
		{
			pauseCoroutine = Move(pausePanel, pausePanel.GetComponent<RectTransform>().anchoredPosition, new Vector2(0, 2000), 0.2f);
			yield return StartCoroutine(pauseCoroutine);
			pausePanel.SetActive(false);

		}
	}
	
	public bool IsEnableNoMoreMovesPanel
	{
		get
		{ 
			return noMoreMovesPanel.activeSelf;
		}
		set
		{
			if (value)
			{
				StartCoroutine(WaitAndOpen(noMoreMovesPanel, value, 0.5f, true));
			}
			else
			{
				StartCoroutine(WaitAndOpen(noMoreMovesPanel, value, 0.5f, false));
			}
		}
	}
	
	public bool IsEnableThemChangerPanel
	{
		get
		{ 
			return themeChangerPanel.activeSelf;
		}
		set
		{
			if (value)
			{
				StartCoroutine(WaitAndOpen(themeChangerPanel, value, 0.5f, true));
			}
			else
			{
				StartCoroutine(WaitAndOpen(themeChangerPanel, value, 0.5f, false));
			}
		}
	}
	
	public bool IsEnableSettingPanel
	{
		get
		{ 
			return settingPanel.activeSelf;
		}
		set
		{
			if (value)
			{
				StartCoroutine(WaitAndOpen(settingPanel, value, 0f, true));
			}
			else
			{
				StartCoroutine(WaitAndOpen(settingPanel, value, 0.7f, false));
			}
		}
	}
	
	public string LastPanelName
	{
		get
		{ 
			return lastPanelname;
		}
		set
		{ 
			lastPanelname = value;
		}
	}
	
	/// <summary>
	/// Without an Animator the panel is just toggled after t seconds. When opening, it is activated
	/// before the trigger so the Animator can receive it.
	/// </summary>
	private IEnumerator WaitAndOpen(GameObject gm, bool isEnable, float t, bool isEnableBackground)
	{
		Animator animPanel = gm.GetComponent<Animator>();
		if (animPanel != null)
		{
			if (isEnable)
			{
				gm.SetActive(true);
				animPanel.SetTrigger("show");
			}
			else
			{
				animPanel.SetTrigger("hide");
			}
		}
		if (isEnableBackground)
		{
			backImage.SetActive(true);
		}
		else
		{
			backImage.SetActive(false);
		}
		yield return new WaitForSeconds(t);
		gm.SetActive(isEnable);
	}
	
	/// <summary>
	/// Moves the anchored position from start to end over time seconds. For example, time 0.2 gives
	/// rate 5, so at about 60 fps i grows by about 0.083 per frame and the slide ends in about 12
	/// frames.
	/// </summary>
	private IEnumerator Move(GameObject gm, Vector2 from, Vector2 to, float time)
	{
		float rate = 1.0f / time;
		float i = 0.0f;
		RectTransform rectTrans = gm.GetComponent<RectTransform>();
		while (i < 1.0f)
		{
			i += rate * Time.deltaTime;
			// On the last frame i can pass 1, but Vector2.Lerp clamps it, so the panel stops
			// exactly at to.
			rectTrans.anchoredPosition = Vector2.Lerp(from, to, i);
			yield return 0;
		}
	}
}

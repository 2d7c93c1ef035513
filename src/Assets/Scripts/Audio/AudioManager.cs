/*
 * Global audio player reached through Instance, which Awake sets, using two AudioSource components
 * on the same object: the first plays sound effects and the second loops background music. The
 * sound and music switches persist in PlayerPrefs as 1 or 0 and default to on. Start fetches the
 * sources, so it must run before any play call.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    static AudioManager audioManager;
    /// <summary>
    /// Filled by GetComponents in component order, so the object needs at least two AudioSources:
    /// index 0 plays effects and index 1 plays music.
    /// </summary>
    private AudioSource[] audioSource;
		
	public AudioClip inGameLoop;

	public AudioClip menuLoop;

	public AudioClip[] clips;

    public static AudioManager Instance
    {
        get
        {
            return audioManager;
        }
    }
		
	
	public bool IsSound
	{
	
		set{
			
			if(value==true)
			{
                PlayerPrefs.SetInt("isSound", 1);
			}
			else
			{
                PlayerPrefs.SetInt("isSound", 0);
			}
		}
		
		get{
			
			// A missing key is written as 1, so sound counts as on until it is turned off; any
			// stored value other than 0 reads as on.
			if(!PlayerPrefs.HasKey("isSound"))
			{
				PlayerPrefs.SetInt("isSound",1);
			}
			
			if(PlayerPrefs.GetInt("isSound")==0)
			{
				return false;
				
			}
			else
			{
			
				return true;
			}
		}
	}
		
	public bool IsMusic
	{
	
		set{
			
			if(value==true)
			{
				PlayerPrefs.SetInt("isMusic",1);
        }
			else
			{
                PlayerPrefs.SetInt("isMusic", 0);
			}
		}
		
		get{
			
			// Same default-on rule as IsSound, under its own key.
			if(!PlayerPrefs.HasKey("isMusic"))
			{
				PlayerPrefs.SetInt("isMusic",1);
			}
			
			if(PlayerPrefs.GetInt("isMusic")==0)
			{
				return false;
				
			}
			else
			{
				return true;
			}
			
		}
	}

    void Awake()
	{
		audioManager=this;
    }

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponents<AudioSource>();
        // On startup, music follows the stored setting at full volume.
        StartInGameLoop(IsMusic,1); 
    }
	
	// Update is called once per frame
	void Update () {
		
	}
	
	#region music

    public void StartMenuMusicLoop(bool isMusic,float vol=1)
	{
        audioSource[1].volume = vol;
        if (isMusic == true)
        {
            audioSource[1].loop = true;
            audioSource[1].clip = menuLoop;
            audioSource[1].Play();
        }
        else
        {
            audioSource[1].Stop();
            audioSource[1].clip = null;
        }
    }

    public void StartInGameLoop(bool isMusic,float vol=1)
	{

		audioSource[1].volume=vol;
        if (isMusic == true)
        {
            audioSource[1].loop = true;
            audioSource[1].clip = inGameLoop;
            audioSource[1].Play();
        }
        else
        {
            audioSource[1].Stop();
            audioSource[1].clip = null;
        }
	}
	
	public void PauseInGameMusicLoop()
	{
        audioSource[1].Pause();
    }
	
	public void UnpauseInGameMusicLoop()
	{
        audioSource[1].UnPause();
    }
	
	#endregion
	
	#region Audio
    public void StopAudio()
    {
        audioSource[0].Stop();
        audioSource[0].clip = null;
    }
	public void PlayAudioClip(string audioClipName,float volume=1)
	{
        audioSource[0].loop=false;
		// Effects stay silent while IsSound is off. The clip is found by a linear name match where
		// the first match wins, and an unknown name plays nothing; PlayOneShot lets effects
		// overlap.
		if(IsSound)
		{
			for(int i=0;i<clips.Length;i++)
			{
				if(clips[i].name==audioClipName)
				{
                    audioSource[0].PlayOneShot(clips[i],volume);
					break;
				}
			}
		}
	}
    
    public void PlayAudioClipInLoop(string audioClipName, float volume = 1)
    {
        // Setting the clip replaces whatever source 0 was looping, and loop is set even when sound
        // is off.
        audioSource[0].loop = true;
        if (IsSound)
        {
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i].name == audioClipName)
                {
                    audioSource[0].clip = clips[i];
                    audioSource[0].Play();
                    break;
                }
            }
        }
    }
    #endregion
}

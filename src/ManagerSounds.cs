/*
 * Keeps one persistent sound manager that loads the on/off switches from PlayerPrefs, registers a
 * fixed list of native sounds, and plays them by name on pooled ItemAudioSource children. A play
 * request looks the name up in arraySounds, takes the first item whose active is false or creates
 * a new one, and hands the DataSound to it. The static switches set the global effects and
 * backgrounds factors to 1 or 0. Their setters push the new value to items of the matching
 * AUDIO_TYPE through UpdateVolume.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// EMPTY is the type of a new item, and UpdateVolume changes neither volume for it.
/// </summary>
public enum AUDIO_TYPE
{
	EMPTY,
	BACKGROUND,
	EFFECT
}

public class ManagerSounds : MonoBehaviour 
{
	public Text Text_Log;

	public List< DataSound > arraySounds;

	public static float volumeGlobalEffects = 0.0f;
	public static float volumeGlobalBackgrounds = 0.0f;

	/// <summary>
	/// These mirror PlayerPrefs keys that store 1 for on and 2 for off. The value 0 is left for a
	/// key that was never written.
	/// </summary>
	static bool _soundOn = false;
	static bool _soundOnEffects = false;
	static bool _soundOnBackgrounds = false;

	public GameObject prefabItemAudioSource;
	/// <summary>
	/// The list grows through CreateAudioSource, and the switch setters walk it to update volumes.
	/// </summary>
	[HideInInspector]
	public List< ItemAudioSource > arrayItemAudioSource;

	public System.Action CallBackChanged = null;

	static ManagerSounds instance;

	public static ManagerSounds Instance { get { return instance; } }

	// Use this for initialization
	void Awake () 
	{
		// A duplicate destroys its own GameObject and returns, so InitContent runs only for the
		// surviving instance.
		if( instance != null && instance != this ) 
		{
			Destroy (this.gameObject);
			return;
		}
		instance = this;

		DontDestroyOnLoad (this.gameObject);

		InitContent ();
	}

	public void InitContent()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so the first launch writes all three
		// switches as on.
		if (PlayerPrefs.GetInt ("SoundOn") == 0) {
			PlayerPrefs.SetInt ("SoundOn", 1);
			PlayerPrefs.SetInt ("SoundOnEffects", 1);
			PlayerPrefs.SetInt ("SoundOnBackgrounds", 1);
		}

		_soundOn = PlayerPrefs.GetInt ("SoundOn") == 1 ? true : false;
		_soundOnEffects = PlayerPrefs.GetInt ("SoundOnEffects") == 1 ? true : false;
		_soundOnBackgrounds = PlayerPrefs.GetInt ("SoundOnBackgrounds") == 1 ? true : false;

		volumeGlobal = _soundOn == true ? 1.0f : 0.0f;
		volumeGlobalEffects = _soundOnEffects == true ? 1.0f : 0.0f;
		volumeGlobalBackgrounds = _soundOnBackgrounds == true ? 1.0f : 0.0f;

		for (int i = 0; i < arrayItemAudioSource.Count; i++) 
		{
			arrayItemAudioSource[i].UpdateVolume();
		}

		// This runs before the Create calls below, each of which loads a file through
		// AndroidNativeAudio.load.
		AndroidNativeAudio.makePool(3);

		// Each entry is appended, so a second InitContent call adds duplicates and GetAudioClip
		// returns the first match. A name with a folder, such as "UISounds/bonus", loads
		// "UISounds/bonus.mp3".
		arraySounds.Add( DataSound.Create("dobby_hit", 1.0f) );
		arraySounds.Add( DataSound.Create("dobby_miss", 1.0f) );
		arraySounds.Add( DataSound.Create("dobby_shoot", 1.0f) );

		arraySounds.Add( DataSound.Create("dumbledore_hit", 1.0f) );
		arraySounds.Add( DataSound.Create("dumbledore_miss", 1.0f) );
		arraySounds.Add( DataSound.Create("dumbledore_shoot", 1.0f) );

		arraySounds.Add( DataSound.Create("hagrid_hit", 1.0f) );
		arraySounds.Add( DataSound.Create("hagrid_miss", 1.0f) );
		arraySounds.Add( DataSound.Create("hagrid_shoot", 1.0f) );

		arraySounds.Add( DataSound.Create("harry_hit", 1.0f) );
		arraySounds.Add( DataSound.Create("harry_miss", 1.0f) );
		arraySounds.Add( DataSound.Create("harry_shoot", 1.0f) );

		arraySounds.Add( DataSound.Create("hermione_hit", 1.0f) );
		arraySounds.Add( DataSound.Create("hermione_miss", 1.0f) );
		arraySounds.Add( DataSound.Create("hermione_shoot", 1.0f) );

		arraySounds.Add( DataSound.Create("madeye_hit", 1.0f) );
		arraySounds.Add( DataSound.Create("madeye_miss", 1.0f) );
		arraySounds.Add( DataSound.Create("madeye_shoot", 1.0f) );

		arraySounds.Add( DataSound.Create("ron_hit", 1.0f) );
		arraySounds.Add( DataSound.Create("ron_miss", 1.0f) );
		arraySounds.Add( DataSound.Create("ron_shoot", 1.0f) );

		arraySounds.Add( DataSound.Create("snape_hit", 1.0f) );
		arraySounds.Add( DataSound.Create("snape_miss", 1.0f) );
		arraySounds.Add( DataSound.Create("snape_shoot", 1.0f) );

		arraySounds.Add( DataSound.Create("malfoi_shoot", 1.0f) );
		arraySounds.Add( DataSound.Create("umbridge_shoot", 1.0f) );
		arraySounds.Add( DataSound.Create("voldemort_lightning", 1.0f) );
		arraySounds.Add( DataSound.Create("voldemort_shoot", 1.0f) );


		arraySounds.Add( DataSound.Create("UISounds/bonus", 1.0f) );
		arraySounds.Add( DataSound.Create("UISounds/choose_character", 1.0f) );
		arraySounds.Add( DataSound.Create("UISounds/paper_scroll", 1.0f) );
		arraySounds.Add( DataSound.Create("UISounds/record", 1.0f) );
		arraySounds.Add( DataSound.Create("UISounds/revive", 1.0f) );
		arraySounds.Add( DataSound.Create("UISounds/select_character", 1.0f) );
		arraySounds.Add( DataSound.Create("UISounds/star", 1.0f) );
		arraySounds.Add( DataSound.Create("UISounds/unlock", 1.0f) );
	}

	public static void ChangeState()
	{
		SoundsOn = !_soundOn;
	}

	public static  bool SoundsOn
	{
		get
		{
			return _soundOn;
		}
		set
		{
			// Turning the master off also turns both sub-switches off, and turning it on turns
			// both on, which overwrites their saved values.
			if( value == false )
			{
				PlayerPrefs.SetInt ("SoundOn", 2);
			} 
			else 
			{
				PlayerPrefs.SetInt ("SoundOn", 1);
			}

			_soundOn = value;

			volumeGlobal = _soundOn == true ? 1.0f : 0.0f;

			SoundOnEffects = _soundOn;
			SoundOnBackgrounds = _soundOn;

			// Without an instance, the PlayerPrefs writes and static fields still change, but no
			// callback runs.
			if (instance == null)
			{
				return;
			}

			if (instance.CallBackChanged != null) 
			{
				instance.CallBackChanged();
			} 
		}
	}

	public static  bool SoundOnEffects
	{
		get
		{
			return _soundOnEffects;
		}
		set
		{
			if( value == false )
			{
				PlayerPrefs.SetInt ("SoundOnEffects", 2);
			} 
			else 
			{
				PlayerPrefs.SetInt ("SoundOnEffects", 1);
			}

			_soundOnEffects = value;

			// Only items whose audioType is EFFECT are refreshed. A value set before Awake reaches
			// no items because instance is null.
			volumeGlobalEffects = _soundOnEffects == true ? 1.0f : 0.0f;

			if (instance == null)
			{
				return;
			}

			for (int i = 0; i < instance.arrayItemAudioSource.Count; i++) 
			{
				if( instance.arrayItemAudioSource[i].audioType == AUDIO_TYPE.EFFECT )
				{
					instance.arrayItemAudioSource[i].UpdateVolume();
				}
			}
		}
	}

	public static  bool SoundOnBackgrounds
	{
		get
		{
			return _soundOnBackgrounds;
		}
		set
		{
			if( value == false )
			{
				PlayerPrefs.SetInt ("SoundOnBackgrounds", 2);
			} 
			else 
			{
				PlayerPrefs.SetInt ("SoundOnBackgrounds", 1);
			}

			_soundOnBackgrounds = value;

			volumeGlobalBackgrounds = _soundOnBackgrounds == true ? 1.0f : 0.0f;

			if (instance == null)
			{
				return;
			}

			for (int i = 0; i < instance.arrayItemAudioSource.Count; i++) 
			{
				if( instance.arrayItemAudioSource[i].audioType == AUDIO_TYPE.BACKGROUND )
				{
					instance.arrayItemAudioSource[i].UpdateVolume();
				}
			}
		}
	}

	public static void StopSound( string soundName )
	{
		if (instance == null)
		{
			return;
		}

		for (int i = 0; i < instance.arrayItemAudioSource.Count; i++) 
		{
			if( instance.arrayItemAudioSource[i].dataSound != null )
			{
				// Matches by clip name first, then by soundName, and stops only the first matching
				// item. For example, two items playing "UISounds/star" need two calls.
				if( instance.arrayItemAudioSource[i].dataSound.sound != null && instance.arrayItemAudioSource[i].dataSound.sound.name == soundName )
				{					
					instance.arrayItemAudioSource[i].StopSound();
					return;
				} 
				else if( instance.arrayItemAudioSource[i].dataSound.soundName != null )
				{
					if( instance.arrayItemAudioSource[i].dataSound.soundName == soundName )
					{
						instance.arrayItemAudioSource[i].StopSound();
						return;
					}
				}
			}
		}
	}

	public static void	StopAllSounds()
	{
		if (instance == null)
		{
			return;
		}

		for (int i = 0; i < instance.arrayItemAudioSource.Count; i++) 
		{
			// Native items keep dataSound after this call, so only their streams are stopped.
			instance.arrayItemAudioSource[i].StopSound();
		}
	}

	public static void PlayEffect( string soundName, bool looped = false )
	{
		if (instance == null)
		{
			return;
		}

		// A missing name is only logged, and no item is taken or created.
		DataSound nDataSound = GetAudioClip (soundName);
		if (nDataSound != null)
		{
			// Native playback leaves active false, so an item that is streaming can come back
			// here. Its PlayEffect then stops the earlier stream before starting the new one.
			ItemAudioSource nItemAudioSource = instance.GetFreeAudioSource();
			nItemAudioSource.PlayEffect( nDataSound, looped );

			return;
		} 
		else 
		{
			Debug.Log("No audio file - " + soundName);
		}
	}

	public static void PlayBackground( string soundName )
	{
		if (instance == null)
		{
			return;
		}

		DataSound nDataSound = GetAudioClip (soundName);
		if (nDataSound != null)
		{
			ItemAudioSource nItemAudioSource = instance.GetFreeAudioSource();
			// Backgrounds come from the same pool as effects. The audioType that PlayBackground
			// sets decides which switch later changes this item's volume.
			nItemAudioSource.PlayBackground( nDataSound );

			return;
		} 
		else 
		{
			Debug.Log("No audio file - " + soundName);
		}
	}

	public static DataSound GetAudioClip( string soundName )
	{
		if (instance == null)
		{
			return null;
		}

		for (int i = 0; i < instance.arraySounds.Count; i++) 
		{

			// A linear scan returns the first entry whose clip name or soundName equals the
			// argument. It returns null when there is no match or no instance.
			if( instance.arraySounds[i].sound != null && instance.arraySounds[i].sound.name == soundName )
			{
				return instance.arraySounds[i];
			} else if (instance.arraySounds[i].soundName == soundName)
			{
				return instance.arraySounds[i];
			}
		}

		return null;
	}

	private ItemAudioSource GetFreeAudioSource()
	{
		for (int i = 0; i < arrayItemAudioSource.Count; i++) 
		{
			if( arrayItemAudioSource[i].active == false )
			{
				return arrayItemAudioSource[i];
			}
		}

		return CreateAudioSource ();
	}

	private ItemAudioSource CreateAudioSource()
	{
		// The item is created as a child of the manager and added to the list, so the switch
		// setters and StopAllSounds reach it.
		ItemAudioSource nItemAudioSource = ItemAudioSource.Create( this.transform );
		arrayItemAudioSource.Add( nItemAudioSource );

		return nItemAudioSource;
	}

	/// <summary>
	/// InitContent and the master setter set this to 1 or 0, alongside the two sub-factors.
	/// </summary>
	public static float volumeGlobal = 0;
}

/*
 * Plays one sound at a time on its own child GameObject, either through a Unity AudioSource or
 * through an AndroidNativeAudio stream, choosing by DataSound.isNative. The final volume is the
 * sound's own volume times the static ManagerSounds effects or backgrounds factor, and
 * UpdateVolume recomputes it when those factors change. For Unity playback, Update clears active
 * once the clip ends, which returns the item to the pool.
 */
using UnityEngine;

public class ItemAudioSource : MonoBehaviour 
{
	public string sourceName;

	public AUDIO_TYPE audioType = AUDIO_TYPE.EMPTY;

	public AudioSource source = null;

	public DataSound dataSound = null;

	public bool active = false;

	/// <summary>
	/// ID of the current native stream, or -1 when there is none. Each Play method stops the
	/// previous stream first, so an item holds at most one stream.
	/// </summary>
	public int streamID = -1;

	public static ItemAudioSource Create( Transform tr )
	{
		GameObject go = new GameObject();
		go.transform.SetParent(tr);

		ItemAudioSource nItemAudioSource = go.AddComponent< ItemAudioSource >();

		nItemAudioSource.source = go.AddComponent<AudioSource>();

		return nItemAudioSource;
	}

	public  void PlayEffect( DataSound dataSound, bool looped )
	{
		if (streamID != -1)
		{
			try 
			{
				AndroidNativeAudio.stop(streamID);
			} catch (System.Exception ex) {
			}
			streamID = -1;
		}

		// The native branch sets audioType and dataSound but leaves active unchanged. It plays
		// only if Init obtained a file ID.
		if (dataSound.isNative == true)
		{
			this.audioType = AUDIO_TYPE.EFFECT;
			this.dataSound = dataSound;
			if (dataSound.fileSoundID != -1)
			{
				try 
				{
					streamID = AndroidNativeAudio.play(dataSound.fileSoundID, dataSound.volume * ManagerSounds.volumeGlobalEffects, -1, 1, looped ? -1 : 0, 1);
				} catch (System.Exception ex) {
				}
			}
			return;
		}

		try 
		{


		this.audioType = AUDIO_TYPE.EFFECT;
		this.active = true;
		this.dataSound = dataSound;

		// When effects are off the global factor is 0, so 0 * 0.8 gives silence while the clip
		// still plays.
		source.volume = ManagerSounds.volumeGlobalEffects * dataSound.volume;
		source.loop = looped;
		source.clip = dataSound.sound;
		source.Play();

		} catch (System.Exception ex) {
		}
	}
	
	public void PlayBackground( DataSound dataSound )
	{
		if (streamID != -1)
		{
			try 
			{
				AndroidNativeAudio.stop(streamID);
			} catch (System.Exception ex) {
			}
			streamID = -1;
		}

		if (dataSound.isNative == true)
		{
			this.audioType = AUDIO_TYPE.BACKGROUND;
			this.dataSound = dataSound;
			if (dataSound.fileSoundID != -1)
			{
				try 
				{
					streamID = AndroidNativeAudio.play(dataSound.fileSoundID, dataSound.volume * ManagerSounds.volumeGlobalBackgrounds, -1, 1, -1, 1);
				} catch (System.Exception ex) {
				}
			}
			return;
		}

		try 
		{
			this.audioType = AUDIO_TYPE.BACKGROUND;
			this.active = true;
			this.dataSound = dataSound;
			
			source.loop = true;
			source.clip = dataSound.sound;
			source.volume = dataSound.volume  * ManagerSounds.volumeGlobalBackgrounds;
			source.Play();

		} catch (System.Exception ex) {
		}
	}

	public void UpdateVolume()
	{
		// Returns early when no sound was assigned. If setVolume throws, streamID is reset to -1
		// so later calls skip the native branch.
		if (dataSound == null)
		{
			return;
		}

		if (streamID != -1)
		{
			try 
			{
				if (audioType == AUDIO_TYPE.BACKGROUND)
				{
					AndroidNativeAudio.setVolume(streamID, dataSound.volume * ManagerSounds.volumeGlobalBackgrounds, -1);

				} else if (audioType == AUDIO_TYPE.EFFECT) {

					AndroidNativeAudio.setVolume(streamID, dataSound.volume * ManagerSounds.volumeGlobalEffects, -1);

				}

			} catch (System.Exception ex) {
				streamID = -1;
			}
		}

		if (dataSound.isNative == false && source.clip != null)
		{
			// An EMPTY item matches neither branch and keeps its current volume.
			if (audioType == AUDIO_TYPE.BACKGROUND)
			{
				source.volume = dataSound.volume  * ManagerSounds.volumeGlobalBackgrounds;
				
			} else if (audioType == AUDIO_TYPE.EFFECT) {
				
				source.volume = dataSound.volume  * ManagerSounds.volumeGlobalEffects;
				
			}

			streamID = -1;
		}
	}

	public void StopSound()
	{
		// For native sounds this stops the stream but keeps dataSound and active, so
		// ManagerSounds.StopSound can still match this item by name.
		if (dataSound != null && dataSound.isNative == true)
		{
			if (dataSound.fileSoundID != -1 && streamID != -1)
			{
				try 
				{
					AndroidNativeAudio.stop(streamID);

					streamID = -1;
				} catch (System.Exception ex) {
				}
			}
			return;
		}

		try 
		{
		this.active = false;
		this.dataSound = null;
		source.clip = null;
		source.Stop();
		} catch (System.Exception ex) {
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (this.active == true)
		{
			// Clearing active here is what lets GetFreeAudioSource hand this item out again.
			if (source.isPlaying == false && dataSound.isNative == false)
			{
				dataSound = null;
				this.active = false;
			}
		}
	}
}

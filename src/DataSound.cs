/*
 * Describes one sound by clip or name, base volume and native flag; Create builds a native entry
 * and calls Init, which loads the name plus ".mp3" through AndroidNativeAudio and keeps the
 * returned ID in fileSoundID.
 */
using UnityEngine;

[System.Serializable]
public class DataSound 
{
	public AudioClip sound = null;
	public string soundName = "l";
	public float volume = 1.0f;
	public bool isNative = false;

	public int fileSoundID = -1;

	public static DataSound Create( string soundName, float volume )
	{
		DataSound nDataSound = new DataSound();
		nDataSound.soundName = soundName;

		nDataSound.volume = volume;

		nDataSound.isNative = true;
		nDataSound.Init();

		return nDataSound;
	}

	public void Init()
	{
		if (isNative == true && soundName != "l")
		{
			try 
			{
			fileSoundID = AndroidNativeAudio.load(soundName + ".mp3", false, null);
			} catch (System.Exception ex) {
				throw;
			}
		}
	}
}

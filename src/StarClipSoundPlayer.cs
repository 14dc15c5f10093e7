/*
 * Plays the UISounds/star effect through ManagerSounds when PlayStarClip is called.
 */
using UnityEngine;

public class StarClipSoundPlayer : MonoBehaviour
{
	public AudioClip starClip;

	public void PlayStarClip ()
	{
		ManagerSounds.PlayEffect ("UISounds/star");
	}
}

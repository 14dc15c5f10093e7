/// <summary>
/// EFFECT is zero, so an unset field reads EFFECT.
/// </summary>
public enum AUDIO_TYPE
{
	EFFECT,
	BACKGROUND
}

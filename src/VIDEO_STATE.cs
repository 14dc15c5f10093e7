/// <summary>
/// NONE is zero, so an unset field reads NONE.
/// </summary>
public enum VIDEO_STATE
{
	NONE,
	WATCHED,
	ERROR,
	CANCEL
}

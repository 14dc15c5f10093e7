/// <summary>
/// States of a gift: none, counting down, opened or not available.
/// </summary>
public enum GIFT_STATE
{
	NONE,COUNT_DOWN,OPENED, NOT_AVAILABLE
}

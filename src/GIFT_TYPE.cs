/// <summary>
/// Kinds of gift: a free one or one tied to a video.
/// </summary>
public enum GIFT_TYPE
{
	FREE,
	VIDEO
}

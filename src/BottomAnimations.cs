/// <summary>
/// Names the animations passed to EvenlyGroup.PlayAnimation for the bottom button group.
/// </summary>
public enum BottomAnimations { 
	SHOW, 
	HIDE, 
	FADE_IN, 
	FADE_OUT, 
	DROP_DOWN, 
	BRING_UP,
	SWING
}

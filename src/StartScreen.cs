/*
 * Start menu screen. Init fills the high score, a random message, the theme's button sprite and
 * the mute icon; the buttons move the game to play or the character shop, toggle sound, rate, or
 * show the leaderboard. Each time it is enabled, input stays off for half a second, and show and
 * hide animations depend on the previous and next game state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class StartScreen : Screen
{

	public Text bestScoreText;
	public Text messageText;
	public Image muteImage;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;
	public List<Image> buttonsImage;
	public List<SpriteThemeConformity> buttonsImageTheme;
	public Animator topPanelAnimator;
	public List<Animator> buttonsAnimators;
	public Animator text_taptoplay;
	public EvenlyGroup evenlyGroup;
	public List<string> messages = new List<string>();
	public bool taped=false;

	public Button Button_Start;
	public CanvasGroup CG_Bottom;
		
	public override void Init ()
	{
		base.Init ();
		SetHighScore ();
		ShowMessage ();
		ChangeButtonsTheme ();
		SetMuteImage ();
	}
	private void OnEnable()
	{
		// Resets both guards so the screen accepts one navigation again each time it is enabled.
		active = true;
		taped = false;
		Button_Start.interactable = false;
		CG_Bottom.interactable = false;
		// Start button and bottom group become interactable only after 0.5 s, so taps in that
		// first half second are ignored.
		StartCoroutine (DelayActivation ());
	}
	IEnumerator DelayActivation()
	{
		yield return new WaitForSeconds (0.5f);
		Button_Start.interactable = true;
		CG_Bottom.interactable = true;
	}

	public void ShowGameScreen ()
	{
		if(!active)
			return;
		active=false;
		// taped is a second guard so the Game state is set at most once per enable.
		if (!taped) {
			taped=true;
			GameController.Instance.SetGameState (GameController.GameState.Game);
		}
	}



	public void ShowShopScreen ()
	{
		if(!active)
			return;
		active=false;
		GameController.Instance.SetGameState (GameController.GameState.CharacterShop);
	}

	public void Rate ()
	{
		Application.OpenURL ("market://details?id=com.prilaria.magichero");
	}

	public void MuteSounds ()
	{
		ManagerSounds.ChangeState ();
		// Reads SoundsOn after the toggle so the icon matches the new state.
		SetMuteImage ();

	}

	public void ShowLeaderboard ()
	{
		ManagerPlayServices.Instance.ShowLeaderBoard ();
	}

	protected override void ShowAnimation ()
	{
		base.ShowAnimation (); 
		topPanelAnimator.CrossFade ("show", 0);
		// Coming back from Finish uses BRING_UP with 0.3; any other previous state uses SWING with
		// 1.
		if (GameController.Instance.prevState == GameController.GameState.Finish) {
			evenlyGroup.PlayAnimation (BottomAnimations.BRING_UP, 0.3f);
		} else {
			evenlyGroup.PlayAnimation (BottomAnimations.SWING, 1f);
		}

	}

	protected override void HideAnimation ()
	{
		base.HideAnimation ();
		text_taptoplay.SetTrigger("FadeOut");
		topPanelAnimator.CrossFade ("hide", 0);
		// Heading to the character shop fades the buttons out; any other next state drops them
		// down.
		if (GameController.Instance.NextState != GameController.GameState.CharacterShop) {
			evenlyGroup.PlayAnimation (BottomAnimations.DROP_DOWN, 0.2f);
		} else {
			evenlyGroup.PlayAnimation (BottomAnimations.FADE_OUT, 0.2f);
		}
	}

	void SetMuteImage ()
	{
		if (!ManagerSounds.SoundsOn) {
			muteImage.overrideSprite = soundOffSprite;
		} else {
			muteImage.overrideSprite = soundOnSprite;
		}
	}

	void SetHighScore ()
	{
		bestScoreText.text = string.Format ("High Score: {0}", GameController.Instance.playerData.HighScore);
	}

	void ShowMessage ()
	{
		// Integer Random.Range excludes the upper bound, so every message can be picked; an empty
		// list makes the index out of range.
		messageText.text = messages [Random.Range (0, messages.Count)];
	}

	void ChangeButtonsTheme ()
	{
		Debug.Log ("-----  "+GameController.Instance.CurrentTheme);
		// Find returns null when no entry matches the current theme, so each theme needs an entry.
		Sprite sprite = buttonsImageTheme.Find (item => item.theme == GameController.Instance.CurrentTheme).sprite;
		foreach (Image image in buttonsImage) {
			image.overrideSprite = sprite;
		}
	}
}

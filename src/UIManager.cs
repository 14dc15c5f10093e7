/*
 * Shows the screen matching a game state, hides the current one, and updates the coin counter with
 * an animated count.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	public Text coinsText;
	public Animator animatorCoins;
	public List<Screen> screens=new List<Screen> ();
	private Screen currentScreen;

	public void HideCurrentScreen (float time)
	{
		if (currentScreen != null) {
			currentScreen.Hide (time);
			// Clearing the reference makes a repeated call a no-op.
			currentScreen = null;
		}
	}

	public void SetScreen (GameController.GameState gameTypeScreen)
	{
		foreach (Screen item in screens) {
			// Shows every matching screen without hiding the old one; if several match, the last
			// becomes current.
			if (item.type == gameTypeScreen) {
				item.Show ();
				currentScreen = item;
			}
		}
	}

	public void SetCoinsCount ()
	{
		int prevValue = int.Parse (coinsText.text);
		// A text of -1 means no count shown yet, so the value is written without animation;
		// non-numeric text makes int.Parse throw.
		if (prevValue == -1) {
			coinsText.text = GameController.Instance.playerData.Coins.ToString ();
		} else {
			animatorCoins.SetTrigger ("Blink");
			// Tweens from the shown value to the stored coins over 0.1 s: 40 to 100 shows
			// truncated ints in between, and onComplete writes the exact final count.
			iTween.ValueTo (this.gameObject, iTween.Hash (
				"from", prevValue,
				"to", GameController.Instance.playerData.Coins,
				"EaseType", iTween.EaseType.easeInQuad,
				"time", 0.1f,
				"onupdate", (System.Action<object>)((newValue) => {
					float value = (float)newValue;
			                coinsText.text = ((int)value).ToString ();
				}),
				"onComplete", (System.Action<object>)((newValue) => {
					coinsText.text = GameController.Instance.playerData.Coins.ToString ();
				})));
		}

	}
}

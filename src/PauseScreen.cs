/*
 * Runs the pause menu. Init writes the current score, sets the mute icon, applies the theme's
 * button sprite and deactivates each animated button; ShowAnimation then brings the buttons back
 * one at a time. Hiding plays the buttons' hide animations in reverse order, 0.1 seconds apart.
 * Continue returns to the Game state, Replay and ShowStartScreen hand off to the game controller,
 * and Mute toggles the sound and refreshes its icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : Screen
{
    public Text scoreText;
    public Image muteImage;
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;

    // Theme.
    public List<Image> buttonsImage;
    public List<SpriteThemeConformity> buttonThemes;

    public List<Animator> buttonsAnimator;

    public override void Init()
    {
        base.Init();

        scoreText.text = GameController.Instance.CurrentScore.ToString();

        SetMuteImage();
        // Change image of buttons in game theme.
        Sprite buttonSprite = buttonThemes.Find(item => item.theme == GameController.Instance.CurrentTheme).sprite;
        foreach (Image image in buttonsImage)
        {
             image.overrideSprite = buttonSprite;
        }
        
        // The buttons start inactive so that ShowButtonsAnimation can activate each one just as
        // its show animation starts.
        foreach(Animator animator in buttonsAnimator)
        {
            animator.gameObject.SetActive(false);
        }
    }

    public void Continue()
    {
        GameController.Instance.SetGameState(GameController.GameState.Game);
    }

    public void ShowLeaderboard()
    {
        ManagerPlayServices.Instance.ShowLeaderBoard();
    }

    public void Replay()
    {
        GameController.Instance.RestartCurrentGame();
    }

    public void Mute()
    {
        ManagerSounds.ChangeState();
        SetMuteImage();
    }

    public void ShowStartScreen()
    {
        GameController.Instance.FinishGameSession();
        GameController.Instance.SetGameState(GameController.GameState.Start);
    }

    protected override void ShowAnimation()
    {
        base.ShowAnimation();

        StartCoroutine(ShowButtonsAnimation());
    }

    protected override void HideAnimation()
    {
        base.HideAnimation();

        StartCoroutine(HideButtonsAnimation());
    }

    /// <summary>
    /// The icon follows ManagerSounds.SoundsOn, so Mute calls this after ChangeState to show the
    /// new state.
    /// </summary>
    private void SetMuteImage()
    {
        if (!ManagerSounds.SoundsOn)
        {
            muteImage.overrideSprite = soundOffSprite;
        }
        else
        {
            muteImage.overrideSprite = soundOnSprite;
        }
    }


    /// <summary>
    /// Show animation.
    /// </summary>
    /// <returns>IEnumerator : pause some seconds</returns>
    private IEnumerator ShowButtonsAnimation()
    {
        // The buttons start 0.1 seconds apart: with four buttons, the last one starts 0.3 seconds
        // after the first.
        for (int i = 0; i < buttonsAnimator.Count; i++)
        {
            buttonsAnimator[i].gameObject.SetActive(true);

            buttonsAnimator[i].CrossFade("show", 0);

            // Wait a little until next button starts its animation.
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Hide animation.
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator HideButtonsAnimation()
    {
        // Runs from the last button to the first, reversing the order used when showing.
        for (int i = buttonsAnimator.Count - 1; i >= 0; i--)
        {
            buttonsAnimator[i].CrossFade("hide", 0);

            // Hide animation. Wait a little until next button starts its animation.
            yield return new WaitForSeconds(0.1f);
        }
    }
}

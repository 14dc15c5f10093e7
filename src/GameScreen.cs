/*
 * Drives the in-game HUD: the score, a short message after each shot, a big message for bonuses
 * and a new high score, and the tutorial panel until it is closed. OnEnable shows the current
 * score, copies the controller's head-shot count and subscribes to score, bonus and death events;
 * OnDisable removes these handlers. On each score change, SetScore updates the text, and
 * SetScoreMessage compares the controller's head-shot count with the local copy to tell a head
 * shot from a body shot. Each message hides itself after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main Screen. Score and Spell looks here.
/// </summary>
public class GameScreen : Screen
{
    public GameObject tutorialPanel;
    public GameObject skull;
    public Text scoreText;
    public Image messageBackground;
    public Image bigMessageBackground;
    public Text messageText;
    public Text bigMessageText;
    public Animator scoreAnimator;

    public List<string> bonusMessages;
    public string recordMessage;
    public List<string> startMessages;
    public List<string> headShotMessages;
    public List<string> bodyShotMessages;
    public List<string> diedMessages;

    /// <summary>
    /// Last head-shot count seen; if it has risen when the score changes, that shot was a head
    /// shot.
    /// </summary>
    private int headShotCount;
    /// <summary>
    /// Set once the record message has been shown in the current game.
    /// </summary>
    private bool isRecord;

    void Awake()
    {
    }

    public override void Init()
    {
        base.Init();

        messageBackground.gameObject.SetActive(false);
        bigMessageBackground.gameObject.SetActive(false);
    }

    public void CloseTutorial()
    {
        GameController.Instance.playerData.IsTutorialPassed = true;

        // Play scroll tobacco sound.
        ManagerSounds.PlayEffect("UISounds/paper_scroll");

        tutorialPanel.SetActive(false);
    }

    public void ShowPauseScreen()
    {
        GameController.Instance.SetGameState(GameController.GameState.Pause);
    }

    private void SetScore(int newScore)
    {
        if (newScore != 0)
        {
            scoreAnimator.CrossFade("set_score", 0);
        }
        else
        {
            // A game starts at zero, so its first pass of the high score shows the record message.
            isRecord = false;
        }

        scoreText.text = newScore.ToString();
    }

    private void SetScoreMessage(int newScore)
    {
        // isRecord is cleared when a game starts, so the record message shows once a game.
        if (newScore > GameController.Instance.playerData.HighScore && !isRecord)
        {
            isRecord = true;
            ShowBigMessage(recordMessage);
            ManagerSounds.PlayEffect("UISounds/record");
        }

        // Example: a local count of 3 and a controller count of 4 mean this shot was a head shot;
        // the local copy becomes 4, so a following body shot compares 4 with 4.
        if (headShotCount < GameController.Instance.headShotCount)
        {
            // Show skull icon.
            skull.SetActive(true);
            headShotCount = GameController.Instance.headShotCount;

            // The message ends with the coins for this shot, such as a random head-shot line
            // followed by " +5".
            ShowMessage(headShotMessages[Random.Range(0, headShotMessages.Count)] + " +" + GameController.Instance.coinsForThisShot);
        }
        else
        {
            // Hide skull icon.
            skull.SetActive(false);
            ShowMessage(bodyShotMessages[Random.Range(0, bodyShotMessages.Count)] + " +" + GameController.Instance.coinsForThisShot);
        }
    }

    private void ShowBonusMessage()
    {
        ShowBigMessage(bonusMessages[Random.Range(0, bonusMessages.Count)]);
        ManagerSounds.PlayEffect("UISounds/bonus");
    }

    private void SetDiedMessage()
    {
        // Hide skull icon.
        skull.SetActive(false);
        // Print fail message.
        ShowMessage(diedMessages[Random.Range(0, diedMessages.Count)]);
    }

    private void ShowMessage(string message)
    {
        messageText.text = message;
        // Activate message background.
        messageBackground.gameObject.SetActive(true);
        // ShowMessageAnimation hides the background again after one second of scaled time.
        StartCoroutine(ShowMessageAnimation(messageBackground.gameObject));
    }

    private void ShowBigMessage(string message)
    {
        bigMessageText.text = message;
        // Activate message background.
        bigMessageBackground.gameObject.SetActive(true);
        StartCoroutine(ShowMessageAnimation(bigMessageBackground.gameObject));
    }

    private IEnumerator ShowMessageAnimation(GameObject gameObjectToAnimation)
    {
        yield return new WaitForSeconds(1);

        gameObjectToAnimation.SetActive(false);
    }

    #region events
    void OnEnable()
    {
        if (!GameController.Instance.playerData.IsTutorialPassed)
        {
            // Play tobacco sound.
            ManagerSounds.PlayEffect("UISounds/paper_scroll");
            tutorialPanel.SetActive(true);
        }

        SetScore(GameController.Instance.CurrentScore);
        // Syncing here stops head shots made before the screen was re-enabled, such as before a
        // pause, from counting as a new head shot.
        headShotCount = GameController.Instance.headShotCount;

        // Both score handlers run on every change, in the order they were subscribed, so SetScore
        // runs first.
        GameController.Instance.onScoreChanged += SetScore;
        GameController.Instance.onScoreChanged += SetScoreMessage;
        GameController.Instance.onBonus += ShowBonusMessage;
        // The death handler is attached to the player character that exists when the screen is
        // enabled.
        GameController.Instance.playerCharacter.onDied += SetDiedMessage;
        skull.SetActive(false);

        // If screen was just already opened.
        if (GameController.Instance.PreviousState != GameController.GameState.Pause)
        {
            // Start messages are skipped when returning from Pause, so resuming does not greet the
            // player again.
            ShowMessage(startMessages[Random.Range(0, startMessages.Count)]);
        }
    }

    void OnDisable()
    {
        // Detaches the handlers added in OnEnable, so a hidden screen receives no score, bonus or
        // death updates.
        GameController.Instance.onScoreChanged -= SetScore;
        GameController.Instance.onScoreChanged -= SetScore;
        GameController.Instance.onScoreChanged -= SetScoreMessage;
        GameController.Instance.onBonus -= ShowBonusMessage;
        GameController.Instance.playerCharacter.onDied -= SetDiedMessage;
    }
    #endregion
}

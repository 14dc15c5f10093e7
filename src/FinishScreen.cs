/*
 * Shows the end-of-run screen. Init fills in the score, the revive price, the record badge, the
 * theme sprites and colors, and the video button's state; ShowAnimation then shows either a random
 * face or the star rating. A revive can be paid for with coins or with a rewarded video, and both
 * paths end in BuyBack: the coin path calls it directly, and the ad callback set up in Awake calls
 * it after a short delay. reviveCount drives the doubling revive price and is reset when the
 * player leaves through Start, Shop or Restart. The active flag, set in OnEnable and cleared by
 * ShowStartScreen and ShowShopScreen, makes later presses of those buttons return early.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class FinishScreen : Screen
{
    public GameObject messageBox;
    public GameObject giftPanel;
    public GameObject content;
    public Image messageImage;
    public Text scoreText;
    public Text buyBackByCoinsPriceText;
    public Image recordImage;
    public List<Sprite> messages;
    public Button Button_BuyBackVideo;
    public CanvasGroup CanvasGroup_BuyBackVideo;
    public Text Text_BuyBackVideo;
    public CanvasGroup CG_TopPanel;

    //Theme support
    public List<Image> buttonsImage;
    public List<SpriteThemeConformity> buttonThemes;
    public Image buyBackByCoinsButtonImage;
    public List<ColorThemeConformity> buyBackByCoinsThemes;
    public Image buyBackByAdsButtonImage;
    public List<ColorThemeConformity> buyBackByAdsThemes;
    public List<Image> buyBackPriceImage;
    public List<SpriteThemeConformity> buyBackPriceThemes;

    public EvenlyGroup evenlyGroup;
    public Animator starsAnimator;

    /// <summary>
    /// Number of revives bought since the last reset; each one doubles BuyBackPrice, and
    /// ShowStartScreen, ShowShopScreen and Restart set it back to zero.
    /// </summary>
    int reviveCount = 0;
    /// <summary>
    /// Counts restarts made while the gift has not been taken; it is never reset here, so the gift
    /// branch in Restart runs on the third such restart.
    /// </summary>
    int restartCount = 0;

    /// <summary>
    /// Base revive price in coins, set in the Inspector; the first revive of a run costs exactly
    /// this.
    /// </summary>
    [SerializeField]
    private int coinsToRevive;

    /// <summary>
    /// Doubles the base price once per revive already bought: with coinsToRevive 50, reviveCount 0
    /// gives 50, 1 gives 100 and 2 gives 200.
    /// </summary>
    private int BuyBackPrice
    {
        get
        {
            int price = coinsToRevive;
            for (int i = 0; i < reviveCount; i++)
            {
                price *= 2;
            }
            return price;
        }
    }

    /// <summary>
    /// Screen.Show calls Init before activating the object, so this runs after Init and re-enables
    /// the navigation buttons for each showing.
    /// </summary>
    public virtual void OnEnable()
    {
        //Screen show.
        active = true;
    }

    void Awake()
    {
        // The handler reacts to the ad manager's string actions: only VideoFinished grants a
        // revive, VideoCanceled logs a design event with value 0, and a failed load shows an
        // alert.
        ManagerAds.Instance.callBackAds += (action) =>
        {
            if (action == "VideoLoaded")
            {
            }
            else if (action == "VideoFailedToLoad")
            {
                ManagerPlugin.Alert("Failed to load Video.");
            }
            else if (action == "VideoFinished")
            {
                UpdateAdStatus();
                // The video button is refreshed before the delayed revive starts.
                StartCoroutine( DelayBuyBack() );
            }
            else if (action == "VideoCanceled")
            {
                GameAnalytics.NewDesignEvent("Revive:RewardedVideo", 0);
            }
        };
    }

    /// <summary>
    /// Waits 0.4 seconds of scaled time, logs the rewarded-video revive with value 1 (cancel logs
    /// 0), then revives through the same BuyBack as the coin path.
    /// </summary>
    public IEnumerator DelayBuyBack()
    {
        yield return new WaitForSeconds(0.4f);
        GameAnalytics.NewDesignEvent("Revive:RewardedVideo", 1);
        BuyBack();
    }

    public override void Init()
    {
        base.Init();

        // Sets current score.
        scoreText.text = string.Format("-{0}-", GameController.Instance.CurrentScore);
        // The design event is named after the player character's GameObject, and its value is the
        // score.
        GameAnalytics.NewDesignEvent("Finish:" + GameController.Instance.playerCharacter.gameObject.name, GameController.Instance.CurrentScore);


        // Set the price of BuyBack by coins.
        buyBackByCoinsPriceText.text = BuyBackPrice.ToString();

        // The record badge shows only when the controller reports this run as a record.
        recordImage.enabled = GameController.Instance.IsRecord;

        // Change image of buttons in game theme.
        ChangeTheme(GameController.Instance.CurrentTheme);

        // Hide buttons.
        evenlyGroup.PlayAnimation(BottomAnimations.HIDE, 0.2f);

        // Reset stars animator.
        starsAnimator.gameObject.SetActive(false);

        // Submits the score of every finished run, whether or not it is a record.
        ManagerPlayServices.Instance.SetScoreToLeaderBorad(GameController.Instance.CurrentScore);

        // Set the status of Video BuyBack Button reciving coins.
        UpdateAdStatus();
    }

    /// <summary>
    /// Updates the status of BuyBack button with reward for coins.
    /// </summary>
    public void UpdateAdStatus()
    {
        // If got a video.
        if (ManagerAds.Instance.IsVideoAvailable())
        {
            // Enable button.
            Button_BuyBackVideo.interactable = true;
            Text_BuyBackVideo.text = "WATCH VIDEO";
            CanvasGroup_BuyBackVideo.alpha = 1;
        }
        else
        {
            // Disable button
            Button_BuyBackVideo.interactable = false;
            Text_BuyBackVideo.text = "NO VIDEO";
            // The reduced alpha dims the disabled button so it looks unavailable.
            CanvasGroup_BuyBackVideo.alpha = 0.7f;
        }
    }

    public void ShowStartScreen()
    {
        if (!active)
        {
            return;
        }

        active = false;
        // Leaving for the start screen ends this run's chain of revives, so the next finish shows
        // the base price again.
        reviveCount = 0;

        GameController.Instance.SetGameState(GameController.GameState.Start);
    }

    public void GoToShopScreenFromGift()
    {
        // The gift branch of Restart leaves active true, so ShowShopScreen below still goes ahead
        // after the panel closes.
        giftPanel.SetActive(false);

        // Play scroll tobacco sound.
        ManagerSounds.PlayEffect("UISounds/paper_scroll");

        ShowShopScreen();
    }

    public void ShowShopScreen()
    {
        if (!active)
        {
            return;
        }

        active = false;
        reviveCount = 0;

        GameController.Instance.SetGameState(GameController.GameState.CharacterShop);
    }

    /// <summary>
    /// Pressed the Restart Button.
    /// </summary>
    public void Restart()
    {
        if (!active)
        {
            return;
        }

        // Every restart resets the revive price, including the restart that shows the gift.
        reviveCount = 0;

        // Until the gift is taken, restarts 1 and 2 start a game as usual; the third shows the
        // gift panel and adds 250 coins instead of starting a game, and the player leaves through
        // the panel's shop path.
        if (!GameController.Instance.playerData.IsTakenAGift)
        {
            restartCount++;
            if (restartCount == 3)
            {
                // Play scroll tobacco sound.
                ManagerSounds.PlayEffect("UISounds/paper_scroll");

                // Show special panel
                giftPanel.SetActive(true);

                // 250 coins for first purchase.
                GameController.Instance.playerData.Coins += 250;
                // Refreshes the coin counter so the added coins show at once.
                GameController.Instance.uiManager.SetCoinsCount();
                // Once this flag is set, Restart skips the restart counting.
                GameController.Instance.playerData.IsTakenAGift = true;
            }
            else
            {
                active = false;
                GameController.Instance.SetGameState(GameController.GameState.Game);
            }
        }
        else
        {
            active = false;
            GameController.Instance.SetGameState(GameController.GameState.Game);
        }
    }

    public void Share()
    {
        AndroidJavaClass jc = new AndroidJavaClass("prilaria.ge.unityhelperplagin.CommonHelper");
        jc.CallStatic("IntentShare", "Game for Harry Potter fans:\n ► http://www.prilaria.example/links/goto/2e \n Free on Android");
    }

    public void Leaderboard()
    {
        ManagerPlayServices.Instance.ShowLeaderBoard();
    }

    public void BuyBackBuyCoins()
    {
        // If SpendCoins reports failure, nothing else happens. The price is read before BuyBack
        // increments reviveCount, so the analytics event records the amount that was actually
        // charged.
        if (GameController.Instance.SpendCoins(BuyBackPrice))
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coin", BuyBackPrice, "Revive", "Revive");
            BuyBack();
            GameAnalytics.NewDesignEvent("Revive:Coin");
        }
    }

    public void BuyBackBuyAds()
    {
        // Availability is checked again at the moment of the press; the revive itself arrives
        // later through the VideoFinished callback set in Awake.
        if (ManagerAds.Instance.IsVideoAvailable())
        {
            ManagerAds.Instance.ShowVideoAd();
        }
        else
        {
            ManagerPlugin.Alert("No ads available!");
        }
    }

    protected override void ShowAnimation()
    {
        base.ShowAnimation();

        content.SetActive(true);

        ShowMark();

        // Bring up animation of buttons.
        evenlyGroup.PlayAnimation(BottomAnimations.BRING_UP, 0.2f);

        // Hide top panel.
        CG_TopPanel.alpha = 0;

        // Tweens a value from 0 to 1 over 0.2 seconds and feeds each step to EnableTopPanel, so
        // the top panel fades in; the onComplete handler is empty.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "onupdate", new System.Action<object>(EnableTopPanel), "onComplete", new System.Action<object>(delegate (object newValue) { })));
    }

    protected override void HideAnimation()
    {
        base.HideAnimation();

        // The buttons fade out when the next state is the character shop and drop down for any
        // other next state.
        if (GameController.Instance.newStateOut == GameController.GameState.CharacterShop)
        {
            evenlyGroup.PlayAnimation(BottomAnimations.FADE_OUT, 0.2f);
        }
        else
        {
            evenlyGroup.PlayAnimation(BottomAnimations.DROP_DOWN, 0.2f);
        }


        CG_TopPanel.alpha = 1;
        // Starts from full alpha and tweens down to 0 through the same callback, fading the top
        // panel out.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.2f, "onupdate", new System.Action<object>(EnableTopPanel), "onComplete", new System.Action<object>(delegate (object newValue) { })));
    }

    void EnableTopPanel (object newValue)
    {
        // iTween passes the tweened value boxed as an object, so it is unboxed to float here.
        CG_TopPanel.alpha = (float)newValue;
    }

    private void BuyBack()
    {
        // Counted first, so after one revive at a base price of 50, the next Init shows a price of
        // 100.
        reviveCount++;

        // Play unlock sound of revive.
        ManagerSounds.PlayEffect("UISounds/revive");

        GameController.Instance.BuyBack();
    }

    /// <summary>
    /// Changes the theme of all buttons objects.
    /// </summary>
    /// <param name="theme"></param>
    private void ChangeTheme(GameController.Theme theme)
    {
        // Every image in buttonsImage gets the same themed sprite; the coin and ad revive buttons
        // get the theme's colors, and every price badge gets the theme's price sprite.
        Sprite buttonSprite = buttonThemes.Find(item => item.theme == theme).sprite;
        foreach (Image image in buttonsImage)
        {
            image.overrideSprite = buttonSprite;
        }

        buyBackByCoinsButtonImage.color = buyBackByCoinsThemes.Find(item => item.theme == theme).color;
        buyBackByAdsButtonImage.color = buyBackByAdsThemes.Find(item => item.theme == theme).color;

        Sprite buyBackBuyPrice = buyBackPriceThemes.Find(item => item.theme == theme).sprite;

        foreach (Image image in buyBackPriceImage)
        {
            image.overrideSprite = buyBackBuyPrice;
        }
    }

    private void ShowMark()
    {
        // If score 0 (died on first obstacle).
        if (GameController.Instance.CurrentScore == 0)
        {
            // A score of 0 shows a random face from messages instead of stars.
            messageBox.SetActive(true);

            // Change face by random.
            messageImage.sprite = messages[Random.Range(0, messages.Count)];
        }
        else
        {
            starsAnimator.gameObject.SetActive(true);

            messageBox.SetActive(false);

            // The score is nonzero in this branch, so the ratio is defined. Example: 8 head shots
            // at score 10 gives 0.8, which passes 0.7 but fails "score above 10", so the player
            // gets two stars.
            float shotRation = (float)GameController.Instance.headShotCount / GameController.Instance.CurrentScore;

            // Bigger than 70% of head shots.
            if (0.7 < shotRation && 10 < GameController.Instance.CurrentScore)
            {
                starsAnimator.SetInteger("count", 3);
            }
            // Bigger than 30% of head shots.
            else if (0.3 < shotRation && 5 < GameController.Instance.CurrentScore)
            {
                starsAnimator.SetInteger("count", 2);
            }
            else
            {
                starsAnimator.SetInteger("count", 1);
            }
        }
    }
}

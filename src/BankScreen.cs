/*
 * A shop screen for in-app purchases. Start registers five callbacks with ManagerPurchase through
 * a coroutine: on success initialization fills the price labels, and purchase results come back to
 * this screen. Each Buy method checks ManagerPurchase.IsConnected, sets isPurchasing, shows an
 * animated waiting message and requests a product. The success and failure callbacks clear the
 * flag, which ends the animation loop and hides the panel. A successful purchase grants coins or
 * flags through playerData, marks the owned checkers and reports to GameAnalytics, and to Facebook
 * when its SDK is initialized. Init themes the restore button and asks for product initialization
 * when not connected.
 */
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class BankScreen : Screen
{
    public GameObject messagePanel;
    public Text messageText;
    public GameObject buyNoAdsChecker;
    public GameObject buyAllChecker;
    public Image restorePurchase;
    public List<SpriteThemeConformity> restorePurchaseThemes;
    public Animator contentAnimator;
    public string purchasingMessage;
    public string failedPurchaseMessage;
    public string cancelPurchaseMessage;
    public Text pack1Price;
    public Text pack2Price;
    public Text pack3Price;
    public Text noAdsPrice;
    public Text buyAllPrice;
    /// <summary>
    /// Set by every Buy method before requesting a product and cleared by the purchase success and
    /// failure callbacks; while true, ShowPurchasingAnimationMessage keeps the waiting text
    /// cycling.
    /// </summary>
    private bool isPurchasing;

    public void OnEnable()
    {
        // Re-arms the inherited active flag so ShowCharacterShop can act once more after each
        // enable.
        this.active = true;
    }

    private void Start()
    {
        // With banner ads already off, the no-ads offer is shown as owned; the buy-all checker is
        // set only inside this branch, so it stays hidden while banner ads are on even if
        // AllCharacters is true.
        if (!ManagerAds.Instance.bannerAds)
        {
            this.buyNoAdsChecker.SetActive(true);
            if (GameController.Instance.playerData.AllCharacters)
            {
                this.buyAllChecker.SetActive(true);
            }
        }
        Logger1.AddMessage("InitializeProducts = 1");
        // The five callbacks are, in order: products initialized, initialization failed, product
        // purchased, purchase failed (with a reason) and purchases restored, which does nothing
        // here.
        this.StartCoroutine(ManagerPurchase.Instance.SetCallbacks(
            () =>
            {
                // Every product in arrayProducts is passed on; InitPrice ignores any product its
                // switch does not list.
                foreach (DataProduct current in ManagerPurchase.Instance.arrayProducts)
                {
                    this.InitPrice(current);
                }
            },
            error =>
            {
                this.ShowMessage("Initialization Failed!", 1f);
            },
            (dataProduct) =>
            {
                this.OnProductPurchased(dataProduct);
                // The purchase is logged to Facebook only when that SDK reports itself
                // initialized; GameAnalytics reporting happens in OnProductPurchased regardless.
                if (Facebook.Unity.FB.IsInitialized)
                {
                    Facebook.Unity.FB.LogPurchase(dataProduct.localizedPriceValue, dataProduct.isoCurrencyCode, null);
                }
            },
            (dataProduct, reason) =>
            {
                // Clearing the flag lets the dots coroutine exit at its next one-second wake-up
                // and hide the panel, independently of the 1-second hide started by ShowMessage
                // here.
                this.isPurchasing = false;
                this.ShowMessage(this.failedPurchaseMessage, 1f);
            },
            restored =>
            {
            }));
        // Looks up the COINS2 product id only to write it to the Unity console.
        string productID = ProductEnum.GetProduct(PRODUCT.COINS2).ProductID;
        Debug.Log(("==============  " + productID));
        // The restore button starts hidden.
        this.restorePurchase.gameObject.SetActive(false);
    }

    public override void Init()
    {
        base.Init();
        // restorePurchaseThemes needs an entry for the current theme: Find returns null otherwise,
        // and reading sprite then throws.
        this.restorePurchase.overrideSprite = this.restorePurchaseThemes.Find((SpriteThemeConformity item) => item.theme == GameController.Instance.CurrentTheme).sprite;
        if (!ManagerPurchase.IsConnected)
        {
            // The result of this request reaches the screen through the callbacks registered in
            // Start.
            ManagerPurchase.Instance.InitializeProducts();
        }
    }

    public void ShowCharacterShop()
    {
        // The active guard lets only the first call go through until OnEnable sets it again, so
        // repeated taps request the state change once.
        if (!this.active)
        {
            return;
        }
        this.active = false;
        GameController.Instance.SetGameState(GameController.GameState.CharacterShop);
    }

    /// <summary>
    /// The coins granted come from ProductEnum's Reward for COINS1 in OnProductPurchased, not from
    /// this method.
    /// </summary>
    public void Buy1300Coins()
    {
        // When not connected, no purchase starts, isPurchasing is left as it is and the failure
        // text shows for one second; the other Buy methods follow the same pattern.
        if (ManagerPurchase.IsConnected)
        {
            this.isPurchasing = true;
            this.ShowPurchasingMessage();
            ManagerPurchase.BuyProduct(PRODUCT.COINS1);
        }
        else
        {
            this.ShowMessage(this.failedPurchaseMessage, 1f);
        }
    }

    public void Buy4300Coins()
    {
        if (ManagerPurchase.IsConnected)
        {
            this.isPurchasing = true;
            this.ShowPurchasingMessage();
            ManagerPurchase.BuyProduct(PRODUCT.COINS2);
        }
        else
        {
            this.ShowMessage(this.failedPurchaseMessage, 1f);
        }
    }

    public void Buy5200Coins()
    {
        if (ManagerPurchase.IsConnected)
        {
            this.isPurchasing = true;
            this.ShowPurchasingMessage();
            ManagerPurchase.BuyProduct(PRODUCT.COINS3);
        }
        else
        {
            this.ShowMessage(this.failedPurchaseMessage, 1f);
        }
    }

    public void BuyAllCharacterAndRemoveAds()
    {
        // The buy-all purchase is not offered again once AllCharacters is already true.
        if (GameController.Instance.playerData.AllCharacters)
        {
            return;
        }
        if (ManagerPurchase.IsConnected)
        {
            this.isPurchasing = true;
            this.ShowPurchasingMessage();
            ManagerPurchase.BuyProduct(PRODUCT.BUYALL);
        }
        else
        {
            this.ShowMessage(this.failedPurchaseMessage, 1f);
        }
    }

    public void BuyNoAds()
    {
        // Skipped when banner ads are already off, the same condition Start uses to mark no-ads as
        // owned.
        if (!ManagerAds.Instance.bannerAds)
        {
            return;
        }
        if (ManagerPurchase.IsConnected)
        {
            this.isPurchasing = true;
            this.ShowPurchasingMessage();
            ManagerPurchase.BuyProduct(PRODUCT.REMOVEADS);
        }
        else
        {
            this.ShowMessage(this.failedPurchaseMessage, 1f);
        }
    }

    public void RestorePurchase()
    {
    }

    protected override void ShowAnimation()
    {
        base.ShowAnimation();
        // A zero-length cross-fade jumps the content animator straight into the named state.
        this.contentAnimator.CrossFade("show", 0f);
    }

    protected override void HideAnimation()
    {
        base.HideAnimation();
        this.contentAnimator.CrossFade("hide", 0f);
    }

    /// <summary>
    /// This overload leaves the panel open until something calls HideMessage.
    /// </summary>
    private void ShowMessage(string message)
    {
        this.messagePanel.SetActive(true);
        this.messageText.text = message;
    }

    private void ShowMessage(string message, float time)
    {
        this.ShowMessage(message);
        // Each call starts its own hide coroutine; an earlier one still pending will also hide the
        // panel when its delay ends.
        this.StartCoroutine(this.HideMessageWithDelay(time));
    }

    private void ShowPurchasingMessage()
    {
        this.ShowMessage(this.purchasingMessage);
        this.StartCoroutine(this.ShowPurchasingAnimationMessage());
    }

    /// <summary>
    /// Appends k % 4 dots each second, so the text cycles through zero to three dots, e.g. k = 5
    /// gives one dot; once isPurchasing is false the loop ends and the panel is hidden.
    /// </summary>
    private IEnumerator ShowPurchasingAnimationMessage()
    {
        int k = 0;
        while (this.isPurchasing)
        {
            this.messageText.text = this.purchasingMessage;
            for (int i = 0; i < k % 4; i++)
            {
                this.messageText.text += ".";
            }
            k++;
            yield return new WaitForSeconds(1f);
        }
        this.HideMessage();
        yield break;
    }

    private IEnumerator HideMessageWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.HideMessage();
        yield break;
    }

    private void HideMessage()
    {
        this.messagePanel.SetActive(false);
    }

    /// <summary>
    /// Writes the store's localized price string into the label for that product; other products
    /// leave every label unchanged.
    /// </summary>
    private void InitPrice(DataProduct dataProduct)
    {
        switch (dataProduct.product)
        {
            case PRODUCT.COINS1:
                this.pack1Price.text = dataProduct.localizedPrice;
                break;
            case PRODUCT.COINS2:
                this.pack2Price.text = dataProduct.localizedPrice;
                break;
            case PRODUCT.COINS3:
                this.pack3Price.text = dataProduct.localizedPrice;
                break;
            case PRODUCT.BUYALL:
                this.buyAllPrice.text = dataProduct.localizedPrice;
                break;
            case PRODUCT.REMOVEADS:
                this.noAdsPrice.text = dataProduct.localizedPrice;
                break;
        }
    }

    private void OnProductPurchased(DataProduct dataProduct)
    {
        // Cleared before the null check so the waiting animation stops even when no product data
        // arrives.
        this.isPurchasing = false;
        if (dataProduct != null)
        {
            switch (dataProduct.product)
            {
                case PRODUCT.COINS1:
                    // Reward is cast to int and added through the Coins setter, which saves at
                    // once; e.g. a Reward of 4300 adds 4300 coins before the coin counter in the
                    // UI is refreshed.
                    GameController.Instance.playerData.Coins += (int) ProductEnum.GetProduct(dataProduct.product).Reward;
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coin", ProductEnum.GetProduct(dataProduct.product).Reward, "IAP", ProductEnum.GetProduct(dataProduct.product).ProductName);
                    GameController.Instance.uiManager.SetCoinsCount();
                    // The price is sent in minor units: a localized price of 2.5 becomes (int)(2.5
                    // × 100) = 250.
                    GameAnalytics.NewBusinessEvent(dataProduct.isoCurrencyCode, (int) (dataProduct.localizedPriceValue * 100f), "CoinPack", ProductEnum.GetProduct(dataProduct.product).ProductName, "Shop");
                    break;
                case PRODUCT.COINS2:
                    GameController.Instance.playerData.Coins += (int) ProductEnum.GetProduct(dataProduct.product).Reward;
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coin", ProductEnum.GetProduct(dataProduct.product).Reward, "IAP", ProductEnum.GetProduct(dataProduct.product).ProductName);
                    GameController.Instance.uiManager.SetCoinsCount();
                    GameAnalytics.NewBusinessEvent(dataProduct.isoCurrencyCode, (int) (dataProduct.localizedPriceValue * 100f), "CoinPack", ProductEnum.GetProduct(dataProduct.product).ProductName, "Shop");
                    break;
                case PRODUCT.COINS3:
                    GameController.Instance.playerData.Coins += (int) ProductEnum.GetProduct(dataProduct.product).Reward;
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coin", ProductEnum.GetProduct(dataProduct.product).Reward, "IAP", ProductEnum.GetProduct(dataProduct.product).ProductName);
                    GameController.Instance.uiManager.SetCoinsCount();
                    GameAnalytics.NewBusinessEvent(dataProduct.isoCurrencyCode, (int) (dataProduct.localizedPriceValue * 100f), "CoinPack", ProductEnum.GetProduct(dataProduct.product).ProductName, "Shop");
                    break;
                case PRODUCT.BUYALL:
                    // The AllCharacters setter grants every character and spell and saves; both
                    // offers are then shown as owned.
                    GameController.Instance.playerData.AllCharacters = true;
                    this.buyNoAdsChecker.SetActive(true);
                    this.buyAllChecker.SetActive(true);
                    GameAnalytics.NewBusinessEvent(dataProduct.isoCurrencyCode, (int) (dataProduct.localizedPriceValue * 100f), "Premium", ProductEnum.GetProduct(dataProduct.product).ProductName, "Shop");
                    break;
                case PRODUCT.REMOVEADS:
                    // Only the checker and analytics change here; this method does not touch
                    // ManagerAds.
                    this.buyNoAdsChecker.SetActive(true);
                    GameAnalytics.NewBusinessEvent(dataProduct.isoCurrencyCode, (int) (dataProduct.localizedPriceValue * 100f), "RmoveAds", ProductEnum.GetProduct(dataProduct.product).ProductName, "Shop");
                    break;
            }
        }
    }
}

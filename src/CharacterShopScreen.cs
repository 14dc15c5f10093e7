using GameAnalyticsSDK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop screen for Characters.
/// </summary>
public class CharacterShopScreen : ShopScreen
{
    public Image spellIconImage;
    public Button spellButton;

    public GameObject Button_Rate;
    public GameObject Button_Select;

    /// <summary>
    /// Spell button image, that we should use, in every theme.
    /// </summary>
    public List<SpriteThemeConformity> spellButtonTheme;

    /// <summary>
    /// Prefab for character in scroll view.
    /// </summary>
    public CharacterShopItem shopItemPrefab;

    /// <summary>
    /// Animator for bottom panel with Select and Buy buttons.
    /// </summary>
    public Animator bottomPanelAnimator;

    /// <summary>
    /// Animator for button to switch to spell shop.
    /// </summary>
    public Animator spellPanelAnimator;

    /// <summary>
    /// Animator for title.
    /// </summary>
    public Animator titleAnimator;

    /// <summary>
    /// Animator for back button.
    /// </summary>
    public Animator backButtonAnimator;

    /// <summary>
    /// Shop item that is currently selected.
    /// </summary>
    protected CharacterShopItem currentShopItem;

    public override void Init()
    {
        base.Init();

        // Set the coresponding icon of spell button.
        spellButton.image.overrideSprite = spellButtonTheme.Find(item => item.theme == GameController.Instance.CurrentTheme).sprite;

        // Set current spell icon.
        spellIconImage.overrideSprite = GameController.Instance.playerData.CurrentSpellItem.icon;

        // FindIndex returns -1 when no item matches, which would push the content one item width
        // to the right.
        int indexToScroll = 0;

        // If screen is first time opened.
        if (GameController.Instance.PreviousState != GameController.GameState.SpellShop)
        {
            // Scroll to current character.
            indexToScroll = Vars.Instance.characterGameItems.FindIndex((item) => { return GameController.Instance.playerData.CurrentCharacterItem.id == item.id; });
        }
        // If we are back from Spell Shop.
        else
        {
            // Scroll to character that is finished with edit ( selected new spell ).
            indexToScroll = Vars.Instance.characterGameItems.FindIndex((item) => { return GameController.Instance.characterInEdit.id == item.id; });
        }

        // Each item is one preferredWidth wide, so shifting the content left by index times that
        // width centres the chosen character; with a width of 300, index 2 gives x = -600.
        scrollViewContent.anchoredPosition = new Vector2(-indexToScroll * shopItemPrefab.GetComponent<LayoutElement>().preferredWidth, scrollViewContent.anchoredPosition.y);
        Button_Rate.SetActive(false);
        Button_Select.SetActive(true);
    }

    /// <summary>
    /// Every navigation handler checks and clears active first, so a second tap during the hide
    /// animation is ignored; OnEnable sets it back to true.
    /// </summary>
    public void ShowStartScreen()
    {
        if (!active)
        {
            return;
        }

        active = false;

        // If the character selected is avaible.
        if (!currentShopItem.disablePanel.activeSelf)
        {
            GameController.Instance.playerData.CurrentCharacterItem = currentShopItem.gameItem;
        }

        // The player is rebuilt from the saved character and spell, so a locked character that was
        // only being previewed is replaced by the last selected one.
        GameController.Instance.CreatePlayer(GameController.Instance.playerData.CurrentCharacterItem, GameController.Instance.playerData.CurrentSpellItem);    // Literally Destroy prev guy, then create the guy with changed spell.
        GameController.Instance.SetGameState(GameController.GameState.Start);
    }

    public void ShowSpellShopScreen()
    {
        if (!active)
        {
            return;
        }

        active = false;

        // The spell shop reads this field to know whose spell it edits, and Init and
        // CreateShopItems read it again on return to scroll to and select the same character.
        GameController.Instance.characterInEdit = currentShopItem.gameItem;
        GameController.Instance.SetGameState(GameController.GameState.SpellShop);
    }

    public void ShowBankScreen()
    {
        if (!active)
        {
            return;
        }

        active = false;
        GameController.Instance.SetGameState(GameController.GameState.Bank);
        // The state is switched first and the player rebuilt afterwards, so a previewed locked
        // character is not carried into the bank.
        GameController.Instance.CreatePlayer(GameController.Instance.playerData.CurrentCharacterItem, GameController.Instance.playerData.CurrentSpellItem);
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Character list creation.
        CreateShopItems();
    }

    #region select or buy
    /// <summary>
    /// Selects or buys the currently selected item.
    /// </summary>
    public override void SelectOrBuyItem()
    {
        base.SelectOrBuyItem();

        if (currentShopItem.disablePanel.activeSelf)
        {
            BuyItem();
        }
        else
        {
            ChooseItem();
        }
    }
    #endregion

    int _timeStamp = 0;
    /// <summary>
    /// The time of leaving is stored so the return in OnApplicationPause can tell whether enough
    /// time passed before unlocking.
    /// </summary>
    public void Trigger_Button_Rate()
    {
        _timeStamp = Common.TimeCurrent();

        Application.OpenURL("market://details?id=com.prilaria.magichero");
    }

    void OnApplicationPause(bool paused)
    {
        // paused == false means the app has come back to the foreground.
        if(paused == false)
        {
            // Returned from Game.
            if(0 < _timeStamp)
            {
                double secs = Common.SecondsElapsed(_timeStamp);
                // A return in under ten seconds unlocks nothing, but the stamp is still cleared,
                // so the player has to press Rate again.
                if(10 <= secs)
                {
                    // Unlock Item
                    GameController.Instance.playerData.UnlockCharacter(currentShopItem.gameItem);

                    // Reset Buttons
                    buyText.gameObject.SetActive(false);
                    selectTextImage.gameObject.SetActive(true);

                    // Play animation.
                    currentShopItem.animator.CrossFade("unlock_item", 0);
                    GameController.Instance.playerCharacter.animator.CrossFade("unlock", 0);

                    // Buttons.
                    spellButton.interactable = true;

                    // Play unlock sound effect.
                    ManagerSounds.PlayEffect("UISounds/unlock");

                    Button_Rate.SetActive(false);
                    Button_Select.SetActive(true);
                }

                // This runs whether or not the unlock happened, so one rate attempt can never
                // unlock twice.
                _timeStamp = 0;
            }
        }
    }

    /// <summary>
    /// Buys selected item.
    /// </summary>
    protected override void BuyItem()
    {
        base.BuyItem();

        // Analytics and the unlock visuals only run when the purchase succeeds; on failure the
        // coin hint animation plays instead.
        if (GameController.Instance.BuyCharacterItem(currentShopItem.gameItem))
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coin", currentShopItem.gameItem.price, "Character", currentShopItem.gameItem.id);

            // Reset buttons.
            buyText.gameObject.SetActive(false);
            selectTextImage.gameObject.SetActive(true);
            spellButton.interactable = true;

            // Play animation.
            currentShopItem.animator.CrossFade("unlock_item", 0);       // Item unlock.
            GameController.Instance.playerCharacter.animator.CrossFade("unlock", 0);       // Character unlock.

            // Play unlock sound effect.
            ManagerSounds.PlayEffect("UISounds/unlock");
        }
        else
        {
            ShowBankHint();
        }
    }

    /// <summary>
    /// Shows the currently selected item.
    /// </summary>
    protected override void ChooseItem()
    {
        if (!active)
        {
            return;
        }

        active = false;
        GameController.Instance.playerData.CurrentCharacterItem = currentShopItem.gameItem;
        GameController.Instance.CreatePlayer(GameController.Instance.playerData.CurrentCharacterItem, GameController.Instance.playerData.CurrentSpellItem);
        GameController.Instance.SetGameState(GameController.GameState.Start);
        // The base call only plays the choose sound, so calling it after the state change does not
        // alter the switch.
        base.ChooseItem();
    }

    #region shop items

    /// <summary>
    /// Creates the copy of prefabs for every character in the list of characters.
    /// </summary>
    protected override void CreateShopItems()
    {
        base.CreateShopItems();

        foreach (CharacterGameItem gameItem in Vars.Instance.characterGameItems)
        {
            CharacterShopItem shopItem = Instantiate<CharacterShopItem>(shopItemPrefab);
            shopItem.transform.SetParent(itemsParentTransform, false);
            shopItem.gameItem = gameItem;
            shopItem.itemIcon.overrideSprite = gameItem.icon;
            shopItem.selectButton.onClick.AddListener(() => { OnSelectedShopItem(shopItem); });
            // The item is locked unless every character is unlocked or this one is already owned.
            shopItem.disablePanel.SetActive(!GameController.Instance.playerData.AllCharacters && !GameController.Instance.playerData.IsCharacterAvailable(shopItem.gameItem));

            // Screen is opened and previous screen was Spell Shop.
            if (GameController.Instance.PreviousState == GameController.GameState.SpellShop)
            {
                // If this character is character we were editing.
                if (GameController.Instance.characterInEdit == gameItem)
                {
                    // This is compared by reference, unlike the id comparison in the branch below.
                    currentShopItem = shopItem;
                }
            }
            // Regular opening of the screen.
            // Set selected character as current ( selected in previous game ).
            else if (GameController.Instance.playerData.CurrentCharacterItem.id == gameItem.id)
            {
                currentShopItem = shopItem;
            }
        }

        // currentShopItem must have been assigned by the loop above; if no character matched, this
        // line throws.
        currentShopItem.blackCover.enabled = false;         // Disable cover on selected item.
        spellButton.interactable = true;
        // The base call is used so the select label shows for the current item, and spellButton is
        // enabled on the line before it.
        base.OnSelectedBoughtItem();
    }

    /// <summary>
    /// Raised when user selects item in scroll.
    /// Changes currently selected item.
    /// </summary>
    /// <param name="shopItem"></param>
    protected void OnSelectedShopItem(CharacterShopItem shopItem)
    {
        ManagerSounds.PlayEffect("UISounds/select_character");

        // The previous item is covered before currentShopItem is reassigned; doing it in the other
        // order would leave the old item uncovered.
        currentShopItem.blackCover.enabled = true;      // Enable cover on previous item.
        shopItem.blackCover.enabled = false;        // Disable cover on selected item.

        currentShopItem = shopItem;     // Save selected item for future use.

        // Item is lock and user clicked on it.
        if (shopItem.disablePanel.activeSelf)
        {
            OnSelectedBlockedItem(shopItem.gameItem.price); // Setup screen.

            // This character is unlocked by rating the app.
            if (shopItem.gameItem.id == "dobby")
            {
                Button_Rate.SetActive(true);
                Button_Select.SetActive(false);
            }
            else
            {
                Button_Rate.SetActive(false);
                Button_Select.SetActive(true);
            }
        }
        else
        {
            OnSelectedBoughtItem(); // Setup screen.

            Button_Rate.SetActive(false);
            Button_Select.SetActive(true);
        }

        // The preview uses the spell saved for the clicked character, not the current spell, so
        // its icon and model match that character.
        GameItem selectSpell = Vars.Instance.spellGameItems.Find(spell => spell.id == GameController.Instance.playerData.GetSpellId(currentShopItem.gameItem));
        GameController.Instance.CreatePlayer(currentShopItem.gameItem, selectSpell);
        spellIconImage.overrideSprite = selectSpell.icon;
    }
    #endregion

    protected override void OnSelectedBlockedItem(int price)
    {
        base.OnSelectedBlockedItem(price);

        spellButton.interactable = false;
    }

    protected override void OnSelectedBoughtItem()
    {
        base.OnSelectedBoughtItem();

        spellButton.interactable = true;
    }

    protected override void ShowAnimation()
    {
        base.ShowAnimation();

        spellPanelAnimator.CrossFade("show", 0);

        if (GameController.Instance.PreviousState != GameController.GameState.SpellShop) // If screen is first time opened.
        {
            titleAnimator.CrossFade("show", 0);
            bottomPanelAnimator.CrossFade("show", 0);

            // The back button was left visible on the way to the bank, so it is not shown again on
            // return.
            if (GameController.Instance.PreviousState != GameController.GameState.Bank)    // From bank we don't come to back.
            {
                backButtonAnimator.CrossFade("show", 0);
            }
        }
    }

    protected override void HideAnimation()
    {
        base.HideAnimation();

        spellPanelAnimator.CrossFade("hide", 0);

        // The title and panels are hidden only when leaving for somewhere other than the spell
        // shop, because they stay visible while moving between the two shops.
        if (GameController.Instance.NextState != GameController.GameState.SpellShop) // If screen is last time closed.
        {
            titleAnimator.CrossFade("hide", 0);
            if (GameController.Instance.NextState != GameController.GameState.Bank)
            {
                backButtonAnimator.CrossFade("hide", 0);
                bottomPanelAnimator.CrossFade("hide_bottom", 0);
            }
            else
            {
                bottomPanelAnimator.CrossFade("hide_top", 0);
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
}

/*
 * Spell shop for the character being edited. On enable it builds one entry per spell item, locks
 * unavailable spells with their disable panel, selects the character's current spell and previews
 * it with a shot. Clicking an entry moves the selection and re-previews; the action button buys a
 * locked spell or equips an unlocked one. The inherited active flag lets only the first navigation
 * or choose action through.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class SpellShopScreen : ShopScreen
{
	public SpellShopItem shopItemPrefab;
	public Animator bottomPanelAnimator;
	protected SpellShopItem currentShopItem;
	public float shotAngle=30;

	public override void Init ()
	{
		base.Init ();
		// Matches items by the spell id stored for the edited character; FindIndex gives -1 when
		// none matches.
		int index=Vars.Instance.spellGameItems.FindIndex(item=>GameController.Instance.playerData.GetSpellId(GameController.Instance.characterInEdit)==item.id);
		// Shifts the content left one preferred width per index: index 2 with width 200 gives x =
		// -400, while -1 gives +200.
		scrollViewContent.anchoredPosition=new Vector2(-index*shopItemPrefab.GetComponent<LayoutElement>().preferredWidth ,scrollViewContent.anchoredPosition.y);
	}

	public void ShowCharacterScreen()
	{

		if(!active)
			return;
		active=false;
		GameController.Instance.SetGameState(GameController.GameState.CharacterShop);
	}

	public void ShowBankScreen()
	{
		if(!active)
			return;
		active=false;
		GameController.Instance.SetGameState(GameController.GameState.Bank);
	}

	public override void OnEnable ()
	{
		base.OnEnable ();
		CreateShopItems ();
	}

	protected override void CreateShopItems ()
	{
		base.CreateShopItems ();
		foreach (GameItem item in Vars.Instance.spellGameItems) {
			SpellShopItem shopItem = Instantiate (shopItemPrefab);
			shopItem.transform.SetParent (itemsParentTransform, false);
			shopItem.gameItem = item;
			shopItem.itemIcon.overrideSprite = item.icon;
			// shopItem is declared inside the loop, so each listener captures its own entry.
			shopItem.selectButton.onClick.AddListener (() => OnSelectedShopItem (shopItem));
			// Locked unless the player owns all characters or the spell is available for the
			// edited character.
			shopItem.disablePanel.SetActive (!GameController.Instance.playerData.AllCharacters && !GameController.Instance.playerData.IsSpellForCharacterAvailable (GameController.Instance.characterInEdit, shopItem.gameItem));
			if (GameController.Instance.playerData.GetSpellId (GameController.Instance.characterInEdit) == item.id) {
				currentShopItem = shopItem;
			}
			
		}
		// Relies on one entry having matched the character's spell id; otherwise currentShopItem
		// keeps its earlier value.
		currentShopItem.blackCover.enabled = false;
		OnSelectedBoughtItem ();
		PresentSpell();

	}

	public override void SelectOrBuyItem ()
	{
		base.SelectOrBuyItem ();
		// The disable panel's visibility doubles as the locked flag, deciding between buying and
		// equipping.
		if (currentShopItem.disablePanel.activeSelf) {
			BuyItem ();

		} else {
			ChooseItem ();
		}
	}

	protected override void BuyItem ()
	{
		base.BuyItem ();
		// BuySpellItem reports success as a bool; on failure the bank hint is shown instead.
		if (GameController.Instance.BuySpellItem (GameController.Instance.characterInEdit, currentShopItem.gameItem)) {
			// Logs the price spent as a Coin sink tagged with the spell id.
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink,"Coin",currentShopItem.gameItem.price,"Spell",currentShopItem.gameItem.id );
			buyText.gameObject.SetActive (false);
			selectTextImage.gameObject.SetActive (true);
			currentShopItem.animator.CrossFade ("unlock_item", 0);
			ManagerSounds.PlayEffect ("UISounds/unlock");
		} else {
			ShowBankHint();
		}
	}

	protected override void ChooseItem ()
	{
		if(!active)
			return;
		active = false;
		// Equipping also makes the edited character the current one before returning to the
		// character shop.
		GameController.Instance.playerData.CurrentCharacterItem = GameController.Instance.characterInEdit;
		GameController.Instance.playerData.CurrentSpellItem = currentShopItem.gameItem;
		GameController.Instance.SetGameState (GameController.GameState.CharacterShop);
		base.ChooseItem ();	
	}

	protected void OnSelectedShopItem (SpellShopItem shopItem)
	{
		ManagerSounds.PlayEffect ("UISounds/select_character");
		// Covers the previous entry before uncovering the new one, so reselecting the same entry
		// leaves it uncovered.
		currentShopItem.blackCover.enabled = true;
		shopItem.blackCover.enabled = false;
		currentShopItem = shopItem;
		if (shopItem.disablePanel.activeSelf) {
			OnSelectedBlockedItem (shopItem.gameItem.price);
		} else {
			OnSelectedBoughtItem ();
		}
		PresentSpell();
	}

	protected override void HideAnimation ()
	{
		base.HideAnimation ();
		// Bank hides the bottom panel with hide_top, CharacterShop with hide_bottom; other next
		// states leave it untouched.
		if (GameController.Instance.NextState == GameController.GameState.Bank) {
			bottomPanelAnimator.CrossFade ("hide_top", 0);
		} else if (GameController.Instance.NextState == GameController.GameState.CharacterShop) {
			bottomPanelAnimator.CrossFade ("hide_bottom", 0);
		}
	}

	void PresentSpell()
	{
		// Assigns the Spell component of the item's prefab itself, not of an instance, then fires
		// a preview shot at shotAngle.
		GameController.Instance.playerCharacter.spell = currentShopItem.gameItem.prefab.GetComponent<Spell> ();
		GameController.Instance.playerCharacter.PresenterShot (shotAngle);
	}
}

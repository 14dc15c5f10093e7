/// <summary>
/// In-app products; each member's ProductValue attribute gives an id, a display name, a store
/// product id, its consumable or non-consumable type, and a trailing number that is 0 for both
/// non-consumable items and nonzero for the three coin packs.
/// </summary>
public enum PRODUCT
{
		[ProductValue("BuyAll", "Buy All", "ge.prilaria.magicadventure.buyall", ProductType_InApp.NonConsumable, 0)]
		BUYALL,
	[ProductValue("Coins1", "Coins Pack 1", "ge.prilaria.magicadventure.coinspack1", ProductType_InApp.Consumable, 1300)]
	COINS1,
	[ProductValue("Coins2", "Coins Pack 2", "ge.prilaria.magicadventure.coinspack2", ProductType_InApp.Consumable, 4300)]
	COINS2,
	[ProductValue("Coins3", "Coins Pack 3", "ge.prilaria.magicadventure.coinspack3", ProductType_InApp.Consumable, 5200)]
	COINS3,
		[ProductValue("RemoveAds", "Remove Ads", "ge.prilaria.magicadventure.removeads", ProductType_InApp.NonConsumable, 0)]
		REMOVEADS
}

/// <summary>
/// Purchase kinds for in-app products; the PRODUCT attributes use only Consumable and
/// NonConsumable.
/// </summary>
public enum ProductType_InApp
{
	Consumable,
	NonConsumable,
	Subscription
}

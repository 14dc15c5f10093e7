/*
 * Shop entry that also carries the spell GameItem it represents.
 */
using UnityEngine;

public class SpellShopItem : ShopItem
{
	public GameItem gameItem;
}

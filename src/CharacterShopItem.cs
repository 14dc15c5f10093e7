/*
 * Shop entry that also links the character game item it sells.
 */
using UnityEngine;

public class CharacterShopItem : ShopItem
{
    public CharacterGameItem gameItem;
}

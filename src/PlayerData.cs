/*
 * Persistent player progress, serialized with JsonUtility into one PlayerPrefs string under the
 * key "Data". Every property setter writes its field and then saves the whole object, so each
 * change is stored immediately. Owned characters are nested Character records holding their owned
 * spell ids and selected spell, while item data such as ids, prices and default spells is looked
 * up by id in the Vars.Instance lists. LoadData returns an empty instance when nothing is stored,
 * and Init seeds it with the first character item and selects it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData
{
    /// <summary>
    /// Serializable so JsonUtility writes it inside availableCharacters; a new record owns and
    /// selects only the item's default spell.
    /// </summary>
    [Serializable]
    private class Character
    {
        public string id;

        public List<Spell> spells;

        public string currentSpellId;

        public Character(CharacterGameItem item)
        {
            this.id = item.id;
            this.spells = new List<Spell>();
            Spell spell = new Spell(item.defaultSpellId);
            this.spells.Add(spell);
            this.currentSpellId = item.defaultSpellId;
        }
    }

    /// <summary>
    /// Wraps a spell id so it can be stored in a serialized list.
    /// </summary>
    [Serializable]
    private class Spell
    {
        public string id;

        public Spell(string id)
        {
            this.id = id;
        }
    }

    [SerializeField]
    private int coins;

    [SerializeField]
    private int highScore;

    [SerializeField]
    private bool isTutorialPassed;

    [SerializeField]
    private bool isTakenAGift;

    [SerializeField]
    private bool allCharacters;

    [SerializeField]
    private string currentCharacterItemId;

    [SerializeField]
    private string currentSpellItemId;

    [SerializeField]
    private List<PlayerData.Character> availableCharacters = new List<PlayerData.Character>();

    public int Coins
    {
        get
        {
            return this.coins;
        }
        set
        {
            this.coins = value;
            this.Save();
        }
    }

    public int HighScore
    {
        get
        {
            return this.highScore;
        }
        set
        {
            this.highScore = value;
            this.Save();
        }
    }

    public bool IsTutorialPassed
    {
        get
        {
            return this.isTutorialPassed;
        }
        set
        {
            this.isTutorialPassed = value;
            this.Save();
        }
    }

    public bool IsTakenAGift
    {
        get
        {
            return this.isTakenAGift;
        }
        set
        {
            this.isTakenAGift = value;
            this.Save();
        }
    }

    public bool AllCharacters
    {
        get
        {
            return this.allCharacters;
        }
        set
        {
            this.allCharacters = value;
            // AddAllItems runs on every assignment, whatever the value.
            this.AddAllItems();
            this.Save();
        }
    }

    public CharacterGameItem CurrentCharacterItem
    {
        get
        {
            // Returns null when the stored id matches no item in Vars.
            return Vars.Instance.characterGameItems.Find((CharacterGameItem character) => character.id == this.currentCharacterItemId);
        }
        set
        {
            this.currentCharacterItemId = value.id;
            // The character must already have a record in availableCharacters, or Find returns
            // null and this line throws; selecting it also restores that character's last chosen
            // spell.
            this.currentSpellItemId = this.availableCharacters.Find((PlayerData.Character character) => character.id == value.id).currentSpellId;
            this.Save();
        }
    }

    public GameItem CurrentSpellItem
    {
        get
        {
            return Vars.Instance.spellGameItems.Find((GameItem  spell) => spell.id == this.currentSpellItemId);
        }
        set
        {
            this.currentSpellItemId = value.id;
            // The choice is stored on the current character's record, so it comes back when that
            // character is selected again.
            this.availableCharacters.Find((PlayerData.Character item) => item.id == this.currentCharacterItemId).currentSpellId = this.currentSpellItemId;
            this.Save();
        }
    }

    public void Init()
    {
        // The record is added before the setter runs because the CurrentCharacterItem setter looks
        // it up; nothing is cleared first.
        this.availableCharacters.Add(new PlayerData.Character(Vars.Instance.characterGameItems[0]));
        this.CurrentCharacterItem = Vars.Instance.characterGameItems[0];
        this.Save();
    }

    public static PlayerData LoadData()
    {
        PlayerData playerData = new PlayerData();
        if (PlayerPrefs.HasKey("Data"))
        {
            string json = PlayerPrefs.GetString("Data");
            // Replaces the fresh instance with the stored one; without the key, the empty instance
            // is returned unchanged.
            playerData = JsonUtility.FromJson<PlayerData>(json);
        }
        return playerData;
    }

    public void Save()
    {
        string value = JsonUtility.ToJson(this);
        PlayerPrefs.SetString("Data", value);
        // Writes the pending PlayerPrefs changes to disk.
        PlayerPrefs.Save();
    }

    private void AddAllItems()
    {
        foreach (CharacterGameItem characterItem in Vars.Instance.characterGameItems)
        {
            PlayerData.Character character;
            // An existing record is reused so spells the player already owns are kept.
            if (this.IsCharacterAvailable(characterItem))
            {
                character = this.availableCharacters.Find((PlayerData.Character item) => item.id == characterItem.id);
            }
            else
            {
                character = new PlayerData.Character(characterItem);
                this.availableCharacters.Add(character);
            }
            foreach (GameItem spellItem in Vars.Instance.spellGameItems)
            {
                // Only missing spell ids are added, so repeated calls add no duplicates.
                if (!this.IsSpellForCharacterAvailable(characterItem, spellItem))
                {
                    PlayerData.Spell item = new PlayerData.Spell(spellItem.id);
                    character.spells.Add(item);
                }
            }
        }
    }

    public bool BuyCharacter(CharacterGameItem characterItem)
    {
        // E.g. 500 coins and price 300 leaves 200 and returns true; price 600 returns false with
        // nothing changed. The Coins setter saves before the record is added, and Save runs again
        // after.
        if (!this.IsCharacterAvailable(characterItem) && this.Coins >= characterItem.price)
        {
            this.Coins -= characterItem.price;
            PlayerData.Character character = new PlayerData.Character(characterItem);
            this.availableCharacters.Add(character);
            this.Save();
            return true;
        }
        return false;
    }

    public void UnlockCharacter(CharacterGameItem characterItem)
    {
        // Adds the record without charging coins and, unlike BuyCharacter, without checking
        // IsCharacterAvailable first.
        PlayerData.Character character = new PlayerData.Character(characterItem);
        this.availableCharacters.Add(character);
        this.Save();
    }

    /// <summary>
    /// The character must already be owned, since its record is looked up to receive the spell
    /// after the coins are taken.
    /// </summary>
    public bool BuySpell(CharacterGameItem characterGameItem, GameItem spellItem)
    {
        if (!this.IsSpellForCharacterAvailable(characterGameItem, spellItem) && this.Coins >= spellItem.price)
        {
            this.Coins -= spellItem.price;
            PlayerData.Character character = availableCharacters.Find((PlayerData.Character x) => x.id == characterGameItem.id);
            
            PlayerData.Spell item = new PlayerData.Spell(spellItem.id);
            character.spells.Add(item);
            this.Save();
            return true;
        }
        return false;
    }

    public bool IsCharacterAvailable(CharacterGameItem characterItem)
    {
        return availableCharacters.Find((PlayerData.Character character) => character.id == characterItem.id) != null;
    }

    public bool IsSpellForCharacterAvailable(CharacterGameItem characterGameItem, GameItem spellItem)
    {
        PlayerData.Character character =availableCharacters.Find((PlayerData.Character item) => item.id == characterGameItem.id);
        if (character == null)
        {
            return false;
        }
        // Ownership is per character: the same spell id can be owned by one character and not
        // another.
        return character.spells.Find((PlayerData.Spell spell) => spell.id == spellItem.id) != null;
    }

    public string GetSpellId(CharacterGameItem characterGameItem)
    {
        PlayerData.Character character = this.availableCharacters.Find((PlayerData.Character x) => x.id == characterGameItem.id);
        if (character != null)
        {
            return character.currentSpellId;
        }
        // Characters without a record fall back to their item's default spell.
        return characterGameItem.defaultSpellId;
    }
}

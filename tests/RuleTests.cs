/*
 * Feature rules checked on a fresh launch from Play. Each test drives the scene through taps,
 * holds and waits, then asserts on player data, controller state, screen fields and the captured
 * log. Small helpers count matches in the log, find private fields by reflection, test whether a
 * named object is found, and read a shop item's lock panel. Some tests read or shift values that
 * screens keep private, such as the revive price and the shop's time stamp. Relaunch keeps the
 * same storage, so the storage tests can see settings survive.
 */
using System.Reflection;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The rules the features rest on: pay, stars, revive price, gift, shops, rating, storage, store,
/// guards.
/// </summary>
public class RuleTests : Play
{
    /// <summary>
    /// Splitting on the part yields one piece more than there are non-overlapping matches, so "ab
    /// ab" split on "ab" gives three pieces and a count of 2.
    /// </summary>
    private static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }

    /// <summary>
    /// Looks up a non-public instance field on the target's runtime type; the result is null when
    /// no such field exists, so a later GetValue would throw.
    /// </summary>
    private static FieldInfo Private(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
    }

    private static bool Active(string name)
    {
        return Game.Find(name) != null;
    }

    /// <summary>
    /// Whether the shop item with that id, on the screen, still carries its lock.
    /// </summary>
    private static bool Locked(string id)
    {
        // Goes from the found button up to its parent's ShopItem. activeSelf reads only the
        // panel's own flag, not whether its parents are active.
        return Game.FindButton(id).transform.parent.GetComponent<ShopItem>().disablePanel.activeSelf;
    }

    private static string AnimatorState(string name)
    {
        return Game.Find(name).GetComponent<Animator>().state;
    }

    [Fact]
    public void ShotsPayTheirRangeAndTheThirdHeadShotInARowOfAGamePaysTheBonus()
    {
        StartGame();
        // H: a head shot (7..10), B: a body shot (3..6), which breaks the streak, so only the last
        // of the three head shots after it is the third in a row (15..23, with the bonus and its
        // effect).
        string shots = "HHBHHHBBBB";
        // Index 5 is the third H after the B at index 2, so it alone expects the bonus particle,
        // the 15..23 range and the first bonus sound; indices 3 and 4 pay as plain head shots.
        for (int i = 0; i < shots.Length; i++)
        {
            bool bonus = i == 5;
            int before = Data.Coins;
            Game.Hold(shots[i] == 'H' ? 1f : 0.6f);
            Game.Wait(1);
            Assert.Equal(bonus, Game.Show().Contains("ParticleHitBonus(Clone)"));
            Game.Wait(2);
            Assert.InRange(Data.Coins - before, bonus ? 15 : shots[i] == 'H' ? 7 : 3, bonus ? 23 : shots[i] == 'H' ? 10 : 6);
            Assert.Equal(i < 5 ? 0 : 1, Count(Log, "play(UISounds/bonus"));
        }
        // Ten shots score 10, and the head shots at indices 0, 1, 3, 4 and 5 make 5.
        Assert.Equal(shots.Length, Controller.CurrentScore);
        Assert.Equal(5, Controller.headShotCount);

        // Replay starts a new game, with its streak afresh, on a new enemy that pays and falls.
        Shoot(1);
        // These two head shots follow four body shots, a streak of only two. After Replay the new
        // game's first head shot starts at one, so the bonus sound count stays at 1.
        Shoot(1);
        Tap("Pause");
        Tap("Replay");
        Game.Wait(2);
        Shoot(1);
        Assert.Equal(1, Count(Log, "play(UISounds/bonus"));
        Assert.Equal(1, Controller.CurrentScore);
        Assert.False(Controller.enemySpawner.enemy.isDead);
    }

    [Fact]
    public void FinishStarsFollowScoreAndHeadShotRatio()
    {
        // Head shots, body shots, stars (0: the sad face instead of stars).
        int[,] games = { { 0, 0, 0 }, { 5, 0, 1 }, { 1, 5, 1 }, { 2, 4, 2 }, { 10, 0, 2 }, { 7, 4, 2 }, { 8, 3, 3 } };
        // Rows {7,4,2} and {8,3,3} both score 11, so the one extra head shot alone lifts two stars
        // to three. Rows {5,0,1} and {10,0,2} show that score counts too.
        for (int i = 0; i < games.GetLength(0); i++)
        {
            StartGame();
            for (int shot = 0; shot < games[i, 0] + games[i, 1]; shot++)
            {
                Shoot(shot < games[i, 0] ? 1f : 0.6f);
            }
            Miss();
            FinishScreen finish = Screen<FinishScreen>();
            string game = games[i, 0] + " head and " + games[i, 1] + " body shots";
            Assert.True(finish.gameObject.activeSelf, game + ": the Finish screen shows");
            Assert.Equal(games[i, 0], Controller.headShotCount);
            Assert.Equal(games[i, 2] == 0, finish.messageBox.activeSelf);
            Assert.Equal(games[i, 2] != 0, finish.starsAnimator.gameObject.activeSelf);
            if (games[i, 2] != 0)
            {
                Assert.True(games[i, 2] == finish.starsAnimator.GetInteger("count"), game + ": " + games[i, 2] + " stars");
            }
            Tap("Home");
        }
    }

    [Fact]
    public void RevivePriceDoublesPerReviveAndResetsOnLeavingOrRestart()
    {
        for (int i = 0; i < 10; i++)
        {
            Controller.AddCoins();
        }
        StartGame();
        Miss();
        FinishScreen finish = Screen<FinishScreen>();
        // The starting price is private to the Finish screen, so reflection reads it. Later prices
        // shift it left once per revive.
        int price = (int)Private(finish, "coinsToRevive").GetValue(finish);
        Assert.Equal(50, price);
        // Each way out of the Finish screen after two revives must bring the price back.
        string[] ways = { "Home", "Shop", "Restart" };
        // AddCoins gave 10 × 100 = 1000 coins. Each way pays 50 then 100 and then shows 200, so
        // the three ways spend 450 and no revive runs short.
        foreach (string way in ways)
        {
            for (int revive = 0; revive < 2; revive++)
            {
                Assert.Equal((price << revive).ToString(), Text("Price"));
                int coins = Data.Coins;
                Tap("Revive");
                Assert.Equal(coins - (price << revive), Data.Coins);
                Game.Wait(2);
                Miss();
            }
            Assert.Equal((price * 4).ToString(), Text("Price"));
            Tap(way);
            if (way == "Shop")
            {
                Tap("Back");
            }
            // Home and Shop (after Back) lead to the Start screen and need StartGame, while
            // Restart goes straight into a game and needs only the wait.
            if (way != "Restart")
            {
                StartGame();
            }
            else
            {
                Game.Wait(2);
            }
            Miss();
            Assert.Equal(price.ToString(), Text("Price"));
        }
    }

    [Fact]
    public void GiftComesOnTheThirdRestartOnlyOnce()
    {
        StartGame();
        // The first two restarts go straight into a game with no coins. The third shows the panel,
        // pays 250, marks the gift taken and stays in the Finish state.
        for (int restart = 1; restart <= 3; restart++)
        {
            Miss();
            Tap("Restart");
            Assert.Equal(restart == 3, Active("GiftPanel"));
            Assert.Equal(restart == 3 ? 250 : 0, Data.Coins);
            Assert.Equal(restart == 3, Data.IsTakenAGift);
            Assert.Equal(restart == 3 ? GameController.GameState.Finish : GameController.GameState.Game, Controller.CurrentState);
            Game.Wait(2);
        }
        Assert.Equal("250", Text("Count"));
        Tap("Gift");
        Assert.Equal(GameController.GameState.CharacterShop, Controller.CurrentState);

        // Never again, not even after a new launch has started counting restarts afresh.
        Relaunch(1);
        StartGame();
        // Four restarts pass the third again, but the taken gift survives Relaunch, so no panel
        // shows and the coins stay at 250.
        for (int restart = 1; restart <= 4; restart++)
        {
            Miss();
            Tap("Restart");
            Assert.False(Active("GiftPanel"));
            Assert.Equal(GameController.GameState.Game, Controller.CurrentState);
            Game.Wait(2);
        }
        Assert.Equal(250, Data.Coins);
    }

    [Fact]
    public void BuyingWithTooFewCoinsChangesNothingAndHintsAtTheBank()
    {
        Tap("Shop");
        // With 0 coins, tapping ron only picks it in the list. Select must then leave coins,
        // ownership and the lock as they were, and start both glows that point to the bank.
        Tap("ron");
        Assert.NotEqual("play", AnimatorState("GlowCoin"));
        Tap("Select");
        Assert.Equal(0, Data.Coins);
        Assert.False(Data.IsCharacterAvailable(Character("ron")));
        Assert.True(Locked("ron"));
        Assert.Equal("play", AnimatorState("GlowCoin"));
        Assert.Equal("play", AnimatorState("GlowGetCoins"));

        // 100 coins still fall short of the hermione spell, so the same refusal repeats in the
        // spell shop for harry.
        Controller.AddCoins();
        Tap("harry");
        Tap("Spells");
        Tap("hermione");
        Assert.NotEqual("play", AnimatorState("GlowCoin"));
        Tap("Select");
        Assert.Equal(100, Data.Coins);
        Assert.False(Data.IsSpellForCharacterAvailable(Character("harry"), Spell("hermione")));
        Assert.True(Locked("hermione"));
        Assert.Equal("play", AnimatorState("GlowCoin"));
        Assert.Equal("play", AnimatorState("GlowGetCoins"));
    }

    [Fact]
    public void LockedCharacterOrSpellIsNotChosen()
    {
        Controller.AddCoins();
        Tap("Shop");
        Tap("dobby");
        // Game.Tap is called directly because the Tap helper would fail the test on a refused tap.
        Assert.False(Game.Tap("Spells"), "a locked character's spells are closed");
        Tap("Back");
        Assert.Equal(GameController.GameState.Start, Controller.CurrentState);
        Assert.Equal("harry", Data.CurrentCharacterItem.id);
        Assert.StartsWith("harry", Controller.playerCharacter.name);

        Tap("Shop");
        Tap("Spells");
        Tap("hermione");
        Tap("Select");
        Assert.Equal(GameController.GameState.SpellShop, Controller.CurrentState);
        Assert.Equal("harry", Data.CurrentSpellItem.id);
        Tap("Back");
        // Back returns to the character shop, where Select keeps harry with his own spell rather
        // than the tapped hermione.
        Tap("Select");
        Assert.Equal("harry", Data.CurrentSpellItem.id);
        Assert.Equal("harry", Controller.playerCharacter.spell.spellName);
    }

    [Fact]
    public void RatingUnlocksOnlyAfterTenSeconds()
    {
        Tap("Shop");
        Tap("dobby");
        Assert.True(Active("Rate"));
        Assert.False(Active("Select"));
        CharacterShopScreen shop = Screen<CharacterShopScreen>();
        // Rate sets this private int. It reads 0 again once the return has been handled, so no
        // visit is pending.
        FieldInfo stamp = Private(shop, "_timeStamp");

        // Coming straight back unlocks nothing and forgets the visit.
        Tap("Rate");
        Assert.Contains("Application.OpenURL(market://details?id=com.prilaria.magichero)", Log);
        Assert.NotEqual(0, (int)stamp.GetValue(shop));
        // A pause followed at once by a resume clears the stamp without unlocking dobby.
        EngineHost.ApplicationPause(true);
        EngineHost.ApplicationPause(false);
        Assert.Equal(0, (int)stamp.GetValue(shop));
        Assert.False(Data.IsCharacterAvailable(Character("dobby")));
        Assert.True(Active("Rate"));

        Tap("Rate");
        EngineHost.ApplicationPause(true);
        // Simulates the phone's clock: the player stayed away ten seconds in the store.
        stamp.SetValue(shop, (int)stamp.GetValue(shop) - 10);
        // With the stamp ten seconds earlier, resuming unlocks dobby, clears the stamp, swaps Rate
        // for Select, removes the lock and logs the unlock sound.
        EngineHost.ApplicationPause(false);
        Game.Wait(1);
        Assert.True(Data.IsCharacterAvailable(Character("dobby")));
        Assert.Equal(0, (int)stamp.GetValue(shop));
        Assert.False(Active("Rate"));
        Assert.True(Active("Select"));
        Assert.False(Locked("dobby"));
        Assert.Contains("UISounds/unlock", Log);
    }

    [Fact]
    public void PurchasesFailUnpaidAndPayTheirRewardWhenPaid()
    {
        Tap("Shop");
        Tap("Bank");
        BankScreen bank = Screen<BankScreen>();
        Assert.True(Game.Tap("Pack1"));
        Game.Wait(0.5f);
        Assert.True(bank.messagePanel.activeSelf);
        Assert.Equal("Purchase failed!", bank.messageText.text);
        // The failure ended the purchasing, whose message would else write over the next one.
        Game.Wait(1);
        Assert.True(Game.Tap("Pack2"));
        Game.Wait(0.6f);
        Assert.Equal("Purchase failed!", bank.messageText.text);
        Assert.Equal(0, Data.Coins);

        // From here every pack pays: 1300 + 4300 + 5200 = 10800. The banner still shows because no
        // coin pack removes ads.
        UnityPurchasing.paysForTests = true;
        string[] packs = { "Pack1", "Pack2", "Pack3" };
        int[] rewards = { 1300, 4300, 5200 };
        for (int i = 0; i < packs.Length; i++)
        {
            int coins = Data.Coins;
            Tap(packs[i]);
            Assert.Equal(coins + rewards[i], Data.Coins);
        }
        Assert.True(Appodeal.bannerShown);
        Assert.False(bank.buyAllChecker.activeSelf);

        // BuyAll unlocks every character with every spell, checks both marks, hides the banner and
        // stores -1 under BannerAds, yet adds no coins, so the total stays 10800.
        Tap("BuyAll");
        Assert.True(Data.AllCharacters);
        Assert.True(bank.buyAllChecker.activeSelf);
        Assert.True(bank.buyNoAdsChecker.activeSelf);
        Assert.False(Appodeal.bannerShown);
        Assert.Equal(-1, PlayerPrefs.GetInt("BannerAds"));
        foreach (CharacterGameItem character in Vars.Instance.characterGameItems)
        {
            Assert.True(Data.IsCharacterAvailable(character), character.id);
            foreach (GameItem spell in Vars.Instance.spellGameItems)
            {
                Assert.True(Data.IsSpellForCharacterAvailable(character, spell), character.id + " " + spell.id);
            }
        }
        Assert.Equal(10800, Data.Coins);
    }

    [Fact]
    public void NoAdsIsKeptAcrossALaunch()
    {
        Tap("Shop");
        Tap("Bank");
        Assert.True(Appodeal.bannerShown);
        UnityPurchasing.paysForTests = true;
        Tap("NoAds");
        Assert.False(Appodeal.bannerShown);

        // After the relaunch and two more seconds, the banner stays hidden and BannerAds is still
        // -1. The bank marks no-ads as bought but not buy-all.
        Relaunch(1);
        Game.Wait(2);
        Assert.False(Appodeal.bannerShown);
        Assert.Equal(-1, PlayerPrefs.GetInt("BannerAds"));
        Tap("Shop");
        Tap("Bank");
        BankScreen bank = Screen<BankScreen>();
        Assert.True(bank.buyNoAdsChecker.activeSelf);
        Assert.False(bank.buyAllChecker.activeSelf);
    }

    [Fact]
    public void SoundSettingIsKeptAcrossALaunch()
    {
        Tap("Mute");
        // SoundOn stores 2 for off and 1 for on. After a relaunch the off state reaches the sound
        // manager, the icon sprite and the background source's volume of 0.
        Assert.Equal(2, PlayerPrefs.GetInt("SoundOn"));
        Relaunch(1);
        Assert.False(ManagerSounds.SoundsOn);
        Assert.Equal(2, PlayerPrefs.GetInt("SoundOn"));
        Assert.Equal("sound_off", Game.Find("Icon").GetComponent<UnityEngine.UI.Image>().overrideSprite.name);
        Assert.Equal(0f, ManagerSounds.Instance.arrayItemAudioSource.Find(item => item.audioType == AUDIO_TYPE.BACKGROUND).source.volume);

        Tap("Mute");
        Relaunch(1);
        Assert.True(ManagerSounds.SoundsOn);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
        Assert.Equal("sound_on", Game.Find("Icon").GetComponent<UnityEngine.UI.Image>().overrideSprite.name);
    }

    [Fact]
    public void TapIsRefusedWhileTheStartScreenGuards()
    {
        Tap("Shop");
        // No wait follows this tap. 0.4 s after Back the state is already Start, yet Play and Shop
        // are refused and no next state is queued.
        Assert.True(Game.Tap("Back"));
        Game.Wait(0.4f);
        Assert.Equal(GameController.GameState.Start, Controller.CurrentState);
        Assert.False(Game.Tap("Play"));
        Assert.False(Game.Tap("Shop"));
        Game.Wait(0.3f);
        Assert.Equal(GameController.GameState.Start, Controller.CurrentState);
        Assert.Equal(GameController.GameState.Start, Controller.NextState);
        Assert.Contains("Button Play is not tappable", Log);

        // The guard still holds 0.7 s after Back and has ended by 1.0 s, when Play is accepted and
        // the game starts within a second.
        Game.Wait(0.3f);
        Assert.True(Game.Tap("Play"));
        Game.Wait(1);
        Assert.Equal(GameController.GameState.Game, Controller.CurrentState);
    }
}

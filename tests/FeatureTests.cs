/*
 * Plays the game through feature tests, each a Fact that starts from a fresh launch and then
 * drives it with taps, holds, waits, key presses and engine messages. Each test then checks the
 * game state, the screen texts, the saved Data and the recorded Log. The helpers used here (Tap,
 * Screen, StartGame, Shoot, Miss, Relaunch, Controller, Data, Log) come from the Play base class.
 * Game and EngineHost advance frames and send messages into the one process-wide engine world,
 * which is why the assembly runs these tests one at a time.
 */
using System.Text.RegularExpressions;
using System.Threading;
using AppodealAds.Unity.Api;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using CharacterState = Character.CharacterState;
using State = GameController.GameState;

/// <summary>
/// One test a feature of the game, played from a fresh launch as a user plays it.
/// </summary>
public class FeatureTests : Play
{
    /// <summary>
    /// One second of frames runs first so the start screen, sounds, ads banner, sign-in, Facebook
    /// init and store prices are all in place; a best score of 0 and 0 coins show that no progress
    /// exists yet.
    /// </summary>
    [Fact]
    public void LaunchShowsTheStartScreenAndStartsTheServices()
    {
        Game.Wait(1);
        StartScreen start = Screen<StartScreen>();
        Assert.Equal(State.Start, Controller.CurrentState);
        Assert.Equal("High Score: 0", start.bestScoreText.text);
        Assert.Contains(start.messageText.text, start.messages);
        Assert.Equal("0", Controller.uiManager.coinsText.text);
        // Built from CurrentTheme, so the check holds whichever theme the launch picked.
        Assert.Equal("background_" + Controller.CurrentTheme, Controller.enemySpawner.environmentController.backgroundRenderer.sprite.name);
        Assert.Equal("Enemy" + Controller.CurrentTheme + "(Clone)", Controller.enemySpawner.enemy.name);
        // Game.Show gives a text view of the world; volume 1 is the sound-on case, and the next
        // test expects 0 after muting.
        Assert.Contains("plays background at volume 1", Game.Show());
        Assert.Contains("AndroidNativeAudio.load(UISounds/unlock.mp3)", Log);
        Assert.True(Appodeal.bannerShown);
        Assert.True(Social.localUser.authenticated);
        Assert.True(FB.IsInitialized);
        Assert.Equal("USD 0.99", ManagerPurchase.Instance.GetDataProductByProduct(PRODUCT.COINS1).localizedPrice);
    }

    [Fact]
    public void TheStartScreenRatesMutesShowsTheLeaderboardAndOpensTheShop()
    {
        StartScreen start = Screen<StartScreen>();
        Tap("Rate");
        Assert.Contains("Application.OpenURL(market://details?id=com.prilaria.magichero)", Log);
        // Muting is checked three ways: the SoundsOn flag, the button's override sprite and the
        // background volume in Game.Show.
        Tap("Mute");
        Assert.False(ManagerSounds.SoundsOn);
        Assert.Equal(start.soundOffSprite, start.muteImage.overrideSprite);
        Assert.Contains("plays background at volume 0", Game.Show());
        Tap("Leaderboard");
        Assert.Contains("ShowLeaderboardUI(YOUR_LEADERBOARD_ID)", Log);
        Tap("Shop");
        Assert.Equal(State.CharacterShop, Controller.CurrentState);
    }

    [Fact]
    public void AGameTeachesAimsPaysAHeadShotAndBringsTheNextWave()
    {
        StartGame();
        GameScreen screen = Screen<GameScreen>();
        Assert.True(screen.tutorialPanel.activeSelf);
        Tap("CloseTutorial");
        Assert.False(screen.tutorialPanel.activeSelf);
        Assert.True(Data.IsTutorialPassed);

        // A one-second hold and a one-second wait land a head shot here. Because coins and best
        // score start at 0, the result is score 1, a coin gain within the head-shot bounds shown
        // as "+N", and NEW RECORD.
        Game.Hold(1);
        Game.Wait(1);
        Assert.Equal(1, Controller.CurrentScore);
        Assert.Equal("1", screen.scoreText.text);
        Assert.InRange(Data.Coins, GameController.MIN_HEADSHOT_COINS_NUM, GameController.MAX_HEADSHOT_COINS_NUM);
        Assert.EndsWith("+" + Data.Coins, screen.messageText.text);
        Assert.Equal("NEW RECORD!", screen.bigMessageText.text);
        Assert.Contains("harry_hit.mp3", Log);
        string world = Game.Show();
        Assert.Contains("ParticleHitChar(Clone)", world);
        Assert.Contains("Diamond(Clone)", world);

        // An overlay that stops time just as the old tower has scrolled out holds both towers, and
        // they go on after it.
        EnemySpawner spawner = Controller.enemySpawner;
        // Runs single frames, at most 300, until the spare tower's x lies in (finishPosX,
        // spawnPosX], past the spawn point but not yet past the finish; the assert after the loop
        // fails if 300 frames were not enough.
        for (int frame = 0; frame < 300 && (spawner.spareTower.transform.position.x > spawner.spawnPosX || spawner.spareTower.transform.position.x <= spawner.finishPosX); frame++)
        {
            EngineHost.Frame();
        }
        Assert.True(spawner.spareTower.transform.position.x > spawner.finishPosX);
        EngineHost.Send(Game.Find("ManagerSocial"), "OnHideUnity", "False");
        Vector3 arriving = spawner.currentTower.transform.position;
        // Frames run on a background thread joined with a 5-second limit, so waiting that blocks
        // while time stands still fails the assert instead of hanging the run; IsBackground keeps
        // a stuck thread from holding the process open.
        Thread frames = new Thread(() => Game.Wait(0.5f));
        frames.IsBackground = true;
        frames.Start();
        Assert.True(frames.Join(5000), "frames run while time stands still");
        // The same position before and after half a second shows that the arriving tower stood
        // still.
        Assert.Equal(arriving, spawner.currentTower.transform.position);
        // Sending "True" lets time go on; two seconds later a live enemy and an Idle, ready player
        // show that the next wave arrived.
        EngineHost.Send(Game.Find("ManagerSocial"), "OnHideUnity", "True");
        Game.Wait(2);
        Assert.False(Controller.enemySpawner.enemy.isDead);
        Assert.True(Controller.playerCharacter.isReadyForShot);
        Assert.Equal(CharacterState.Idle, Controller.playerCharacter.currentState);
    }

    [Fact]
    public void AMissIsAnsweredByTheEnemyAndEndsOnTheFinishScreen()
    {
        StartGame();
        Shoot(1);
        Miss();
        Assert.Equal(CharacterState.Dead, Controller.playerCharacter.currentState);
        FinishScreen finish = Screen<FinishScreen>();
        Assert.Equal(State.Finish, Controller.CurrentState);
        // Score 1 over a best of 0 gives one star, the record image and ReportScore(1); a revive
        // for coins is priced at 50.
        Assert.Equal("-1-", finish.scoreText.text);
        Assert.Equal(1, finish.starsAnimator.GetInteger("count"));
        Assert.True(finish.recordImage.enabled);
        Assert.Equal("50", finish.buyBackByCoinsPriceText.text);
        Assert.Equal("WATCH VIDEO", finish.Text_BuyBackVideo.text);
        Assert.Contains("PlayGamesPlatform.ReportScore(1, YOUR_LEADERBOARD_ID)", Log);
    }

    [Fact]
    public void PauseGoesHomeOrResumesAnsweringAMissMadeMeanwhile()
    {
        StartGame();
        Tap("Pause");
        Assert.Equal(State.Pause, Controller.CurrentState);
        // While paused, mute is seen through the native volume of the paper scroll sound's stream.
        Tap("Mute");
        Assert.Contains("AndroidNativeAudio.setVolume(stream 1: UISounds/paper_scroll.mp3, volume 0)", Log);
        Tap("Home");
        Assert.Equal(State.Start, Controller.CurrentState);
        Assert.False(Controller.enemySpawner.currentTower.gameObject.activeSelf);

        StartGame();
        // A 1.5-second hold followed by a pause lets the shot miss while the game is paused:
        // missed is set, but the player is not yet Dead.
        Game.Hold(1.5f);
        Tap("Pause");
        Game.Wait(2);
        Assert.True(GameController.missed);
        Assert.NotEqual(CharacterState.Dead, Controller.playerCharacter.currentState);
        // Game.Tap's result is asserted, so a tap that returns false fails the test at this step.
        Assert.True(Game.Tap("Continue"));
        Game.Wait(0.8f);
        Assert.True(Game.Tap("Pause"));
        Game.Wait(0.5f);
        Assert.True(Game.Tap("Continue"));
        // After a second pause and resume, three seconds are enough for the enemy's answer to
        // leave the player Dead.
        Game.Wait(3);
        Assert.Equal(CharacterState.Dead, Controller.playerCharacter.currentState);
        // The miss is answered once, not again on the later resume.
        Assert.Equal(2, Regex.Matches(Log, "0-0-0----------  2").Count);
    }

    [Fact]
    public void TheFinishScreenRevivesForCoinsOrByVideoSharesAndRestarts()
    {
        StartGame();
        Miss();
        // One AddCoins gives 100 from 0, as the editor-command test shows; the revive at 50 leaves
        // 100 - 50 = 50.
        Controller.AddCoins();
        Tap("Revive");
        Assert.Equal(State.Game, Controller.CurrentState);
        Assert.Equal(50, Data.Coins);

        Game.Wait(2);
        Miss();
        Tap("Video");
        Assert.Contains("Appodeal.show(REWARDED_VIDEO)", Log);
        Assert.Equal(State.Game, Controller.CurrentState);

        Game.Wait(2);
        Miss();
        Tap("Share");
        Assert.Contains("prilaria.ge.unityhelperplagin.CommonHelper.IntentShare(", Log);
        // Restart goes straight back into a game with the score reset to 0.
        Tap("Restart");
        Assert.Equal(State.Game, Controller.CurrentState);
        Assert.Equal(0, Controller.CurrentScore);
    }

    [Fact]
    public void TheCharacterShopPreviewsBuysChoosesAndLeadsToSpellsAndBank()
    {
        Tap("Shop");
        CharacterShopScreen shop = Screen<CharacterShopScreen>();
        // Tapping a character previews it: the player model, spell icon and price all switch to
        // ron.
        Tap("ron");
        Assert.Equal("ron(Clone)", Controller.playerCharacter.name);
        Assert.Equal("spell_ron", shop.spellIconImage.overrideSprite.name);
        Assert.Equal("100", shop.buyText.text);
        // One AddCoins of 100 pays ron's price of 100 exactly, leaving 0 coins.
        Controller.AddCoins();
        Tap("Select");
        Assert.Equal(0, Data.Coins);
        Assert.True(Data.IsCharacterAvailable(Vars.Instance.characterGameItems[1]));
        Assert.Equal("unlock", Controller.playerCharacter.animator.state);
        Tap("Spells");
        Assert.Equal(State.SpellShop, Controller.CurrentState);
        Tap("Back");
        Tap("Bank");
        Assert.Equal(State.Bank, Controller.CurrentState);
        Tap("Back");
        // Select on a character already owned chooses it and returns to the start screen instead
        // of buying it again.
        Tap("ron");
        Tap("Select");
        Assert.Equal(State.Start, Controller.CurrentState);
        Assert.Equal("ron", Data.CurrentCharacterItem.id);
        Tap("Shop");
        Tap("Back");
        Assert.Equal(State.Start, Controller.CurrentState);
    }

    [Fact]
    public void TheSpellShopPreviewsBuysAndEquipsASpell()
    {
        Tap("Shop");
        Tap("Spells");
        Tap("hermione");
        Assert.Contains("hermione_shoot.mp3", Log);
        Assert.Equal("120", Screen<SpellShopScreen>().buyText.text);
        // Two AddCoins give 200; the 120-coin spell leaves 80.
        Controller.AddCoins();
        Controller.AddCoins();
        Tap("Select");
        Assert.Equal(80, Data.Coins);
        // A second Select on the owned spell equips it and returns to the character shop.
        Tap("Select");
        Assert.Equal(State.CharacterShop, Controller.CurrentState);
        Assert.Equal("hermione", Data.CurrentSpellItem.id);
        Tap("Spells");
        Tap("Bank");
        Assert.Equal(State.Bank, Controller.CurrentState);
    }

    [Fact]
    public void TheBankShowsTheStorePricesWithoutRestoreAndGoesBack()
    {
        Tap("Shop");
        Tap("Bank");
        BankScreen bank = Screen<BankScreen>();
        // Every price reads USD 0.99, the same localizedPrice the launch test reads for COINS1.
        Assert.Equal("USD 0.99", bank.pack1Price.text);
        Assert.Equal("USD 0.99", bank.buyAllPrice.text);
        Assert.Equal("USD 0.99", bank.noAdsPrice.text);
        Assert.False(bank.restorePurchase.gameObject.activeSelf);
        Tap("Back");
        Assert.Equal(State.CharacterShop, Controller.CurrentState);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        StartGame();
        Tap("CloseTutorial");
        Shoot(1);
        Miss();
        Tap("Home");
        // Coins are set by hand to pay for two characters and one spell, then set to 777, the
        // value that must come back after the relaunch.
        Data.Coins = 1000;
        Assert.True(Data.BuyCharacter(Character("ron")));
        Assert.True(Data.BuyCharacter(Character("dobby")));
        Data.CurrentCharacterItem = Character("ron");
        Assert.True(Data.BuySpell(Character("ron"), Spell("hermione")));
        Data.CurrentSpellItem = Spell("hermione");
        Data.IsTakenAGift = true;
        Data.Coins = 777;

        Relaunch(2);
        Assert.Equal(777, Data.Coins);
        Assert.Equal("777", Text("Count"));
        Assert.Equal(1, Data.HighScore);
        Assert.Equal("High Score: 1", Text("HighScore"));
        Assert.True(Data.IsTutorialPassed);
        Assert.True(Data.IsTakenAGift);
        Assert.False(Data.AllCharacters);
        // harry stays owned, and dobby's purchase survives even though AllCharacters is false.
        Assert.True(Data.IsCharacterAvailable(Character("harry")));
        Assert.True(Data.IsCharacterAvailable(Character("dobby")));
        Assert.True(Data.IsSpellForCharacterAvailable(Character("ron"), Spell("hermione")));
        // ron keeps his own spell next to the bought one, while a spell bought for ron does not
        // carry over to harry.
        Assert.True(Data.IsSpellForCharacterAvailable(Character("ron"), Spell("ron")));
        Assert.False(Data.IsSpellForCharacterAvailable(Character("harry"), Spell("hermione")));
        Assert.Equal("ron", Data.CurrentCharacterItem.id);
        Assert.Equal("hermione", Data.CurrentSpellItem.id);
        Assert.Equal("dobby", Data.GetSpellId(Character("dobby")));
        // StartsWith is used because the reloaded player object's name may carry a suffix such as
        // "(Clone)".
        Assert.StartsWith("ron", Controller.playerCharacter.name);
        Assert.Equal("hermione", Controller.playerCharacter.spell.spellName);
    }

    [Fact]
    public void TheNativeHelpersLoggerEditorCommandsPauseKeyAndStarSoundWork()
    {
        GameObject plugin = Game.Find("ManagerPlugin");
        EngineHost.Send(plugin, "Alert", "Hello");
        EngineHost.Send(plugin, "CreateWebView", "Title", "http://localhost/page");
        EngineHost.Send(plugin, "CreateImageForDownload", "Title", "http://localhost/image.png");
        EngineHost.Send(plugin, "Vibrate");
        // FlashLightOn is sent twice with "true", and the log must then hold both a torch and an
        // off flash mode.
        EngineHost.Send(plugin, "FlashLightOn", "true");
        EngineHost.Send(plugin, "FlashLightOn", "true");
        Assert.Contains("CommonHelper.Alert(\"Hello\")", Log);
        Assert.Contains("CommonHelper.CreateWebView(\"Title\", \"http://localhost/page\")", Log);
        Assert.Contains("CommonHelper.CreateImageForDownload(", Log);
        Assert.Contains("CameraHelper.Vibrate()", Log);
        Assert.Contains("setFlashMode(\"torch\")", Log);
        Assert.Contains("setFlashMode(\"off\")", Log);
        bool near = false;
        // The callback captures the proximity value so the assert can see what the message
        // delivered.
        ManagerPlugin.Instance.callBackProximitySensor = value => near = value;
        EngineHost.Send(plugin, "CallBackProximity", "true");
        Assert.True(near);
        EngineHost.Send(plugin, "CallBackTrace", "hello");
        Assert.EndsWith("hello\n", Logger1.Instance.Text_Messages.text);

        Assert.Contains("LogIn\nLogin Sucess", Logger1.Instance.Text_Messages.text);
        // AddCoins sent as an engine message gives 100 coins from the fresh launch's 0.
        EngineHost.Send(Game.Find("GameController"), "AddCoins");
        Assert.Equal(100, Data.Coins);
        EngineHost.Send(Game.Find("GameController"), "ClearPlayerPrefs");
        Assert.False(PlayerPrefs.HasKey("Data"));
        // The space key followed by a short wait must reach Debug.Break.
        EngineHost.PressKey("space");
        Game.Wait(0.1f);
        Assert.Contains("Debug.Break()", Log);

        // The stars come up, each with its sound, only in a game that earns one.
        StartGame();
        // A miss without a shot scores 0 and earns no star; after Restart, Shoot(1) before the
        // Miss scores 1, which earns one star and its sound.
        Miss();
        Assert.DoesNotContain("play(UISounds/star.mp3", Log);
        Tap("Restart");
        Game.Wait(2);
        Shoot(1);
        Miss();
        Assert.Contains("play(UISounds/star.mp3", Log);
    }

    [Fact]
    public void TheDecorMovesAndTheGroundScrollsWhileATowerComesIn()
    {
        EnvironmentController environment = Controller.enemySpawner.environmentController;
        Transform cloud = Game.Find("Clouds").transform.GetChild(0);
        Transform horizon = environment.horizonParent.GetChild(0);
        Transform ground = environment.land[0].transform;
        Vector3 cloudStart = cloud.position;
        Vector3 horizonStart = horizon.position;
        Vector3 moonStart = environment.moonRenderer.transform.position;
        Vector3 groundStart = ground.position;
        Game.Wait(1);
        Assert.True(cloud.position.x < cloudStart.x);
        Assert.True(horizon.position.x < horizonStart.x);
        Assert.NotEqual(moonStart, environment.moonRenderer.transform.position);
        // On the start screen the clouds, horizon and moon move, while the ground stays put until
        // a game starts.
        Assert.Equal(groundStart, ground.position);
        Assert.True(Game.Find("Stars").transform.childCount >= 3);

        // After a minute of frames, the range check fails for a cloud that keeps drifting left
        // without being brought back.
        Game.Wait(60);
        Assert.InRange(cloud.position.x, -11.1f, 11f);

        Tap("Play");
        Assert.NotEqual(groundStart, ground.position);
    }
}

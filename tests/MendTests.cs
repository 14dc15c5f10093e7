using System.Text.RegularExpressions;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The handlers that ended in nothing and the slips that gave wrong results.
/// </summary>
public class MendTests : Play
{
    [Fact]
    public void ThePauseScreensLeaderboardShowsTheLeaderboard()
    {
        StartGame();
        Tap("Pause");
        Tap("Leaderboard");
        Assert.Contains("PlayGamesPlatform.ShowLeaderboardUI(YOUR_LEADERBOARD_ID)", Log);
    }

    [Fact]
    public void OnlyTheThirdHeadShotInARowShowsTheBonusEffect()
    {
        StartGame();
        Game.Hold(1);
        Game.Wait(1);
        Assert.Contains("ParticleHitChar(Clone)", Game.Show());
        Assert.DoesNotContain("ParticleHitBonus(Clone)", Game.Show());
        Game.Wait(2);
        Shoot(1);
        Game.Hold(1);
        Game.Wait(1);
        Assert.Equal(3, Controller.CurrentScore);
        Assert.Contains("ParticleHitBonus(Clone)", Game.Show());
    }

    [Fact]
    public void ARecordInALaterGameShowsTheRecordMark()
    {
        StartGame();
        Miss();
        Tap("Restart");
        Game.Wait(2);
        Shoot(1);
        Miss();
        Assert.Equal(1, Data.HighScore);
        Assert.True(Screen<FinishScreen>().recordImage.enabled);
    }

    [Fact]
    public void AfterReplayAHitPaysAndTheNextWaveComes()
    {
        StartGame();
        Tap("Pause");
        Tap("Replay");
        Game.Wait(2);
        Shoot(1);
        Assert.Equal(1, Controller.CurrentScore);
        Assert.True(Data.Coins > 0);
        Assert.False(Controller.enemySpawner.enemy.isDead);
    }

    [Fact]
    public void TheRecordMessageShowsOnceInEachGameThatPassesTheHighScore()
    {
        StartGame();
        Shoot(1);
        Miss();
        Tap("Restart");
        Game.Wait(2);
        Shoot(1);
        Assert.Single(Regex.Matches(Log, "play\\(UISounds/record.mp3"));
        Shoot(1);
        Shoot(1);
        Assert.Equal(2, Regex.Matches(Log, "play\\(UISounds/record.mp3").Count);
    }

    [Fact]
    public void BuyAllRemovesTheBanner()
    {
        Tap("Shop");
        Tap("Bank");
        UnityPurchasing.paysForTests = true;
        Tap("BuyAll");
        Assert.True(Data.AllCharacters);
        Assert.False(Appodeal.bannerShown);
        Assert.Equal(-1, PlayerPrefs.GetInt("BannerAds"));
    }
}

/*
 * Regression checks on a launch from Play. Each test drives the scene with taps, holds and waits,
 * then reads the captured console log, the player data and the screens. They cover the Pause
 * screen's leaderboard call, record sounds across two games, and duplicate manager objects that
 * must leave the first instances and a single authentication in place.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Handlers that once did nothing and slips that once gave wrong results.
/// </summary>
public class RegressionTests : Play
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
    public void TheRecordMessageAndMarkShowInEachGameThatPassesTheHighScore()
    {
        StartGame();
        Shoot(1);
        Miss();
        Tap("Restart");
        Game.Wait(2);
        Shoot(1);
        // The count stays at one here because this shot only ties the first game's high score of
        // 1. The next shot, reaching 2, logs the second sound, and the one reaching 3 logs none.
        Assert.Single(Regex.Matches(Log, "play\\(UISounds/record.mp3"));
        Shoot(1);
        Shoot(1);
        Assert.Equal(2, Regex.Matches(Log, "play\\(UISounds/record.mp3").Count);
        Miss();
        Assert.Equal(3, Data.HighScore);
        Assert.True(Screen<FinishScreen>().recordImage.enabled);
    }

    [Fact]
    public void ASecondManagerLeavesTheFirstInPlace()
    {
        ManagerSounds sounds = ManagerSounds.Instance;
        ManagerAds ads = ManagerAds.Instance;
        ManagerPlayServices playServices = ManagerPlayServices.Instance;
        new GameObject("ManagerSounds").AddComponent<ManagerSounds>();
        new GameObject("ManagerAds").AddComponent<ManagerAds>();
        new GameObject("ManagerPlayServices").AddComponent<ManagerPlayServices>();
        Game.Wait(1);
        Assert.Same(sounds, ManagerSounds.Instance);
        Assert.Same(ads, ManagerAds.Instance);
        Assert.Same(playServices, ManagerPlayServices.Instance);
        Assert.Single(Regex.Matches(Log, "Authenticate"));
    }
}

using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A fresh launch of the example's scene per test, with what the game and the stand-ins log.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter log = new StringWriter();
    private readonly string prefs = Path.GetTempFileName();

    protected Play()
    {
        File.Delete(prefs);
        Console.SetOut(log);
        Relaunch(1);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        EngineHost.prefsFile = null;
        File.Delete(prefs);
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    protected static GameController Controller
    {
        get { return GameController.Instance; }
    }

    protected static PlayerData Data
    {
        get { return GameController.Instance.playerData; }
    }

    /// <summary>
    /// Quits and starts again on the same phone storage.
    /// </summary>
    protected void Relaunch(int seed)
    {
        EngineHost.Quit();
        Game.Start(seed, prefs);
        Game.Wait(1);
    }

    protected static void Tap(string name)
    {
        Assert.True(Game.Tap(name), name + " is tappable");
        Game.Wait(1.5f);
    }

    protected static CharacterGameItem Character(string id)
    {
        return Vars.Instance.characterGameItems.Find(item => item.id == id);
    }

    protected static GameItem Spell(string id)
    {
        return Vars.Instance.spellGameItems.Find(item => item.id == id);
    }

    protected static string Text(string name)
    {
        return Game.Find(name).GetComponent<Text>().text;
    }

    protected static T Screen<T>() where T : Screen
    {
        return Controller.uiManager.screens.Find(item => item is T) as T;
    }

    /// <summary>
    /// From the Start screen into a game with the enemy on its tower.
    /// </summary>
    protected static void StartGame()
    {
        Tap("Play");
        Game.Wait(2);
    }

    /// <summary>
    /// Aims and casts: 1 s hits the head, 0.6 s the body, 1.5 s flies over the enemy.
    /// </summary>
    protected static void Shoot(float seconds)
    {
        Game.Hold(seconds);
        Game.Wait(3);
    }

    /// <summary>
    /// A cast over the enemy, answered by the enemy's shot, then the Finish screen.
    /// </summary>
    protected static void Miss()
    {
        Game.Hold(1.5f);
        Game.Wait(5);
    }
}

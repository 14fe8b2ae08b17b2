using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game from the start's scenes, with a fresh prefs file and no server; the screen is the
/// console's output.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string prefs = Path.GetTempFileName();
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter screen = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(screen);
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        UnityEngine.Random.InitState(1);
    }

    public virtual void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    /// <summary>
    /// Starts at the menu, the tutorial passed and a name saved.
    /// </summary>
    protected static void Menu()
    {
        PlayerPrefs.SetInt("TutorialPassed", 1);
        if (PlayerPrefs.GetString("Nickname") == string.Empty)
        {
            PlayerPrefs.SetString("Nickname", "Me");
        }
        Program.Boot();
        Do("wait 0.1");
    }

    /// <summary>
    /// Loads the run in a mode from the menu.
    /// </summary>
    protected static void Run(string mode)
    {
        PlayerPrefs.SetString("GameType", mode);
        Menu();
        Do("LaunchLevel Game2", "wait 0.1");
    }

    /// <summary>
    /// A race, past its countdown.
    /// </summary>
    protected static void Race()
    {
        Run("MultyPlayer");
        Do("wait 3.5");
    }

    protected static void Do(params string[] commands)
    {
        foreach (var c in commands)
        {
            Commands.Run(c);
        }
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static GameController Game
    {
        get { return Find<GameController>(); }
    }

    protected static FirstScene Scene
    {
        get { return Find<FirstScene>(); }
    }

    protected static ParkourController Player
    {
        get { return Commands.Player(); }
    }

    protected static ParkourController[] Bots
    {
        get { return UnityEngine.Object.FindObjectsOfType<ParkourController>().Where(p => p.GetComponent<AI>() != null).ToArray(); }
    }

    /// <summary>
    /// Runs a metre at a time until the condition holds, at most the metres given.
    /// </summary>
    protected static void RunUntil(Func<bool> condition, int metres)
    {
        for (int m = 0; m < metres && !condition(); m++)
        {
            Do("run 1");
        }
        Assert.True(condition());
    }

    /// <summary>
    /// Puts something metres ahead of the runner, 4 unless it says.
    /// </summary>
    protected static void Ahead(Component thing, ParkourController runner, float metres = 4)
    {
        thing.transform.position = runner.transform.position + new Vector3(0, 1, metres);
    }
}

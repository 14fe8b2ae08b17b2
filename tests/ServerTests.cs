/*
 * Checks the game's network jobs against a local game server seeded with the lines of players.txt.
 * Each test starts that server and points the http_proxy variable at its port, so the game's
 * requests go to it. The tests cover name assignment and name clashes, the best-players list, the
 * race search and the results sent at a race finish. Dispose stops the server before the base
 * cleanup runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs that reach the game's server, with its stand-in serving on a free loopback port.
/// </summary>
public class ServerTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a fresh server read from the
    /// same players file.
    /// </summary>
    private readonly GameServer server = new GameServer(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "players.txt")));

    public ServerTests()
    {
        server.Start();
        // The game's web requests follow this proxy setting to the loopback server.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
    }

    public override void Dispose()
    {
        server.Stop();
        base.Dispose();
    }

    [Fact]
    public void AFirstStartGetsANameFromTheServerAndLaterStartsShowTheSavedOne()
    {
        PlayerPrefs.SetInt("TutorialPassed", 1);
        Program.Boot();
        Do("wait 0.1");
        string name = PlayerPrefs.GetString("Nickname");
        // A first boot with no saved name must get one starting with "Player" and show it. The
        // second boot shows the saved value.
        Assert.StartsWith("Player", name);
        Assert.Equal(name, Scene.nick.label.text);
        Program.Boot();
        Do("wait 0.1");
        Assert.Equal(name, Scene.nick.value);
    }

    [Fact]
    public void ATakenNameIsReplacedByTheServersFreeVariantAndAnEmptyOneByTheOldName()
    {
        Menu();
        Do("name Jumper", "wait 0.1");
        // "Jumper" is taken, so the server's free variant "Jumper1" is saved and a caution shown.
        // The free name "Bolt" hides the caution, and an empty name keeps "Bolt".
        Assert.Equal("Name Jumper exists. Name changed to Jumper1", Scene.lblCaution.text);
        Assert.Equal("Jumper1", PlayerPrefs.GetString("Nickname"));
        Assert.Equal("Jumper1", Scene.nick.value);
        Do("name Bolt", "wait 0.1");
        Assert.False(Scene.lblCaution.gameObject.activeSelf);
        Assert.Equal("Bolt", PlayerPrefs.GetString("Nickname"));
        Do("name", "wait 0.1");
        Assert.Equal("Bolt", PlayerPrefs.GetString("Nickname"));
        Assert.Equal("Bolt", Scene.nick.value);
    }

    [Fact]
    public void BestPlayersListsTheTopWithYourPlaceAndRating()
    {
        PlayerPrefs.SetString("Nickname", "Vaulter");
        Menu();
        Do("ShowBests", "wait 0.1");
        var bests = Find<BestPlayers>();
        // List rows read "place. name", four spaces, then the rating. Vaulter, with 64, is
        // expected to be 4th.
        Assert.Equal("1. Jumper    120", bests.places[0].text);
        Assert.Equal("5. Flip    40", bests.places[4].text);
        Assert.Equal("4. Vaulter    64", bests.yourPlace.text);
    }

    [Fact]
    public void RaceSearchFindsYourRatingAndTwoOpponentsAndRacesThem()
    {
        PlayerPrefs.SetString("Nickname", "Vaulter");
        Menu();
        Do("MultyPlayer", "wait 0.1");
        Assert.Equal("Vaulter", Scene.lblPlayer1.text);
        Assert.Equal("64", Scene.lblRating1.text);
        // The test waits up to 100 steps of 0.1 s for the third player slot to fill.
        for (int i = 0; i < 100 && Scene.lblPlayer3.text == string.Empty; i++)
        {
            Do("wait 0.1");
        }
        Do("wait 1");
        Assert.StartsWith("Players 3/3", Scene.lblPlayers.text);
        Do("wait 2");
        Assert.Equal("Game2", Application.loadedLevelName);
        string[] known = { "Jumper", "RoofCat", "Skyline", "Vaulter", "Flip" };
        // The two bots must carry distinct names from the known list.
        Assert.Contains(Bots[0].nick, known);
        Assert.Contains(Bots[1].nick, known);
        Assert.NotEqual(Bots[0].nick, Bots[1].nick);
    }

    [Fact]
    public void FinishingARaceSendsTheRatingAndShowsPlaceRatingAndWorldPlace()
    {
        PlayerPrefs.SetString("Player1", "Me");
        Race();
        Do("run 320", "wait 0.2");
        var places = new[] { Player.place, Bots[0].place, Bots[1].place };
        Assert.Equal(new[] { 1, 2, 3 }, places.OrderBy(p => p));
        int place = Player.place;
        Assert.Equal("You are " + new[] { "1st (20c)", "2nd", "3rd" }[place - 1], Game.lblPlace.text);
        // Rating is (3 - place) * 3 + 1, giving 7, 4 or 1 for 1st, 2nd or 3rd. Balance is 40 -
        // place * 10 plus a 20c prize for 1st: 50, 30 or 10.
        Assert.Equal("Your rating is " + ((3 - place) * 3 + 1), Game.lblRating.text);
        Assert.Equal("World place 6", Game.lblWorldPlace.text);
        Assert.Equal(40 - place * 10 + Math.Max(0, (3 - place) * 10), PlayerPrefs.GetInt("Balance"));
    }

    [Fact]
    public void TheFirstToFinishIsShownFirstThoughTheBotsCrossDuringTheRequests()
    {
        PlayerPrefs.SetString("Player1", "Me");
        Race();
        foreach (var bot in Bots)
        {
            bot.transform.position = bot.transform.position + Vector3.forward * -0.4f;
        }
        // The bots are set 0.4 m back and the finish 1.6 m ahead of the player, so the player
        // crosses first. 1st place and the 50-coin balance must hold even if the bots cross while
        // the finish requests are still going.
        Game.finish.transform.position = new Vector3(-8, 0, Player.transform.position.z + 1.6f);
        Do("run 5", "wait 0.2");
        Assert.All(Bots, b => Assert.True(b.place > 1));
        Assert.Equal("You are 1st (20c)", Game.lblPlace.text);
        Assert.Equal(50, PlayerPrefs.GetInt("Balance"));
    }
}

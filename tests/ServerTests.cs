using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs that reach the game's server, with its stand-in serving on a free loopback port.
/// </summary>
public class ServerTests : GameTest
{
    public ServerTests()
    {
        var server = new GameServer(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "players.txt")));
        server.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
    }

    [Fact]
    public void AFirstStartGetsANameFromTheServerAndLaterStartsShowTheSavedOne()
    {
        PlayerPrefs.SetInt("TutorialPassed", 1);
        Program.Boot();
        Do("wait 0.1");
        string name = PlayerPrefs.GetString("Nickname");
        Assert.StartsWith("Player", name);
        Assert.Equal(name, Scene.nick.label.text);
        Program.Boot();
        Do("wait 0.1");
        Assert.Equal(name, Scene.nick.value);
    }

    [Fact]
    public void ATakenNameIsReplacedByTheServersFreeVariant()
    {
        Menu();
        Do("name Jumper", "wait 0.1");
        Assert.Equal("Name Jumper exists. Name changed to Jumper1", Scene.lblCaution.text);
        Assert.Equal("Jumper1", PlayerPrefs.GetString("Nickname"));
        Assert.Equal("Jumper1", Scene.nick.value);
        Do("name Bolt", "wait 0.1");
        Assert.False(Scene.lblCaution.gameObject.activeSelf);
        Assert.Equal("Bolt", PlayerPrefs.GetString("Nickname"));
    }

    [Fact]
    public void BestPlayersListsTheTopWithYourPlaceAndRating()
    {
        PlayerPrefs.SetString("Nickname", "Vaulter");
        Menu();
        Do("ShowBests", "wait 0.1");
        var bests = Find<BestPlayers>();
        Assert.Equal("1. Jumper    120", bests.places[0].text);
        Assert.Equal("5. Flip    40", bests.places[4].text);
        Assert.Equal("4. Vaulter    64", bests.yourPlace.text);
    }

    [Fact]
    public void RaceSearchFindsYourRatingAndTwoOpponentsAndRacesThem()
    {
        Menu();
        Do("MultyPlayer", "wait 0.1");
        Assert.Equal("Me", Scene.lblPlayer1.text);
        while (Scene.lblPlayer3.text == string.Empty)
        {
            Do("wait 0.1");
        }
        Do("wait 1");
        Assert.StartsWith("Players 3/3", Scene.lblPlayers.text);
        Do("wait 2");
        Assert.Equal("Game2", Application.loadedLevelName);
        string[] known = { "Jumper", "RoofCat", "Skyline", "Vaulter", "Flip" };
        Assert.Contains(Bots[0].nick, known);
        Assert.Contains(Bots[1].nick, known);
        Assert.NotEqual(Bots[0].nick, Bots[1].nick);
    }

    [Fact]
    public void FinishingARaceSendsTheRatingAndShowsPlaceRatingAndWorldPlace()
    {
        PlayerPrefs.SetString("Player1", "Me");
        Race();
        Do("run 310", "wait 0.2");
        Assert.Equal("You are 1st (20c)", Game.lblPlace.text);
        Assert.Equal("Your rating is 7", Game.lblRating.text);
        Assert.Equal("World place 6", Game.lblWorldPlace.text);
        Assert.Equal(50, PlayerPrefs.GetInt("Balance"));
    }
}

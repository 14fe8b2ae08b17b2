/*
 * Tests the start menu by seeding PlayerPrefs, booting the game from its first scene, then sending
 * console commands and checking the labels, prefs and loaded level. Prefs are set before Menu or
 * Program.Boot so that the boot reads them. Button names act as presses and "wait" advances game
 * time. GameTest points the proxy at a port with no server, so every network path is expected to
 * end in a problem message or a local fallback.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstStartSavesTutorialModeAndLoadsTheRun()
    {
        // With empty prefs and no Menu call, the boot is expected to skip the menu, load Game2 in
        // tutorial mode and save TutorialPassed as 1.
        Program.Boot();
        Do("wait 0.1");
        Assert.Equal("Game2", Application.loadedLevelName);
        Assert.Equal(GameController.GameType.Tutorial, Game.gameType);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialPassed"));
    }

    [Fact]
    public void MainMenuShowsBestBalanceSpeedUpsAndALockedCharacterThatCannotRun()
    {
        // With 150 in the balance, character 2 at 200 is expected to show locked, with its price
        // and a run button that cannot be pressed.
        PlayerPrefs.SetInt("Best", 120);
        PlayerPrefs.SetInt("Balance", 150);
        PlayerPrefs.SetInt("SpeedUps", 2);
        PlayerPrefs.SetInt("Character", 2);
        Menu();
        Assert.Equal("Best free run result 120 m", Scene.lblBest.text);
        Assert.Equal("Balance 150 c", Scene.lblBalance.text);
        Assert.Equal("x2", Scene.lblSpeedUps.text);
        Assert.True(Scene.characters[2].gameObject.activeSelf);
        Assert.True(Scene.imgCloseIcon.activeSelf);
        Assert.Equal("Buy 200 c", Scene.lblPrice.text);
        Assert.False(Scene.buttons[0].interactable);
        Do("FreeRun", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void BuyOpensACharacterForItsPriceOnlyWhenTheBalanceAllows()
    {
        PlayerPrefs.SetInt("Balance", 250);
        Menu();
        // Trace: the first Buy on the next character takes 250 to 150. Buying that owned character
        // again costs nothing. The following character costs more than 150, so its Buy is off and
        // Character2 stays 0. Next then wraps to character 0 and Prev back to 2.
        Do("Next", "Buy");
        Assert.Equal(150, PlayerPrefs.GetInt("Balance"));
        Assert.Equal("Ok", Scene.lblPrice.text);
        Do("Buy");
        Assert.Equal(150, PlayerPrefs.GetInt("Balance"));
        Do("Next");
        Assert.False(Scene.btnBuy.interactable);
        Do("Buy");
        Assert.Equal(150, PlayerPrefs.GetInt("Balance"));
        Assert.Equal(0, PlayerPrefs.GetInt("Character2"));
        Do("Next");
        Assert.True(Scene.characters[0].gameObject.activeSelf);
        Do("Prev");
        Assert.True(Scene.characters[2].gameObject.activeSelf);
    }

    [Fact]
    public void AVideoGivesOneMoreSpeedUp()
    {
        Menu();
        Do("GetSpeedUp");
        Assert.Equal(1, PlayerPrefs.GetInt("SpeedUps"));
        Assert.Equal("x1", Scene.lblSpeedUps.text);
    }

    [Fact]
    public void WithoutTheServerNoNameComesAndARenameIsANetworkProblem()
    {
        // No nickname is saved here, and the rename needs the server. The name is expected to stay
        // empty, and with "Me" saved it is expected to stay "Me".
        PlayerPrefs.SetInt("TutorialPassed", 1);
        Program.Boot();
        Do("wait 0.1", "name Bob");
        Assert.Equal(string.Empty, PlayerPrefs.GetString("Nickname"));
        Assert.Equal("Network problem", Scene.lblCaution.text);
        PlayerPrefs.SetString("Nickname", "Me");
        Do("name Bob", "wait 0.1");
        Assert.Equal("Me", PlayerPrefs.GetString("Nickname"));
        Assert.Equal("Me", Scene.nick.value);
        Assert.Equal("Network problem", Scene.lblCaution.text);
    }

    [Fact]
    public void BestPlayersWithoutTheServerIsAConnectionProblem()
    {
        Menu();
        Do("ShowBests", "wait 0.1");
        Assert.Equal("Connection problem", Find<BestPlayers>().yourPlace.text);
        Do("HideBests");
        Assert.False(Scene.pnlBests.gameObject.activeSelf);
    }

    [Fact]
    public void RaceSearchWithoutTheServerTakesOpponentsFromTheNickList()
    {
        Menu();
        // One second into the search, only the user of three players is expected; the further 13
        // seconds are expected to start the race with two bots.
        Do("MultyPlayer", "wait 1");
        Assert.StartsWith("Players 1/3", Scene.lblPlayers.text);
        Do("wait 13");
        Assert.Equal(GameController.GameType.MultyPlayer, Game.gameType);
        Assert.NotEqual(PlayerPrefs.GetString("Player2"), PlayerPrefs.GetString("Player3"));
        // A thousand draws from the nick list are expected to cover its names, so both opponents
        // saved in prefs should be among them.
        var nicks = Enumerable.Range(0, 1000).Select(i => Find<GMANickDB>().GetRandomNick()).ToHashSet();
        Assert.Contains(PlayerPrefs.GetString("Player2"), nicks);
        Assert.Contains(PlayerPrefs.GetString("Player3"), nicks);
        Assert.Equal(PlayerPrefs.GetString("Player2"), Bots[0].nick);
    }

    [Fact]
    public void SinglePlayerOpensLevelSelectAndStartsTheLevel()
    {
        Menu();
        Do("SinglePlayer");
        Assert.True(Scene.pnlLevelSelect.gameObject.activeSelf);
        // Level 2 is expected to be a 300 m run with its finish at z 306.
        Do("SelectLevel 2", "wait 0.1");
        Assert.Equal("Run 300 m", Game.lblBest.text);
        Assert.Equal(306, Game.finish.transform.position.z);
    }

    [Fact]
    public void FreeRunShowsTheBest()
    {
        PlayerPrefs.SetInt("Best", 80);
        Menu();
        Do("FreeRun", "wait 0.1");
        Assert.Equal(GameController.GameType.FreeRun, Game.gameType);
        Assert.Equal("Best result 80 m", Game.lblBest.text);
    }
}

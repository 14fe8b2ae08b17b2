/*
 * Drives the game through scripted sessions and checks the outcome of each. Each test starts a
 * mode with Run, Race or Menu, then feeds text commands to Do: button names, "run N", "fall",
 * "wait S", swipes and keys. It then checks the Game, Player and Bots objects, the saved
 * PlayerPrefs values and the screen text. Prefs written before the mode starts act as earlier
 * saved progress, such as a previous best or a stock of speed-ups.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void FreeRunGameOverPaysDistanceAndContinuesOnceAndKeepsTheBest()
    {
        // A saved best of 100 sits below the 253 m run, so the run must replace it.
        PlayerPrefs.SetInt("Best", 100);
        Run("FreeRun");
        Do("Play 0", "run 253", "fall", "wait 1");
        // Each continue still held at game over is worth 5 coins of bonus, so the expected pay is
        // read from the player after the fall.
        int bonus = 5 * Player.continues;
        Assert.True(Game.gameOver);
        // A 253 m run is expected to earn 25 coins, one coin per full 10 m.
        Assert.Equal("Earn 25 coins", Game.lblEarn.text);
        Assert.Equal("Bonus " + bonus + " coins", Game.lblBonus.text);
        Assert.Equal(25 + bonus, PlayerPrefs.GetInt("Balance"));
        Assert.Equal(253, PlayerPrefs.GetInt("Best"));
    }

    [Fact]
    public void AStallEndsTheGameOutsideARace()
    {
        Run("FreeRun");
        // The player runs 5 m and then stands for a second; outside a race that stall alone must
        // end the game.
        Do("Play 0", "run 5", "wait 1");
        Assert.True(Game.gameOver);
    }

    [Fact]
    public void ContinueTakesThePayBackAndRespawnsAtTheLastSpawnPoint()
    {
        Run("FreeRun");
        Do("Play 0", "run 100", "fall", "Continue", "wait 1");
        Assert.False(Game.gameOver);
        // The fall at 100 m would pay 10 coins at game over, yet after Continue the balance must
        // be 0, so that pay is not kept.
        Assert.Equal(0, PlayerPrefs.GetInt("Balance"));
        Assert.Equal(Player.lastSpawnPoint.transform.position.z, Player.transform.position.z);
        Assert.False(Game.btnContinue.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AVideoAddsAContinueTwiceASessionWhenNoneAreLeft()
    {
        Run("FreeRun");
        // A video watched at the first fall gives one continue.
        Do("Play 0", "run 20", "fall", "GetContinues");
        Assert.Equal(1, Player.continues);
        // That continue is spent, and the next fall with Continue pressed and none left must leave
        // the game over.
        Do("Continue", "wait 0.5", "run 20", "fall", "Continue");
        Assert.True(Game.gameOver);
        // Two more videos each give exactly one continue and show it on the button label, and each
        // continue is spent on a further fall.
        for (int video = 0; video < 2; video++)
        {
            Do("GetContinues");
            Assert.Equal(1, Player.continues);
            Assert.Equal("Continue x1", Game.lblContinue.text);
            Do("Continue", "wait 0.5", "run 20", "fall");
        }
        // After those two videos a further request adds nothing.
        Do("GetContinues");
        Assert.Equal(0, Player.continues);
    }

    [Fact]
    public void InARaceAFallRespawnsAndRunsOn()
    {
        Race();
        Do("run 40", "fall", "wait 1");
        Assert.False(Game.gameOver);
        // In a race a fall puts the player exactly back on the last spawn point and keeps the run
        // command going, with no game over.
        Assert.Equal(Player.lastSpawnPoint.transform.position, Player.transform.position);
        Assert.True(Commands.Running(Player));
    }

    [Fact]
    public void ARaceSpawnsTwoNamedBotsAndStartsAfterItsCountdown()
    {
        Run("MultyPlayer");
        Assert.Equal(2, Bots.Length);
        Assert.All(Bots, b => Assert.Equal(b.nick, b.GetComponentInChildren<NickBilboard>().label.text));
        // The finish line of this race course stands at z 306.
        Assert.Equal(306, Game.finish.transform.position.z);
        // At 1.2 s the countdown shows "2" while the game panel stays hidden; by 3.5 s the panel
        // is up and the bots are running.
        Do("wait 1.2");
        Assert.Equal("2", Game.lblCountDown.text);
        Assert.False(Game.gamePanel.gameObject.activeSelf);
        Do("wait 2.3");
        Assert.True(Game.gamePanel.gameObject.activeSelf);
        Assert.True(Commands.Running(Bots[0]));
    }

    [Fact]
    public void TheCourseIsGeneratedAheadOfTheLeaderAndRecycledBehindIntoItsOwnPoolsWithAllItsBonusPlaces()
    {
        Run("FreeRun");
        Do("Play 0", "run 2000");
        float z = Player.transform.position.z;
        var buildings = UnityEngine.Object.FindObjectsOfType<Building>().Where(b => b.name.StartsWith("Building"));
        Assert.Contains(buildings, b => b.transform.position.z > z + 50);
        // After 2000 m there must be a building more than 50 m ahead, and none whose far end lies
        // more than 130 m behind.
        Assert.DoesNotContain(buildings, b => b.transform.position.z + b.length < z - 130);
        Assert.All(buildings, b => Assert.Equal(3, b.bonusPlaces.Count));
        // Every building, not only those named "Building", must be a clone whose name ends with
        // its own type, so recycled pieces go back to the pool of their own type.
        Assert.All(UnityEngine.Object.FindObjectsOfType<Building>(), b => Assert.EndsWith(b.type + "(Clone)", b.name));
    }

    [Fact]
    public void CameraModeTogglesAndIsSavedAndTheCamerasFollow()
    {
        Race();
        // A race opens in first-person view; toggling switches to the third-person camera and
        // saves mode 1.
        Assert.True(Game.camera1st.enabled);
        Do("ChangeCameraMode", "wait 0.1");
        Assert.True(Game.camera3rd.enabled);
        Assert.False(Game.camera1st.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("CameraMode"));
        Do("run 10");
        Assert.Equal(Player.head.position, Game.camera1st.transform.position);
        Assert.True(Game.camera3rd.transform.position.z > 3);
        // Each bot's nick billboard must share the third-person camera's rotation, so it faces the
        // viewer.
        var billboard = Bots[0].GetComponentInChildren<NickBilboard>().transform.rotation;
        Assert.NotEqual(Quaternion.identity, billboard);
        Assert.Equal(Game.camera3rd.transform.rotation, billboard);
    }

    [Fact]
    public void SwipesJumpSlideAndChangeLanesWithinTheSevenLanes()
    {
        Run("FreeRun");
        Do("Play 0", "wait 0.1", "swipe up", "swipe down");
        Assert.True(Player.animator.GetBool("Jump"));
        Assert.True(Player.animator.GetBool("Slide"));
        // From -7.5 three left swipes of 2 m each reach -13.5 (-9.5, -11.5, -13.5). The fourth
        // swipe must leave the player there, as the outermost lane.
        Do("swipe left", "wait 0.5", "swipe left", "wait 0.5", "swipe left", "wait 0.5", "swipe left", "wait 0.5");
        Assert.Equal(-13.5f, Player.xPos, 3);
        Assert.Equal(-13.5f, Player.transform.position.x, 3);
        // The screen text must hold a line reading "Left".
        Assert.Contains("Left" + System.Environment.NewLine, screen.ToString());
    }

    [Fact]
    public void InARaceTheLaneOfABotRunningBesideIsRefused()
    {
        Race();
        // Bots run beside the player at the start of a race: the right swipe is refused, so the
        // player stays at -7.5, while the left one moves a lane to -9.5.
        Do("swipe right", "wait 0.5");
        Assert.Equal(-7.5f, Player.xPos, 3);
        Do("swipe left", "wait 0.5");
        Assert.Equal(-9.5f, Player.xPos, 3);
    }

    [Fact]
    public void ATurnedLaneChangeLandsBackInTheStartingLane()
    {
        Run("FreeRun");
        // A left swipe 0.1 s into a right change must bring the player back to the starting lane
        // at -7.5.
        Do("Play 0", "wait 0.1", "swipe right", "wait 0.1", "swipe left", "wait 1");
        Assert.Equal(-7.5f, Player.xPos, 3);
    }

    [Fact]
    public void AJumpVaultsOrClimbsFromTheCoursesLedgeThatTheSensorHolds()
    {
        Run("FreeRun");
        Do("Play 0");
        // The game runs until the hand sensor holds a low ledge; a jump key then has to vault, and
        // later, at a high ledge, climb.
        RunUntil(() => Player.handMatchLow != null, 500);
        Do("key P");
        Assert.True(Player.animator.GetBool("Vault"));
        RunUntil(() => Player.handMatchHigh != null, 1000);
        Do("key P");
        Assert.True(Player.animator.GetBool("JumpUp"));
    }

    [Fact]
    public void ACoursesBonusGivesAContinueOutsideARaceAndABoostInARace()
    {
        Run("FreeRun");
        Do("Play 0", "swipe left");
        int continues = Player.continues;
        // Outside a race, running along the left lanes must pick up a bonus that adds a continue.
        RunUntil(() => Player.continues > continues, 2000);

        Race();
        Do("swipe left");
        // In a race the same kind of bonus must start a boost, with the animation playing at the
        // player's high speed.
        RunUntil(() => Player.speedUpTimer > 0, 200);
        Assert.Equal(Player.highSpeed, Player.animator.speed);
    }

    [Fact]
    public void BotsAreBoostedMoreThan15MetresBehind()
    {
        Race();
        Do("run 5");
        Assert.All(Bots, b => Assert.Equal(0, b.speedUpTimer));
        // Moving the player 20 m ahead puts every bot more than 15 m behind, which must give each
        // a boost longer than 15 with a high speed of 1.4.
        Player.transform.position = Player.transform.position + Vector3.forward * 20;
        Do("run 1");
        Assert.All(Bots, b => Assert.True(b.speedUpTimer > 15));
        Assert.All(Bots, b => Assert.Equal(1.4f, b.highSpeed));
    }

    [Fact]
    public void BotsVaultClimbAndSlideOnTheCoursesTriggers()
    {
        Race();
        RunUntil(() => Bots.Any(b => b.animator.GetBool("Vault")) && Bots.Any(b => b.animator.GetBool("JumpUp")) && Bots.Any(b => b.animator.GetBool("Slide")), 300);
    }

    [Fact]
    public void BotsDodgeTheCoursesObstaclesAndSteerToItsBonuses()
    {
        Race();
        var bot = Bots[1];
        float x = bot.xPos;
        var bonuses = UnityEngine.Object.FindObjectsOfType<Bonus>();
        // All bonuses are hidden so that the obstacle alone steers the bot.
        foreach (var placed in bonuses)
        {
            placed.gameObject.SetActive(false);
        }
        var obstacle = Find<ObstacleTrigger>();
        Ahead(obstacle, bot);
        Do("run 8");
        // Dodging the obstacle moves the bot exactly one lane, 2 m, from where it started.
        Assert.Equal(2, Mathf.Abs(bot.xPos - x), 3);
        obstacle.gameObject.SetActive(false);
        bonuses[0].gameObject.SetActive(true);
        // A single bonus 6 m ahead in the bot's starting lane must draw it back to that lane.
        bonuses[0].transform.position = new Vector3(x, 0, bot.transform.position.z + 6);
        Do("run 12");
        Assert.Equal(x, bot.xPos, 3);
    }

    [Fact]
    public void ALevelFinishPaysAndUnlocksTheNext()
    {
        Run("SinglePlayer");
        // A 110 m run finishes level 1: the passed label shows, Next is enabled and "Level1" is
        // saved.
        Do("Play 0", "run 110");
        Assert.True(Game.lblPassed.gameObject.activeSelf);
        Assert.True(Game.btnNext.interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1"));
        Assert.Equal("Earn 10 coins", Game.lblEarn.text);
        // The finish pays 10 coins, plus 5 for each continue left.
        Assert.Equal(10 + 5 * Player.continues, PlayerPrefs.GetInt("Balance"));
    }

    [Fact]
    public void NextCannotBePressedAfterAFailedLevelAndLoadsTheOneAfterAPassedLevel()
    {
        Run("SinglePlayer");
        // After a failed level, Next must do nothing and the game stays over.
        Do("Play 0", "run 20", "fall", "NextLevel", "wait 0.1");
        Assert.True(Game.gameOver);
        // After a restart and a pass, Next loads the following level, which asks for 200 m.
        Do("Restart", "wait 0.1", "run 110", "NextLevel", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal("Run 200 m", Game.lblBest.text);
    }

    [Fact]
    public void PauseStopsTimeAndEscapeRestartsFromIt()
    {
        Run("FreeRun");
        Do("Play 0", "Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.pausePanel.gameObject.activeSelf);
        // Escape on the pause panel resumes play without going back to the start panel; a second
        // Escape while running pauses again.
        Do("key Escape", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Game.gamePanel.gameObject.activeSelf);
        Assert.False(Game.startPanel.gameObject.activeSelf);
        Do("key Escape");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void EscapeBeforeTheStartQuits()
    {
        Run("FreeRun");
        Do("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ARaceShowsTheExitPanelInsteadOfPausingAndCannotRestart()
    {
        Race();
        // In a race Pause keeps time running and opens the exit panel instead.
        Do("Pause");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Game.pnlExit.gameObject.activeSelf);
        Do("No");
        Assert.False(Game.pnlExit.gameObject.activeSelf);
        Do("key Escape");
        Assert.True(Game.pnlExit.gameObject.activeSelf);
        var game = Game;
        Do("Restart", "wait 0.1");
        // Restart in a race must keep the same Game object, so no reload takes place.
        Assert.Same(game, Game);
        Do("ShowBests");
        Assert.True(Game.pnlBests.gameObject.activeSelf);
        Do("Yes", "wait 0.1");
        // Yes on the exit panel loads scene 0.
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void SpeedUpSpendsASavedSpeedUpOnASevenSecondBoostThatOutrunsTheBots()
    {
        PlayerPrefs.SetInt("SpeedUps", 1);
        Race();
        Do("SpeedUp");
        // The one saved speed-up starts a 7 s boost and leaves "x0".
        Assert.Equal(7, Player.speedUpTimer);
        Assert.Equal(0, PlayerPrefs.GetInt("SpeedUps"));
        Assert.Equal("x0", Game.lblSpeedUps.text);
        // A second SpeedUp with none saved must not refill the timer, which has run below 6 after
        // 20 m. By then every bot trails the player by more than 2 m.
        Do("run 20", "SpeedUp");
        Assert.True(Player.speedUpTimer < 6);
        Assert.All(Bots, b => Assert.True(b.transform.position.z < Player.transform.position.z - 2));
    }

    [Fact]
    public void TheTutorialStopsAtEachPointUntilTheAskedSwipeWhichAloneEndsItAndSaysGoodJob()
    {
        Menu();
        Do("Tutorial", "wait 0.1", "Play 0", "run 10");
        // The tutorial freezes time at its first point and shows the up hint. The wrong swipe,
        // down, leaves it frozen.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.tutorial.imgUp.gameObject.activeSelf);
        Do("swipe down");
        Assert.Equal(0, Time.timeScale);
        // Each asked swipe lets the run go on until the next point, where time stops again.
        foreach (var swipe in new[] { "up", "down", "left", "left", "up" })
        {
            Do("swipe " + swipe, "run 10");
            Assert.Equal(0, Time.timeScale);
        }
        // The last up swipe still leaves the tutorial panel open; only the final right swipe
        // closes it and shows the game panel.
        Do("swipe up");
        Assert.True(Game.tutorialPanel.gameObject.activeSelf);
        Do("swipe right");
        Assert.True(Game.gamePanel.gameObject.activeSelf);
        Assert.False(Game.tutorialPanel.gameObject.activeSelf);
        Do("run 20");
        Assert.Equal("Good job!", Game.lblPlace.text);
    }

    [Fact]
    public void InTheTutorialContinueRespawnsAtItsSpawnPointAndTheHintTakesTheSwipe()
    {
        Menu();
        // A swipe before Play is answered with a "No swipe area" message.
        Do("Tutorial", "wait 0.1", "swipe up");
        Assert.Contains("No swipe area", screen.ToString());
        Do("Play 0", "run 2", "fall", "Continue", "wait 0.5");
        // A fall at 2 m followed by Continue respawns the player at z 2, the tutorial's own spawn
        // point.
        Assert.Equal(2, Player.transform.position.z);
        Do("run 10", "swipe up");
        // After the respawn the up swipe at the next point is taken, and time keeps running.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LabelsShowDistanceAndFramesPerSecond()
    {
        Run("FreeRun");
        Do("Play 0", "run 30");
        Assert.Equal("Distance 30 m", Game.lblDist.text);
        // The frames-per-second label must parse as an integer between 29 and 30.
        Assert.InRange(int.Parse(Game.lblFPS.text), 29, 30);
    }
}

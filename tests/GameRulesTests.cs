/*
 * Drives whole rounds through the scene-test command runner and checks their checkpoint rules.
 * Race rounds (mode 0) light one path at a time, count each entry on it and then draw a new path.
 * Knockout rounds (mode 1) walk a plan of five gates, let cars through in order and kill the ones
 * left behind. Other tests cover how a round ends and pays out, button and tilt driving, the
 * health and ammo readouts and the guide arrow. Most tests call Resume first, because a new round
 * waits frozen for a tap.
 */
using System.Linq;
using cyrivan.AVK;
using UnityEngine;
using Xunit;

public class RaceTests : RoundTest
{
    private static GameManager Race()
    {
        // Seeding Unity's random generator with 7 makes the drawn paths the same on every run.
        UnityEngine.Random.InitState(7);
        GameManager game = OpenRound(("Mode", 0));
        Run("GameManager.Resume");
        return game;
    }

    private static void AssertLitAndSet(GameManager game)
    {
        // After each counted checkpoint, the one lit marker in wpParticles must be the current
        // path's, and every AI car tagged Cars must follow that path.
        Assert.Equal(game.currentPath, Active(game.wpParticles));
        Assert.All(GameObject.FindGameObjectsWithTag("Cars"), car => Assert.Same(game.paths[game.currentPath], car.GetComponent<AggressivePathFollowerAI>().path));
    }

    [Fact]
    public void EachCheckpointCountsPaysThePlayerAndDrawsANewPath()
    {
        GameManager game = Race();
        AssertLitAndSet(game);
        int first = game.currentPath;
        // An AI car reaching the lit checkpoint counts it (1/5) but pays nothing: checkPointsWon
        // stays 0 and the score text stays empty, while a fresh path is lit and handed to the
        // cars.
        Run("enter " + first + " 0");
        Assert.Equal(("1/5", 0, ""), (game.checkPointsReachedText.text, game.checkPointsWon, game.scoreText.text));
        AssertLitAndSet(game);
        // The player now enters the old path, which is no longer current, so the entry must not
        // count and checkPointsReached stays 1.
        Run("enter " + first + " player");
        Assert.Equal(1, game.checkPointsReached);
        // Entering the current path counts and wins the second checkpoint, so the score shows 500,
        // the pay for one won checkpoint.
        Run("enter " + game.currentPath + " player");
        Assert.Equal(("2/5", 1, "500"), (game.checkPointsReachedText.text, game.checkPointsWon, game.scoreText.text));
    }

    [Theory]
    [InlineData("player", true, "3/5", "60%")]
    [InlineData("2", false, "2/5", "40%")]
    public void TheFifthCheckpointDecidesTheRace(string last, bool won, string wonText, string percentage)
    {
        GameManager game = Race();
        // Five entries on whatever path is current: the player takes the first and third, AI cars
        // the second and fourth, and last takes the fifth. With the player last that is 3 of 5
        // (60%) and the round is won; with car 2 last it is 2 of 5 (40%) and alive turns false.
        foreach (string car in new[] { "player", "1", "player", "3", last })
            Run("enter " + game.currentPath + " " + car);
        Assert.Equal(won, game.alive);
        Run("frames 70");
        Assert.True(game.roundOverPanel.activeSelf && !game.winPanel.activeSelf && !game.losePanel.activeSelf);
        Assert.Equal((wonText, percentage), (game.checkpointsWonOverText.text, game.winPercentage.text));
        // Pay is 500 per won checkpoint into both Coin and XP, so 3 wins give 1500 of each and 2
        // wins give 1000.
        int paid = int.Parse(wonText.Substring(0, 1)) * 500;
        Assert.Equal((paid, paid), (Pref("Coin"), Pref("XP")));
    }
}

public class KnockoutTests : RoundTest
{
    private static GameManager Knockout()
    {
        // No seed is set here, so the plan is drawn freely and the test reads gates through
        // game.plan instead of fixed indices.
        GameManager game = OpenRound(("Mode", 1));
        Run("GameManager.Resume");
        return game;
    }

    [Fact]
    public void AGateLetsTheCarsOnItsCountThroughInOrderAndTheSlowOnesDie()
    {
        GameManager game = Knockout();
        Assert.Equal(5, game.plan.Distinct().Count());
        Assert.Equal(game.currentPath, game.plan[0]);
        int gate = game.plan[0];
        // The player enters the first gate twice, then all four AI cars enter in order.
        foreach (string car in new[] { "player", "player", "0", "1", "2", "3" })
            Run($"enter {gate} {car}");
        MyOptions player = Car("player").GetComponent<MyOptions>();
        // The player's duplicate entry counts once: its gate count becomes 1, its check flag for
        // this gate is cleared and 500 is paid.
        Assert.Equal((1, false, "500"), (player.ID, player.check[gate], game.scoreText.text));
        // A passed gate switches its marker from green to red and lights the next planned gate.
        Assert.True(game.wpParticlesRed[gate].activeSelf && !game.wpParticles[gate].activeSelf && game.wpParticles[game.plan[1]].activeSelf);
        Assert.Equal(1, game.paths[game.plan[1]].GetComponent<MyWayPointScript>().ID);
        // Cars 0 to 2, which came after the player, reach a count of 1 and are sent on. Car 3, the
        // last to arrive, keeps 0 and its old path.
        Assert.Equal(new[] { 1, 1, 1, 0 }, Enumerable.Range(0, 4).Select(i => Car("" + i).GetComponent<MyOptions>().ID));
        Assert.Same(game.paths[game.plan[1]], Car("2").GetComponent<AggressivePathFollowerAI>().path);
        Assert.NotSame(game.paths[game.plan[1]], Car("3").GetComponent<AggressivePathFollowerAI>().path);
        // Car 3 still has full health (1000) after 20 frames and none after 40, while every car
        // that got through keeps 1000.
        Run("frames 20");
        Assert.Equal(1000f, Car("3").GetComponent<Entity>().mHealth);
        Run("frames 20");
        Assert.Equal(new[] { 1000f, 1000f, 1000f, 1000f, 0f }, new[] { "player", "0", "1", "2", "3" }.Select(c => Car(c).GetComponent<Entity>().mHealth));
    }

    [Theory]
    [InlineData("player", true)]
    [InlineData("1", false)]
    public void TheCarThroughGateThreeDecides(string car, bool won)
    {
        GameManager game = Knockout();
        // Setting both the car's count and the fourth planned gate's count to 3 lets one entry
        // reach the deciding gate. When the player passes, the win panel shows 70 frames later;
        // when an AI car passes, the lose panel shows instead.
        Car(car).GetComponent<MyOptions>().ID = 3;
        game.paths[game.plan[3]].GetComponent<MyWayPointScript>().ID = 3;
        Run($"enter {game.plan[3]} {car}", "frames 70");
        Assert.Equal((won, !won), (game.winPanel.activeSelf, game.losePanel.activeSelf));
    }
}

public class RoundEndTests : RoundTest
{
    [Fact]
    public void AWinPaysTheScoreAfterItsDelayButNotWhileFrozen()
    {
        GameManager game = OpenRound(("Mode", 1), ("Coin", 100), ("XP", 10));
        // Starting from 100 coins and 10 XP, Win is called twice and 60 frames pass without
        // Resume. Time scale is still 0, so nothing is paid yet.
        Run("GameManager.GetScore 700", "GameManager.Win", "GameManager.Win", "frames 60");
        Assert.Equal((100, 10), (Pref("Coin"), Pref("XP")));
        Run("GameManager.Resume", "frames 25");
        Assert.False(game.winPanel.activeSelf);
        // After Resume the win panel is still hidden at 25 frames and shows by 35. The 700 score
        // is paid once despite the double Win (100 + 700 = 800 coins, 10 + 700 = 710 XP), and time
        // stops again.
        Run("frames 10");
        Assert.Equal((800, 710, 0f), (Pref("Coin"), Pref("XP"), Time.timeScale));
        Assert.True(game.winPanel.activeSelf && game.backGroundPanel.activeSelf && !game.controlPanel.activeSelf);
    }

    [Fact]
    public void ZeroHealthLosesTheRoundAndPaysTheScoreOnce()
    {
        GameManager game = OpenRound(("Mode", 1));
        // Player health at 0 ends the round within one frame. The lose panel is still hidden after
        // 56 frames and shows by 66, paying the 300 score into Coin and XP and stopping time.
        Run("GameManager.Resume", "GameManager.GetScore 300", "set PlayerEntity.mHealth 0", "frames 1");
        Assert.False(game.alive);
        Run("frames 55");
        Assert.False(game.losePanel.activeSelf);
        Run("frames 10");
        Assert.Equal((300, 300, 0f), (Pref("Coin"), Pref("XP"), Time.timeScale));
        Assert.True(game.losePanel.activeSelf);
        // A further DelayedLose call must not pay the 300 a second time.
        Run("GameManager.DelayedLose");
        Assert.Equal((300, 300), (Pref("Coin"), Pref("XP")));
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void NoCarsLeftWinsButNotInModeTwo(int mode, bool wins)
    {
        GameManager game = OpenRound(("Mode", mode));
        Run("GameManager.Resume");
        // With every AI car removed, the count check plus 40 frames shows the win panel in mode 1
        // but not in mode 2.
        foreach (GameObject car in GameObject.FindGameObjectsWithTag("Cars"))
            Object.Destroy(car);
        Run("GameManager.ChechCarsNumber", "frames 40");
        Assert.Equal(wins, game.winPanel.activeSelf);
    }

    [Fact]
    public void DeleteCheckPointTurnsAPlannedMarkerOff()
    {
        GameManager game = OpenRound(("Mode", 1));
        // Deleting checkpoint 0 while the round is still frozen leaves no marker in wpParticles
        // lit.
        Run("GameManager.DeleteCheckPoint 0");
        Assert.DoesNotContain(game.wpParticles, g => g.activeSelf);
    }
}

public class DrivingTests : RoundTest
{
    private static float Horizontal(int frames)
    {
        Run("frames " + frames);
        // Rounding the steering to three decimals lets stepped float values compare exactly.
        return (float)System.Math.Round(PlayerInput.vehicleHorizontal, 3);
    }

    [Fact]
    public void ButtonsDriveSteerAndBoost()
    {
        // Control 1 with AutoGas 0 holds no throttle, so vertical input comes only from the
        // forward and back buttons.
        OpenRound(("Control", 1), ("AutoGas", 0));
        Run("GameManager.Resume", "CanvasController.MoveForwardOn", "frames 1");
        Assert.Equal(1f, PlayerInput.vehicleVertical);
        Run("CanvasController.MoveForwardOff", "CanvasController.MoveBackOn", "frames 1");
        Assert.Equal(-1f, PlayerInput.vehicleVertical);
        Run("CanvasController.MoveBackOff", "CanvasController.MoveLeftOn");
        // Holding left moves the steering gradually: -0.3 after 3 frames and -0.7 after 10 more.
        // Throttle is back at 0 once the back button is released.
        Assert.Equal((0f, -0.3f, -0.7f), (PlayerInput.vehicleVertical, Horizontal(3), Horizontal(10)));
        Run("CanvasController.MoveLeftOff");
        // On release, steering returns to 0 faster than it left: -0.5 one frame later and 0 three
        // frames after that.
        Assert.Equal((-0.5f, 0f), (Horizontal(1), Horizontal(3)));
        Run("CanvasController.MoveRightOn");
        Assert.Equal(0.7f, Horizontal(10));
        Run("CanvasController.NitroOn", "frames 1");
        Assert.True(PlayerInput.speedBoost);
        Run("CanvasController.NitroOff", "frames 1");
        Assert.False(PlayerInput.speedBoost);
    }

    [Fact]
    public void AutoGasHoldsThrottleAndTiltSteers()
    {
        // Tilt control with AutoGas holds throttle at 1 with no button pressed, and the back
        // button still overrides it to -1.
        OpenRound(("Control", 2), ("AutoGas", 1));
        Run("GameManager.Resume", "frames 1");
        Assert.Equal(1f, PlayerInput.vehicleVertical);
        Run("CanvasController.MoveBackOn", "frames 1");
        Assert.Equal(-1f, PlayerInput.vehicleVertical);
        // Steering follows tilt but not one to one: a tilt of 0.5 settles at 0.447 and a tilt of
        // -1 at -0.707. A tilt of 0.02 brings steering to 0 within three frames.
        Run("tilt 0.5");
        Assert.Equal(0.447f, Horizontal(10));
        Run("tilt 0.02");
        Assert.Equal((0.247f, 0f), (Horizontal(1), Horizontal(2)));
        Run("tilt -1");
        Assert.Equal(-0.707f, Horizontal(10));
    }

    [Fact]
    public void HealthAndAmmoAreShownAndFireNeedsAmmo()
    {
        GameManager game = OpenRound(("Ammo", 0));
        // With no ammo, pressing fire leaves shotPrimary false while the readouts show 640 health
        // and 0 ammo. With 5 ammo the same press sets it.
        Run("set PlayerEntity.mHealth 640", "frames 1", "CanvasController.ShotPrimaryOn");
        Assert.Equal(("640", "0", false), (Get("CanvasController.healthSlider.value"), Get("CanvasController.ammoText.text"), Find<CanvasController>().shotPrimary));
        Run("set GameManager.ammo 5", "frames 1", "CanvasController.ShotPrimaryOn");
        Assert.Equal(("5", true), (Get("CanvasController.ammoText.text"), Find<CanvasController>().shotPrimary));
        Run("CanvasController.ShotPrimaryOff");
        Assert.Equal(0f, Find<EntityRegen>().regenPerTick);
    }
}

public class ArrowHelperTests : RoundTest
{
    [Theory]
    [InlineData(0, 0, -1)]
    [InlineData(1, 2, 2)]
    [InlineData(1, 6, 3)]
    public void TheArrowTurnsTowardTheCurrentOrTheNextPlannedPath(int mode, int playerGates, int planned)
    {
        // Mode 0 aims the arrow at the current path. In mode 1 the player's gate count picks the
        // planned gate: a count of 2 gives plan[2] and 6 gives plan[3].
        GameManager game = OpenRound(("Mode", mode));
        Car("player").GetComponent<MyOptions>().ID = playerGates;
        Run("GameManager.Resume", "frames 120");
        Transform arrow = Camera.main.transform.FindChild("Arrow");
        Vector3 toward = game.paths[planned < 0 ? game.currentPath : game.plan[planned]].transform.position - arrow.position;
        // Height is dropped so only the horizontal heading is compared. A dot product above 0.999
        // puts the arrow within about 2.6 degrees of that heading.
        toward.y = 0;
        Assert.True(Vector3.Dot((arrow.rotation * Vector3.forward).normalized, toward.normalized) > 0.999f);
    }
}

/*
 * Gives the round tests a shared way to open a playable round, and checks how the round scene
 * takes its setup from saved prefs and how its buttons behave. OpenRound goes through the menu,
 * writes the prefs, loads the Game scene and returns the round's GameManager. The set-up tests
 * read the world, weapons, control panel, turret limit and ammo back from those prefs. The button
 * tests press round buttons and then check time scale, sound, panels, saved values, loaded scenes
 * and logged ads.
 */
using System.Linq;
using cyrivan.AVK;
using UnityEngine;
using Xunit;

public abstract class RoundTest : SceneTest
{
    // The menu first, as the game starts there (it brings Ads), then the round with the given prefs.
    protected static GameManager OpenRound(params (string key, int value)[] prefs)
    {
        OpenMenu();
        Prefs(prefs);
        Host.Load("Game");
        return Find<GameManager>();
    }

    /// <summary>
    /// Looks up a car by the name the test commands use, such as player or an AI car's number.
    /// </summary>
    protected static GameObject Car(string name) => Commands.Car(name);
}

public class RoundSetUpTests : RoundTest
{
    [Fact]
    public void TheRoundFollowsTheSavedChoicesAndWaitsForATap()
    {
        // Attack-speed levels are saved as floats, so they are written directly rather than
        // through the int-valued Prefs.
        PlayerPrefs.SetFloat("laserBeamAS", 3);
        PlayerPrefs.SetFloat("rocketFollowAS", 2);
        GameManager game = OpenRound(("Levels", 2), ("Music", 0), ("Control", 2), ("AutoGas", 1), ("Wep1", 0), ("Wep2", 3),
            ("laserBeamD", 4), ("Diff", 2), ("Ammo", 321), ("Mode", 0));
        // Levels 2 activates world 2 with skybox 2, and Music 0 mutes the camera's music source.
        // The round then waits with time frozen behind the tap-to-start panel.
        Assert.Equal((2, game.skyboxes[2]), (Active(game.worldsPrefabs), RenderSettings.skybox));
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Assert.Equal(0, Time.timeScale);
        Assert.True(game.tapToStartPanel.activeSelf && !game.controlPanel.activeSelf && !game.topPanel.activeSelf);
        // Control 2 with AutoGas 1 selects the fourth control panel (tilt with auto gas). Wep1 0
        // and Wep2 3 pick those indices in the weapon lists.
        Assert.Equal(3, Active(new[] { game.arrowControlPanel, game.arrowControlAGPanel, game.tiltControlPanel, game.tiltControlAGPanel }));
        Assert.Equal(0, Active(game.primaryWeapons));
        Assert.Equal(3, Active(game.secondaryWeapons));
        // Saved upgrade levels reach the weapons: laser attack speed level 3 gives 15 shots a
        // second, damage level 4 gives the listed damage ranges, and rocketFollowAS 2 leaves
        // secondary 3 at 0.5 shots a second.
        Assert.Equal(15f, game.primaryWeapons[0].GetComponent<Weapon>().shotsPerSec);
        Projectile laser = game.priProjectilePrefab[0].GetComponent<Projectile>();
        Assert.Equal((120, 170, 180, 255), (laser.damageMin, laser.damageMax, laser.criticalDamageMin, laser.criticalDamageMax));
        Assert.Equal(0.5f, game.secondaryWeapons[3].GetComponent<Weapon>().shotsPerSec);
        Assert.True(game.secondaryWeaponGUI.All(g => g.activeSelf));
        // Diff 2 limits the turret to 120 degrees; in the theory below, Diff 1 gives 180 and Diff
        // 3 gives 90.
        Assert.Equal(120f, Car("player").GetComponentInChildren<GunRocketTurretController>().turretTurnAngleMax);
        Assert.True(game.checkPointsReachedText.gameObject.activeSelf);
        Assert.Equal("321", Get("CanvasController.ammoText.text"));
    }

    [Theory]
    [InlineData(1, 180f)]
    [InlineData(3, 90f)]
    public void WithoutASecondaryNoneShowsAndInfinityAmmoIsEndless(int diff, float turretAngle)
    {
        GameManager game = OpenRound(("Wep1", 2), ("Wep2", 0), ("Diff", diff), ("InfinityAmmo", 1), ("Control", 1), ("AutoGas", 0));
        Assert.Equal(2, Active(game.primaryWeapons));
        Assert.DoesNotContain(game.secondaryWeapons.Concat(game.secondaryWeaponGUI), g => g.activeSelf);
        Assert.Equal(0, Active(new[] { game.arrowControlPanel, game.arrowControlAGPanel, game.tiltControlPanel, game.tiltControlAGPanel }));
        Assert.Equal(turretAngle, Car("player").GetComponentInChildren<GunRocketTurretController>().turretTurnAngleMax);
        // InfinityAmmo replaces the count with 999999 and the text with Infinity. With no Music
        // pref set, the music is not muted.
        Assert.Equal((999999, "Infinity"), (game.ammo, Get("CanvasController.ammoText.text")));
        Assert.False(Camera.main.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void TheMenusControlChoiceReachesTheRound()
    {
        OpenMenu();
        // ChangePanel 2 leaves the menu for the round and carries the tilt choice into
        // CanvasController and the tilt panel.
        Run("MenuController.SetTiltControl", "MenuManager.ChangePanel 2");
        Assert.True(Find<CanvasController>().tiltControl);
        Assert.True(Find<GameManager>().tiltControlPanel.activeSelf);
    }

    [Fact]
    public void ModeTwoSendsEveryAiCarOnTheLongPathWithoutMarkersOrArrow()
    {
        GameManager game = OpenRound(("Mode", 2));
        Assert.All(GameObject.FindGameObjectsWithTag("Cars"), car => Assert.Same(game.pathLong, car.GetComponent<AggressivePathFollowerAI>().path));
        Assert.DoesNotContain(game.wpParticles, g => g.activeSelf);
        Assert.False(Camera.main.transform.FindChild("Arrow").gameObject.activeSelf || game.checkPointsReachedText.gameObject.activeSelf);
    }
}

public class RoundButtonTests : RoundTest
{
    [Fact]
    public void ResumeAndPauseSetTimeSoundAndPanels()
    {
        GameManager game = OpenRound(("Sound", 0));
        // With Sound 0, Resume silences the listener. Pause saves the live ammo count to prefs,
        // and the next Resume reads Sound again, restoring full volume.
        Run("GameManager.Resume");
        Assert.Equal((1f, 0f), (Time.timeScale, AudioListener.volume));
        Assert.True(game.controlPanel.activeSelf && game.topPanel.activeSelf && !game.tapToStartPanel.activeSelf);
        game.ammo = 77;
        Run("GameManager.Pause");
        Assert.Equal((0f, 77), (Time.timeScale, Pref("Ammo")));
        Assert.True(game.pausePanel.activeSelf && game.backGroundPanel.activeSelf && !game.controlPanel.activeSelf);
        Prefs(("Sound", 1));
        Run("GameManager.Resume");
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(game.pausePanel.activeSelf);
    }

    [Fact]
    public void RestartReloadsTheSameSceneAndCancelsAPendingLoss()
    {
        OpenMenu();
        Host.Load("PlayScene");
        // Restart runs while a loss scored at 500 is pending; it reloads the same scene and shows
        // an interstitial. Ninety frames into the reloaded round, no Coin or XP has been saved and
        // the player is alive.
        Run("GameManager.Resume", "GameManager.GetScore 500", "GameManager.Lose", "GameManager.Restart");
        Assert.Equal("PlayScene", Host.scene);
        Assert.Contains("interstitial shown", Host.log);
        Run("GameManager.Resume", "frames 90");
        Assert.False(PlayerPrefs.HasKey("Coin") || PlayerPrefs.HasKey("XP"));
        Assert.True(Find<GameManager>().alive);
    }

    [Fact]
    public void BackToMainLoadsTheMenuWithNoAdsUnderNoAd()
    {
        OpenRound(("NoAd", 1));
        Run("GameManager.BackToMain");
        // Leaving for the menu restores time scale 1, and NoAd 1 keeps the interstitial from
        // showing.
        Assert.Equal(("Menu", 1f), (Host.scene, Time.timeScale));
        Assert.DoesNotContain("interstitial shown", Host.log);
    }

    [Fact]
    public void ChangeCameraCyclesTheThreePoints()
    {
        GameManager game = OpenRound();
        // Each call moves to the next of three camera points, wrapping from 2 back to 0.
        foreach (int point in new[] { 1, 2, 0 })
        {
            Run("GameManager.ChangeCamera");
            Assert.Equal(game.cameras[point].position, Camera.main.transform.position);
        }
    }
}

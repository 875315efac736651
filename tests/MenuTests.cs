/*
 * Drives the menu scene through SceneTest's helpers. Each test seeds PlayerPrefs, loads the menu
 * with OpenMenu and runs named commands with Run. It then checks UI text, toggle states, saved
 * prefs, the current scene and the lines written to Host.log. MenuOpeningTests cover what the menu
 * shows and reports as it opens, MenuPanelTests cover panel switching, ads and starting a round,
 * and MenuSettingsTests cover the settings of both MenuManager and MenuController, including after
 * a round in the game scene. Host.log keeps growing across commands, so several assertions clear
 * it first or skip earlier entries.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuOpeningTests : SceneTest
{
    [Fact]
    public void FirstOpeningSavesDefaultsShowsTheBannerAtTheTopAndSignsIn()
    {
        MenuManager menu = OpenMenu();
        // Pref returns -1 for a missing key, so reading 1 proves the menu wrote each default on
        // first opening.
        Assert.Equal((1, 1, 1), (Pref("Music"), Pref("Sound"), Pref("Quality")));
        // A fresh player with no XP is at level 1 and starts with 1000 ammo; quality 1 is shown as
        // Low.
        Assert.Equal(new[] { "Low", "Easy", "XP : Lvl.1", "Coins : 0", "Ammo : 1000" },
            new[] { menu.qualityText, menu.difficultyText, menu.xpText, menu.coinText, menu.ammotext }.Select(t => t.text));
        Assert.True(menu.music.isOn && menu.sound.isOn && menu.control1.isOn && !menu.autoGas.isOn);
        // The order is asserted exactly. Compare the next test, where an authenticated user gets
        // progress reports instead of the sign-in line.
        Assert.Equal(new[] { "banner shown at Top", "Play Games activated", "signed in" }, Host.log);
    }

    [Fact]
    public void SavedSettingsAreRestoredAndASignedInPlayerIsReported()
    {
        // 20000 XP falls inside level 3, whose bounds 15000 and 50000 are checked on the slider
        // below; Quality 4 shows Fantastic and Diff 3 shows Hard.
        Prefs(("XP", 20000), ("Music", 0), ("Sound", 0), ("AutoGas", 1), ("Quality", 4), ("Diff", 3), ("Control", 2),
            ("Coin", 700), ("InfinityAmmo", 1), ("NoAd", 1));
        // An authenticated local user makes the menu report achievements and the score rather than
        // signing in.
        Social.localUser.authenticated = true;
        MenuManager menu = OpenMenu();
        Assert.Equal(new[] { "Fantastic", "Hard", "XP : Lvl.3", "Coins : 700", "Infinity" },
            new[] { menu.qualityText, menu.difficultyText, menu.xpText, menu.coinText, menu.ammotext }.Select(t => t.text));
        Assert.Equal((15000f, 50000f, 20000f), (menu.xpSlider.minValue, menu.xpSlider.maxValue, menu.xpSlider.value));
        Assert.True(!menu.music.isOn && !menu.sound.isOn && menu.autoGas.isOn && menu.control2.isOn && !menu.control1.isOn);
        // InfinityAmmo 1 makes the ammo text read Infinity and disables the buy button.
        Assert.False(menu.infinityAmmoButton.interactable);
        // With NoAd set, the NoAd animation takes the banner's place. 20000 XP reports
        // achievements 3, 2 and 1, highest first, and then the raw XP goes to the leaderboard.
        Assert.Equal(new[] { "animation on dinamicPanel: NoAdAnim", "Play Games activated",
            "progress 100 reported to YOUR_ACHIEVEMENT_ID_3", "progress 100 reported to YOUR_ACHIEVEMENT_ID_2",
            "progress 100 reported to YOUR_ACHIEVEMENT_ID_1", "score 20000 reported to YOUR_LEADERBOARD_ID" }, Host.log);
    }

    /// <summary>
    /// Each pair straddles a bound. 5000 is still level 1 and 5001 is level 2, so the bound belongs
    /// to the lower level, and the same holds at 250000 and 250001.
    /// </summary>
    [Theory]
    [InlineData(5000, "XP : Lvl.1")]
    [InlineData(5001, "XP : Lvl.2")]
    [InlineData(100000, "XP : Lvl.4")]
    [InlineData(250000, "XP : Lvl.5")]
    [InlineData(250001, "XP : Lvl.6")]
    public void TheLevelStepsAtEachXpBound(int xp, string level)
    {
        Prefs(("XP", xp));
        Assert.Equal(level, OpenMenu().xpText.text);
    }

    [Fact]
    public void StatisticsShowLevelXpCoinsAndAmmo()
    {
        Prefs(("XP", 6000), ("Coin", 300), ("Ammo", 50));
        MenuManager menu = OpenMenu();
        // 6000 XP is past the 5000 bound, so level 2. The statistics texts use a lowercase "lvl."
        // unlike the header.
        Run("MenuManager.ChangePanel 8");
        Assert.True(menu.resultPanel.activeSelf);
        Assert.Equal(new[] { "Level : lvl.2", "Experience : 6000", "Coin : 300", "Ammo : 50" },
            new[] { menu.statisticText1, menu.statisticText2, menu.statisticText3, menu.statisticText4 }.Select(t => t.text));
        // Panel 8 is reopened after the purchase, and its ammo line then reads Infinity.
        Run("MenuManager.BuyInfinityAmmo", "MenuManager.ChangePanel 8");
        Assert.Equal("Ammo : Infinity", menu.statisticText4.text);
    }

    [Fact]
    public void PlayGamesButtonsShowAchievementsAndLeaderboard()
    {
        Prefs(("XP", 60000));
        OpenMenu();
        // Clearing drops the entries logged on opening, so the count below covers only these four
        // commands.
        Host.log.Clear();
        Run("MenuManager.CheckAchievement", "MenuManager.CheckLeaderBoard", "MenuManager.ClickAchievementButton", "MenuManager.ClickLeaderBoardButton");
        // Seven lines in all. The first is achievement 4's report, since 60000 XP is past the
        // level-3 top of 50000. The last three are the score report and the two show actions; the
        // three lines in between are not pinned down.
        Assert.Equal(7, Host.log.Count);
        Assert.Equal("progress 100 reported to YOUR_ACHIEVEMENT_ID_4", Host.log[0]);
        Assert.Equal(new[] { "score 60000 reported to YOUR_LEADERBOARD_ID", "achievements shown", "leaderboard shown" }, Host.log.Skip(4));
    }
}

public class MenuPanelTests : SceneTest
{
    /// <summary>
    /// Lists the names of the shown panels in field order, so one string captures the whole
    /// combination of visible panels.
    /// </summary>
    private static string Shown(MenuManager m) => string.Join(" ", new[] { m.mainPanel, m.upgradePanel, m.toGameMode, m.settingsPanel,
        m.gameModesPanel, m.loadingPanel, m.shopPanel, m.resultPanel }.Where(p => p.activeSelf).Select(p => p.name));

    [Fact]
    public void EachPanelNumberShowsItsPanelsAndFourGoesBack()
    {
        MenuManager menu = OpenMenu();
        Assert.Equal("mainPanel", Shown(menu));
        // Each step starts from the state the previous one left. Panel 0 shows upgrade with
        // toGameMode, 1 shows the modes, 7 shows settings and 3 the shop. Panel 4 after the shop
        // brings back settings, the panel shown before it; 6 repeats upgrade and 5 returns to
        // main.
        foreach (var (panel, shown) in new[] { (0, "upgradePanel toGameMode"), (1, "gameModesPanel"), (7, "settingsPanel"),
            (3, "shopPanel"), (4, "settingsPanel"), (6, "upgradePanel toGameMode"), (5, "mainPanel") })
        {
            Run("MenuManager.ChangePanel " + panel);
            Assert.Equal(shown, Shown(menu));
            // shopButtonOff is shown only while panel 3 is the one last chosen.
            Assert.Equal(panel == 3, menu.shopButtonOff.activeSelf);
        }
        Run("MenuManager.ToSettings");
        Assert.Equal("settingsPanel", Shown(menu));
        // BackButton after ToShop shows mainPanel again without hiding shopPanel, so both end up
        // shown.
        Run("MenuManager.ToShop", "MenuManager.BackButton");
        Assert.Equal("mainPanel shopPanel", Shown(menu));
        // This sequence ends with main and upgrade shown and the shop hidden.
        Run("MenuManager.ToShop", "MenuManager.ToShop", "MenuManager.BackFromShop", "MenuManager.BackToUpgradeButton");
        Assert.Equal("mainPanel upgradePanel", Shown(menu));
    }

    [Fact]
    public void NoAdTogglesItsPrefTheAnimationAndTheBanner()
    {
        MenuManager menu = OpenMenu();
        // Each NoAd call flips the pref, hides or shows bannerPanel and plays the matching
        // animation. Skip(3) passes over the three lines logged on opening.
        Run("MenuManager.NoAd");
        Assert.Equal((1, false), (Pref("NoAd"), menu.bannerPanel.activeSelf));
        Run("MenuManager.NoAd");
        Assert.Equal((0, true), (Pref("NoAd"), menu.bannerPanel.activeSelf));
        Assert.Equal(new[] { "animation on dinamicPanel: NoAdAnim", "animation on dinamicPanel: NoAdAnimBack" }, Host.log.Skip(3));
    }

    [Fact]
    public void PlaySavesTheChoicesAndLoadsTheRoundBehindAnInterstitial()
    {
        OpenMenu();
        // NextMap changes the chosen mode, so the saved Mode pref can be matched against
        // currentMode, read back through Get.
        Run("MenuManager.ChangePanel 0", "MenuManager.ChangePanel 1", "MenuManager.NextMap");
        string mode = Get("MenuManager.currentMode");
        Run("MenuManager.ChangePanel 2");
        Assert.Equal("Game", Host.scene);
        Assert.NotNull(Find<GameManager>());
        // Starting a round saves Levels 1, the chosen mode, the default 1000 ammo, Wep1 0 and
        // Enemy 6.
        Assert.Equal((1, int.Parse(mode), 1000, 0, 6), (Pref("Levels"), Pref("Mode"), Pref("Ammo"), Pref("Wep1"), Pref("Enemy")));
        Assert.Contains("interstitial shown", Host.log);

        Host.log.Clear();
        // With NoAd set, the same start loads the game scene without an interstitial.
        Prefs(("NoAd", 1));
        OpenMenu();
        Run("MenuManager.ChangePanel 2");
        Assert.Equal("Game", Host.scene);
        Assert.DoesNotContain("interstitial shown", Host.log);
    }

    [Fact]
    public void ModesAndWeatherWrapAroundBothWays()
    {
        MenuManager menu = OpenMenu();
        Run("MenuManager.ChangePanel 1");
        // Each list holds three objects with exactly one shown; Active fails the test if more or
        // fewer are shown.
        foreach (var (list, name) in new[] { (menu.modes, "Mode"), (menu.weather, "Weather") })
        {
            int start = Active(list);
            for (int step = 1; step <= 3; step++)
            {
                Run("MenuManager.Next" + name);
                // Three Next steps from start s reach s+1, s+2 and s modulo 3; for example 2 goes
                // to 0, 1 and back to 2.
                Assert.Equal((start + step) % 3, Active(list));
            }
            for (int step = 1; step <= 3; step++)
            {
                Run("MenuManager.Prev" + name);
                // Adding 3 keeps the left operand non-negative; from start 0 the Prev steps give
                // 2, 1, 0.
                Assert.Equal((start + 3 - step) % 3, Active(list));
            }
        }
    }
}

public class MenuSettingsTests : SceneTest
{
    [Fact]
    public void SettingsAreSavedAndApplied()
    {
        MenuManager menu = OpenMenu();
        // Each handler reads its toggle's state, so the toggle is set before the handler runs.
        Run("set MenuManager.music.isOn false", "MenuManager.MusicButton", "set MenuManager.sound.isOn false", "MenuManager.SoundButton",
            "MenuManager.AutoGas true", "MenuManager.ControlSettings 2");
        Assert.Equal((0, 0, 1, 2), (Pref("Music"), Pref("Sound"), Pref("AutoGas"), Pref("Control")));
        // Music off mutes the main camera's AudioSource, and sound off sets the global listener
        // volume to 0.
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(menu.control2.isOn && !menu.control1.isOn);

        // Four steps from the default 1 stop at 4, Fantastic, instead of going on to 5. The
        // engine's quality level is one lower than the pref, here 3.
        Run("MenuManager.NextGraph", "MenuManager.NextGraph", "MenuManager.NextGraph", "MenuManager.NextGraph");
        Assert.Equal(("Fantastic", 4, 3), (menu.qualityText.text, Pref("Quality"), QualitySettings.GetQualityLevel()));
        Run("MenuManager.PrevGraph");
        Assert.Equal(("High", 3, 2), (menu.qualityText.text, Pref("Quality"), QualitySettings.GetQualityLevel()));
        // Hard is stored as 3 and Medium as 2; PrevDiff steps back by one.
        Run("MenuManager.NextDiff", "MenuManager.NextDiff", "MenuManager.NextDiff");
        Assert.Equal(("Hard", 3), (menu.difficultyText.text, Pref("Diff")));
        Run("MenuManager.PrevDiff");
        Assert.Equal(("Medium", 2), (menu.difficultyText.text, Pref("Diff")));
    }

    [Fact]
    public void MenuControllerRestoresItsSavedSettingsOnOpening()
    {
        // MenuController reads the same prefs. Quality 3 puts its slider at 3 and the engine at
        // level 2, and Control 2 selects tilt.
        Prefs(("Quality", 3), ("Sound", 0), ("Music", 0), ("Control", 2));
        OpenMenu();
        MenuController.SettingsPanel settings = Find<MenuController>().settingsPanel;
        Assert.Equal((3f, 2), (settings.qualitySlider.value, QualitySettings.GetQualityLevel()));
        Assert.Equal((false, 0f, true), (settings.soundOn.isOn, AudioListener.volume, Camera.main.GetComponent<AudioSource>().mute));
        Assert.Equal((true, false), (settings.tiltControl.isOn, settings.simpleControl.isOn));
    }

    [Fact]
    public void MenuControllerSettingsButtonsSaveAndApply()
    {
        OpenMenu();
        MenuController.SettingsPanel settings = Find<MenuController>().settingsPanel;
        // A slider value of 0 is raised to 1 and saved as Quality 1, which is engine level 0, so
        // the pref range starts at 1.
        Run("set MenuController.settingsPanel.qualitySlider.value 0", "MenuController.SetQuality");
        Assert.Equal((1f, 1, 0), (settings.qualitySlider.value, Pref("Quality"), QualitySettings.GetQualityLevel()));
        Run("set MenuController.settingsPanel.soundOn.isOn false", "MenuController.EnableSoundButton",
            "set MenuController.settingsPanel.musicOn.isOn false", "MenuController.EnableMusicButton", "MenuController.SetTiltControl");
        Assert.Equal((0, 0, 2), (Pref("Sound"), Pref("Music"), Pref("Control")));
        Assert.Equal((0f, true, false), (AudioListener.volume, Camera.main.GetComponent<AudioSource>().mute, settings.simpleControl.isOn));
        // Control 1 is the simple-button scheme and 2 is tilt; choosing one turns the other toggle
        // off.
        Run("MenuController.SetSimpleButtonControl");
        Assert.Equal((1, false), (Pref("Control"), settings.tiltControl.isOn));
    }

    [Fact]
    public void BothMenusSettingsHoldThroughARound()
    {
        OpenMenu();
        // The settings must still apply after loading the game scene and leaving it. Two NextGraph
        // steps from 1 give quality pref 3, which is engine level 2.
        Run("set MenuManager.music.isOn false", "MenuManager.MusicButton", "set MenuManager.sound.isOn false", "MenuManager.SoundButton",
            "MenuManager.NextGraph", "MenuManager.NextGraph", "MenuManager.ChangePanel 2", "GameManager.BackToMain");
        Assert.Equal(("Menu", true, 0f, 2), (Host.scene, Camera.main.GetComponent<AudioSource>().mute, AudioListener.volume,
            QualitySettings.GetQualityLevel()));
        // Both menus write the same sound setting, and the handler that runs last decides. Here
        // MenuController's switches sound off, so the game keeps volume 0 after Resume.
        Run("set MenuManager.sound.isOn true", "MenuManager.SoundButton", "set MenuController.settingsPanel.soundOn.isOn false",
            "MenuController.EnableSoundButton", "MenuManager.ChangePanel 2", "GameManager.Resume");
        Assert.Equal(("Game", 0f), (Host.scene, AudioListener.volume));
    }

    [Fact]
    public void MenuControllerPanelsAndModesLoadTheirScenes()
    {
        OpenMenu();
        MenuController controller = Find<MenuController>();
        // Lists the shown MenuController panels, in the same way as Shown in MenuPanelTests.
        string Shown() => string.Join(" ", new[] { controller.mainPanel, controller.selectPanel, controller.rewardPanel, controller.resultsPanel,
            controller.challengeCarPanel, controller.settingsPanel.SettingPanelprefab }.Where(p => p.activeSelf).Select(p => p.name));
        // Each button runs from the state the one before left, and every back button returns to
        // mainPanel alone.
        foreach (var (button, shown) in new[] { ("StartButton", "selectPanel"), ("BackFromStartButton", "mainPanel"),
            ("SettingsPanelButton", "SettingPanelprefab"), ("BackButton", "mainPanel"), ("ResultsPanelButton", "resultsPanel"),
            ("BackButton", "mainPanel"), ("RewardButton", "rewardPanel"), ("BackButton", "mainPanel"),
            ("TimeMode", "challengeCarPanel"), ("BackFromCarSelectButton", "mainPanel") })
        {
            Run("MenuController." + button);
            Assert.Equal(shown, Shown());
        }
        // Time mode saves Mode 1 and ChoosedCar 0 and loads ChallengeScene. The menu is reopened
        // before ScoreModeMode, which saves Mode 0 and loads PlayScene.
        Run("MenuController.TimeMode", "MenuController.PlayTimeMode");
        Assert.Equal(("ChallengeScene", 1, 0), (Host.scene, Pref("Mode"), Pref("ChoosedCar")));
        OpenMenu();
        Run("MenuController.ScoreModeMode");
        Assert.Equal(("PlayScene", 0), (Host.scene, Pref("Mode")));
    }

    [Fact]
    public void ResetDataClearsTheCoinsAndMoreAndExitLeaveTheGame()
    {
        Prefs(("Coin", 500));
        OpenMenu();
        bool quit = false;
        // The flag is set from Application.quitting, which ExitButton is expected to raise.
        Application.quitting += () => quit = true;
        Run("MenuController.ResetData", "MenuController.ClickMoreButton", "MenuController.ExitButton");
        // ResetData empties every pref, including the Coin 500 seeded above, and the funds read
        // through SIS.DBManager drop to 0.
        Assert.Empty(Host.Prefs);
        Assert.Equal(0, SIS.DBManager.GetFunds("Coin"));
        Assert.Equal("open URL: market://search?q=pub:ExampleStudio", Host.log.Last());
        Assert.True(quit);
    }
}

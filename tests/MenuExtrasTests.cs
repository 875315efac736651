/*
 * Checks the menu's extras: reward buttons that pay coins for a follow or a watched video, the ads
 * manager's banner and its choice between interstitial and video, and the orbiting menu camera.
 * Outside effects such as opened pages and shown ads appear as entries in Host.log. The tests set
 * Advertisement.ready and Advertisement.result to choose how a video ends. Reopening the menu
 * checks that one ads manager survives scene loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RewardItemsTests : SceneTest
{
    [Fact]
    public void AFollowRewardPaysOnceAndItsButtonStaysOff()
    {
        MenuManager menu = OpenMenu();
        // A follow reward opens its page, records the facebook pref, adds 1000 coins and disables
        // its button. The button stays disabled after the menu reloads, while the other rewards
        // stay available.
        Run("RewardItems.Reward_Facebook");
        Assert.Equal("open URL: https://www.facebook.com/examplestudio/", Host.log.Last());
        Assert.Equal((1, 1000, "Coins : 1000"), (Pref("facebook"), Pref("Coin"), menu.coinText.text));
        Assert.False(Find<RewardItems>().Button_Facebook.interactable);
        OpenMenu();
        Assert.False(Find<RewardItems>().Button_Facebook.interactable);
        Assert.True(Find<RewardItems>().Button_Twitter.interactable);
        // MoreGames and RateUs each log an opened store address, and the platform name is logged
        // before the rating link.
        Run("RewardItems.MoreGames", "RewardItems.RateUs");
        Assert.Equal(new[] { "open URL: market://search?q=pub:ExampleStudio", "Android", "open URL: market://details?id=com.example.carcombat" }, Host.log.TakeLast(3));
    }

    [Theory]
    [InlineData(true, ShowResult.Finished, 2000)]
    [InlineData(true, ShowResult.Skipped, 0)]
    [InlineData(false, ShowResult.Finished, 0)]
    public void AWatchedVideoPays2000OnlyWhenWatchedToTheEnd(bool ready, ShowResult result, int coins)
    {
        MenuManager menu = OpenMenu();
        Advertisement.ready = ready;
        Advertisement.result = result;
        // Only a ready video watched to the end pays 2000 coins into SIS.DBManager's funds; a
        // skipped or unready video pays 0.
        Run("RewardItems.WatchVideo");
        Assert.Equal((coins, "Coins : " + coins), (SIS.DBManager.GetFunds("Coin"), menu.coinText.text));
    }
}

public class AdsTests : SceneTest
{
    [Fact]
    public void TheBannerMovesBottomOrTopAndHides()
    {
        OpenMenu();
        // The log entries from opening the menu are skipped. Each move hides and destroys the
        // banner and then shows it again, at Bottom for 0 and at Top for 2.
        Run("Ads.ChangeBannerPosition 0", "Ads.ChangeBannerPosition 2", "Ads.HideBanner");
        Assert.Equal(new[] { "banner hidden", "banner destroyed", "banner shown at Bottom", "banner hidden", "banner destroyed", "banner shown at Top", "banner hidden" }, Host.log.Skip(3));
    }

    [Fact]
    public void TheInterstitialComesFirstAndTheVideoWhenNoneIsLoaded()
    {
        OpenMenu();
        Host.log.Clear();
        // A loaded interstitial is shown. Once it is marked unloaded, the call falls back to the
        // video ad and loads a new interstitial, so loaded reads True again.
        Run("Ads.ShowInterstitial", "Ads.ShowInterstitial", "set Ads.interstitial.loaded false", "Ads.ShowInterstitial");
        Assert.Equal(new[] { "interstitial shown", "interstitial shown", "video ad shown: video" }, Host.log);
        Assert.Equal("True", Get("Ads.interstitial.loaded"));
        Host.log.Clear();
        // ShowVideoFirst plays the video when it is ready and falls back to the interstitial when
        // it is not.
        Run("Ads.ShowVideoFirst");
        Advertisement.ready = false;
        Run("Ads.ShowVideoFirst");
        Assert.Equal(new[] { "video ad shown: video", "interstitial shown" }, Host.log);
    }

    [Fact]
    public void ASecondAdsOnALoadReloadsTheFirstsInterstitialAndGoes()
    {
        OpenMenu();
        Ads first = Ads.GetInstance();
        Run("set Ads.interstitial.loaded false");
        // Reopening the menu brings a second Ads. The first instance survives as the only Ads
        // object and reloads its interstitial.
        OpenMenu();
        Assert.Same(first, Ads.GetInstance());
        Assert.Single(Host.Objects, o => o.name == "Ads");
        Assert.Equal("True", Get("Ads.interstitial.loaded"));
    }
}

public class CameraAroundTests : SceneTest
{
    // The camera's turn about its target over some frames, in degrees, and its field of view.
    private static (float turned, float view) Frames(int count)
    {
        Transform camera = Camera.main.transform, target = Find<CameraAround>().target;
        Vector3 before = (camera.position - target.position).normalized;
        Run("frames " + count);
        Vector3 after = (camera.position - target.position).normalized;
        // The dot product is capped at 1 because rounding slightly above 1 would make Acos return
        // NaN.
        float turned = (float)(System.Math.Acos(System.Math.Min(1, Vector3.Dot(before, after))) * 180 / System.Math.PI);
        return (turned, Camera.main.fieldOfView);
    }

    [Fact]
    public void ADragTurnsTheCameraAndZoomsTo50AndIdleItCirclesSlowlyBackTo60()
    {
        OpenMenu();
        float distance = Vector3.Distance(Camera.main.transform.position, Find<CameraAround>().target.position);
        // A drag of 5 turns the camera more than 60 degrees in 30 frames and zooms below 53,
        // keeping its distance to the target to three decimals. Once idle, the camera drifts 0.5
        // to 2 degrees per 10 frames and its view returns above 59.
        Run("CameraAround.canMoveOn", "touch 5");
        var (turned, view) = Frames(30);
        Assert.True(turned > 60 && view < 53, turned + " " + view);
        Assert.Equal(distance, Vector3.Distance(Camera.main.transform.position, Find<CameraAround>().target.position), 3);
        Run("touch end", "frames 120");
        (turned, view) = Frames(10);
        Assert.True(turned > 0.5 && turned < 2 && view > 59, turned + " " + view);
    }

    [Fact]
    public void WithMovingOffADragIsIgnored()
    {
        OpenMenu();
        // Turning movement off before the drag leaves the camera almost still, with its view at
        // 60.
        Run("CameraAround.canMoveOn", "CameraAround.canMoveOff", "touch 5");
        var (turned, view) = Frames(20);
        Assert.True(turned < 2 && view == 60, turned + " " + view);
    }
}

/*
 * Runs a rewards menu with buttons for social pages, rating, more games and a rewarded video ad,
 * most of which add coins. Claimed rewards are stored as PlayerPrefs flags set to 1, and
 * CheckRewards makes each claimed button non-interactive, so each social reward is paid only once.
 * Each reward handler opens its page, sets its flag, adds coins through SIS.DBManager, and
 * refreshes the coin text on the MenuController object. It then re-runs CheckRewards so the
 * buttons update at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardItems : MonoBehaviour {

    public string FacebookLink = "https://www.facebook.com/examplestudio/";
    public string YoutubeLink = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID";
    public string TwitterLink = "https://twitter.com/ExampleStudio";
    public string packageName;
    public string publisherName;
    public Button Button_Facebook;
    public Button Button_Developer;
    public Button Button_Youtube;
    public Button Button_Twitter;
    public Button Button_Rate;
    public Button Button_Watch;

    // PlayerPrefs
    string PP_Facebook = "facebook";
    string PP_Developer = "developer";
    string PP_Youtube = "youtube";
    string PP_Twitter = "twitter";
    string PP_Rate = "RateDialog";

    // Use this for initialization
    void Start () {

        CheckRewards();
    }

    void CheckRewards()
    {
        // A missing key reads as 0, so every button starts enabled until its flag is set to 1.
        if (PlayerPrefs.GetInt(PP_Facebook, 0) == 1)
        {
            Button_Facebook.interactable = false;
        }
        else
        {
            Button_Facebook.interactable = true;
        }

        if (PlayerPrefs.GetInt(PP_Developer, 0) == 1)
        {
            Button_Developer.interactable = false;
        }
        else
        {
            Button_Developer.interactable = true;
        }

        if (PlayerPrefs.GetInt(PP_Youtube, 0) == 1)
        {
            Button_Youtube.interactable = false;
        }
        else
        {
            Button_Youtube.interactable = true;
        }

        if (PlayerPrefs.GetInt(PP_Twitter, 0) == 1)
        {
            Button_Twitter.interactable = false;
        }
        else
        {
            Button_Twitter.interactable = true;
        }

        if (PlayerPrefs.GetInt(PP_Rate, 0) == 1)
        {
            Button_Rate.interactable = false;
        }
        else
        {
            Button_Rate.interactable = true;
        }
    }

    public void Reward_Facebook()
    {
        Application.OpenURL(FacebookLink);
        // The coins are granted as soon as the page is asked to open.
        PlayerPrefs.SetInt(PP_Facebook, 1);
        SIS.DBManager.IncreaseFunds("Coin", 1000);
        GameObject.Find("MenuController").GetComponent<MenuManager>().RefreshCoinText();
        // Re-checking at the end disables this button straight away.
        CheckRewards();
    }

    public void Reward_Youtube()
    {
        Application.OpenURL(YoutubeLink);
        PlayerPrefs.SetInt(PP_Youtube, 1);
        SIS.DBManager.IncreaseFunds("Coin", 1000);
        GameObject.Find("MenuController").GetComponent<MenuManager>().RefreshCoinText();
        CheckRewards();
    }

    public void Reward_Twitter()
    {
        Application.OpenURL(TwitterLink);
        PlayerPrefs.SetInt(PP_Twitter, 1);
        SIS.DBManager.IncreaseFunds("Coin", 1000);
        GameObject.Find("MenuController").GetComponent<MenuManager>().RefreshCoinText();
        CheckRewards();
    }

    public void MoreGames()
    {
        Debug.Log("Android");
        // The market: scheme asks the device's store app for this publisher's listings.
        Application.OpenURL("market://search?q=pub:" + publisherName);
        CheckRewards();
    }

    public void RateUs()
    {
        Debug.Log("Android");
        Application.OpenURL("market://details?id=" + packageName);
        // CheckRewards only reflects the saved flags, and this method sets none of them.
        CheckRewards();
    }

    public void WatchVideo()
    {
        // If no ad is ready, the tap does nothing and shows no message.
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", new UnityEngine.Advertisements.ShowOptions()
            {
                resultCallback = result =>
                {
                    // Only a fully watched video pays out 2000 coins; skipped or failed results
                    // grant nothing.
                    if (result == UnityEngine.Advertisements.ShowResult.Finished)
                    {
                        SIS.DBManager.IncreaseFunds("Coin", 2000);
                        GameObject.Find("MenuController").GetComponent<MenuManager>().RefreshCoinText();
                    }
                }
            });
        }
    }
}

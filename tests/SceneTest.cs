using System.Linq;
using cyrivan.AVK;
using UnityEngine;
using UnityEngine.Advertisements;

// Each test starts the game afresh and works through the scenes as the example host builds them.
public abstract class SceneTest
{
    static SceneTest()
    {
        Scenes.Register();
    }

    protected SceneTest()
    {
        Host.Reset();
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        PlayerInput.vehicleVertical = PlayerInput.vehicleHorizontal = 0;
        PlayerInput.speedBoost = false;
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Run(line);
    }

    protected static T Find<T>() where T : Component => (T)Commands.Find(typeof(T));

    protected static string Get(string path)
    {
        Run("get " + path);
        return Host.log.Last().Split(" = ")[1];
    }

    protected static void Prefs(params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetInt(key, value);
    }

    // The index of the one shown object of a choice.
    protected static int Active(GameObject[] all) => System.Array.IndexOf(all, Xunit.Assert.Single(all, o => o.activeSelf));

    protected static int Pref(string key) => PlayerPrefs.GetInt(key, -1);

    protected static MenuManager OpenMenu()
    {
        Host.Load("Menu");
        return Find<MenuManager>();
    }
}

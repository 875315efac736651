/*
 * Drives the main menu: it switches between menu panels, stores the chosen game mode and car in
 * PlayerPrefs, and loads the game scene. Awake pushes the saved quality, sound, music and control
 * prefs into the settings widgets and applies them. The settings handlers write each change
 * straight back to PlayerPrefs. Several of these keys, such as Mode, Sound, Music and Control, are
 * read again by GameManager in the game scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{

    public GameObject mainPanel;
    public GameObject rewardPanel;
    public GameObject loadingPanel;
    public GameObject resultsPanel;
    public GameObject selectPanel;
    public GameObject challengeCarPanel;

    public Button nextCarButton;
    public Button prevCarButton;
    public GameObject chooseAndStartButton;

    /// <summary>
    /// Appended to an Android store search URI by ClickMoreButton.
    /// </summary>
    public string publisherName;



    [Serializable]
    public class SettingsPanel
    {
        public GameObject SettingPanelprefab;

        public Slider qualitySlider;

        public Toggle musicOn;

        public Toggle soundOn;

        public Toggle tiltControl;

        public Toggle simpleControl;
    }

    public SettingsPanel settingsPanel;


    /// <summary>
    /// Index of the selected car; it is reset to 0 when the time-mode panel opens and saved as
    /// ChoosedCar on start.
    /// </summary>
    public int car;
    /// <summary>
    /// Loaded from the UnlockedCar pref, which defaults to 0.
    /// </summary>
    public int unlockedcars;
    private Transform cameraPos;

    private void Awake()
    {
        // Quality defaults to 1, the lowest slider step.
        QualitySetting(PlayerPrefs.GetInt("Quality", 1));

        unlockedcars = PlayerPrefs.GetInt("UnlockedCar");

        // Here 0 means off. The toggle is set first, and then EnableSoundButton saves the pref and
        // applies the volume from it.
        if (PlayerPrefs.GetInt("Sound", 1) == 0)
        {
            settingsPanel.soundOn.isOn = false;
            EnableSoundButton();
        }
        else
        {
            settingsPanel.soundOn.isOn = true;
            EnableSoundButton();
        }

        if (PlayerPrefs.GetInt("Music", 1) == 0)
        {
            settingsPanel.musicOn.isOn = false;
            EnableMusicButton();
        }
        else
        {
            settingsPanel.musicOn.isOn = true;
            EnableMusicButton();
        }

        // Only a stored 2 selects tilt; any other value, including a missing key, selects the
        // button controls and saves 1.
        if(PlayerPrefs.GetInt("Control") == 2)
        {
            SetTiltControl();
        }
        else
        {
            SetSimpleButtonControl();
        }
        cameraPos = Camera.main.transform;
        mainPanel.SetActive(true);
    }




    /// <summary>
    /// Mode 1 loads the challenge scene and any other mode loads the regular play scene; the
    /// loading panel is shown before the load.
    /// </summary>
    public void Play()
    {
        LoadingPage();

        if (PlayerPrefs.GetInt("Mode") == 1)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("ChallengeScene");
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("PlayScene");
        }
    }

    public void StartButton()
    {
        settingsPanel.SettingPanelprefab.SetActive(false);
        rewardPanel.SetActive(false);
        mainPanel.SetActive(false);
        selectPanel.SetActive(true);
    }

    /// <summary>
    /// Stores mode 1 and opens the car picker instead of loading; PlayTimeMode later saves the car
    /// and starts.
    /// </summary>
    public void TimeMode()
    {
        PlayerPrefs.SetInt("Mode", 1);
        settingsPanel.SettingPanelprefab.SetActive(false);
        rewardPanel.SetActive(false);
        mainPanel.SetActive(false);
        selectPanel.SetActive(false);
        challengeCarPanel.SetActive(true);
        chooseAndStartButton.gameObject.SetActive(true);
        car = 0;
    }

    public void ScoreModeMode()
    {
        // Mode 0 starts at once, with no car choice.
        PlayerPrefs.SetInt("Mode", 0);
        Play();
    }

    public void PlayTimeMode()
    {
        PlayerPrefs.SetInt("ChoosedCar", car);
        Play();
    }

    public void SettingsPanelButton()
    {
        mainPanel.SetActive(false);
        settingsPanel.SettingPanelprefab.SetActive(true);
    }

    public void ResultsPanelButton()
    {
        resultsPanel.SetActive(true);
        mainPanel.SetActive(false);
    }


    public void BackButton()
    {
        resultsPanel.SetActive(false);
        settingsPanel.SettingPanelprefab.SetActive(false);
        rewardPanel.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void BackFromStartButton()
    {
        settingsPanel.SettingPanelprefab.SetActive(false);
        rewardPanel.SetActive(false);
        selectPanel.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void BackFromCarSelectButton()
    {
        settingsPanel.SettingPanelprefab.SetActive(false);
        rewardPanel.SetActive(false);
        mainPanel.SetActive(false);
        challengeCarPanel.SetActive(false);
        mainPanel.SetActive(true);
    }


    public void ExitButton()
    {
        Application.Quit();
    }

    public void ResetData()
    {
        // Removes every PlayerPrefs key, so settings and mode fall back to their defaults on the
        // next read.
        PlayerPrefs.DeleteAll();
    }

    public void RewardButton()
    {
        settingsPanel.SettingPanelprefab.SetActive(false);
        mainPanel.SetActive(false);
        rewardPanel.SetActive(true);
    }

    private void LoadingPage()
    {
        // Hides every other panel before a scene load.
        settingsPanel.SettingPanelprefab.SetActive(false);
        rewardPanel.SetActive(false);
        mainPanel.SetActive(false);
        challengeCarPanel.SetActive(false);
        selectPanel.SetActive(false);
        loadingPanel.SetActive(true);
    }

    private void CarSelectButtonsInteractable()
    {
        nextCarButton.interactable = true;
        prevCarButton.interactable = true;
    }

    public void ClickMoreButton()
    {
        Application.OpenURL("market://search?q=pub:" + publisherName);
    }

    public void ShowVideoRewarded()
    {
    }

    //Quality/Sound/Music/control

    public void SetQuality()
    {
        // A slider value of 0 is raised to 1, the lowest choice (quality level 0).
        if(settingsPanel.qualitySlider.value == 0)
        {
            settingsPanel.qualitySlider.value = 1;
        }

        // Values above 4 match no branch and change nothing.
        if (settingsPanel.qualitySlider.value == 1)
        {
            QualitySetting(1);
        }
        else if (settingsPanel.qualitySlider.value == 2)
        {
            QualitySetting(2);
        }
        else if (settingsPanel.qualitySlider.value == 3)
        {
            QualitySetting(3);
        }
        else if (settingsPanel.qualitySlider.value == 4)
        {
            QualitySetting(4);
        }
    }

    /// <summary>
    /// Takes a 1-based step and applies Unity quality level quality - 1, so step 3 selects level
    /// index 2. Passing true also applies the expensive changes such as anti-aliasing.
    /// </summary>
    public void QualitySetting(int quality)
    {
        // Setting the slider keeps it in step when Awake calls this with the saved value.
        settingsPanel.qualitySlider.value = quality;
        PlayerPrefs.SetInt("Quality", quality);
        QualitySettings.SetQualityLevel(quality - 1, true);
    }

    /// <summary>
    /// The pref "Sound" is 1 when sound is on and 0 when off, as MenuManager keeps it.
    /// </summary>
    public void EnableSoundButton()
    {
        if (settingsPanel.soundOn.isOn)
        {
            AudioListener.volume = 1;
            PlayerPrefs.SetInt("Sound", 1);
        }

        else if (!settingsPanel.soundOn.isOn)
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("Sound", 0);
        }
    }

    public void EnableMusicButton()
    {
        // The pref is written only when the main camera has an AudioSource; without one the toggle
        // changes nothing.
        if (settingsPanel.musicOn.isOn)
        {
            if (Camera.main.GetComponent<AudioSource>() != null)
            {
                Camera.main.GetComponent<AudioSource>().mute = false;
                PlayerPrefs.SetInt("Music", 1);
            }
        }

        else if (!settingsPanel.musicOn.isOn)
        {
            if (Camera.main.GetComponent<AudioSource>() != null)
            {
                Camera.main.GetComponent<AudioSource>().mute = true;
                PlayerPrefs.SetInt("Music", 0);
            }
        }

    }

    public void SetTiltControl()
    {
        // Unchecks the other toggle so only one control option shows as selected.
        PlayerPrefs.SetInt("Control", 2);
        settingsPanel.simpleControl.isOn = false;
    }

    public void SetSimpleButtonControl()
    {

        PlayerPrefs.SetInt("Control", 1);
        settingsPanel.tiltControl.isOn = false;
    }
}

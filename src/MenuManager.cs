/*
 * Runs a menu scene in which the player picks weapons, maps, modes and weather, buys unlocks and
 * upgrades with coins, and changes audio, graphics, difficulty and control settings. Awake first
 * reads XP into a level and applies saved settings, then shows the main menu. Start loads ad
 * state, signs in to the social platform, and reads ammo, owned-weapon flags, the coin balance and
 * weapon stats, almost all from PlayerPrefs. Selectors keep an index into a GameObject array, show
 * the entry at that index and hide the one they leave. Weapon, map and ammo purchases take two
 * steps: a Buy or Add call stores the pending amount and opens the confirmation panel, and the
 * matching Yes method spends coins and saves the result.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuManager : MonoBehaviour
{
	/// <summary>
	/// Holds the Animator that receives the "NoAdAnim" and "NoAdAnimBack" triggers when the ad
	/// state changes.
	/// </summary>
	public GameObject dinamicPanel;
	public GameObject bannerPanel;
	public GameObject mainPanel;
	public GameObject upgradePanel;
	public GameObject settingsPanel;
	public GameObject gameModesPanel;
	public GameObject loadingPanel;
	public GameObject shopPanel;
	public GameObject resultPanel;
	public GameObject areYouSurePanel;
	/// <summary>
	/// Its Button is made non-interactable while a locked weapon is on display, which blocks the
	/// move to the game-modes panel.
	/// </summary>
	public GameObject toGameMode;
	/// <summary>
	/// shopButtonOn and shopButtonOff are swapped by ChangePanel: Off is shown only while the shop
	/// panel is open.
	/// </summary>
	public GameObject shopButtonOn;
	public GameObject shopButtonOff;
	/// <summary>
	/// One display per primary weapon; the index matches currentWep1, the priWeps flags and the
	/// weapon branches 0 to 3. Each entry needs a child named "Lock" that carries a Button.
	/// </summary>
	public GameObject[] primaryWeps;
	public GameObject[] secondaryWeps;
	/// <summary>
	/// Ownership flags for each weapon slot. Index 0 is always true, and the others come from the
	/// PriWep2..PriWep4 (or SecWep2..SecWep4) keys being present. The arrays are rebuilt after each
	/// purchase.
	/// </summary>
	private bool[] priWeps;
	private bool[] secWeps;
	/// <summary>
	/// Map displays, each with a "Lock" child that carries a Button; currentMap indexes this array.
	/// </summary>
	public GameObject[] maps;
	public GameObject[] modes;
	public GameObject[] weather;
	public GameObject[] diff;
	public Button priASButton;
	public Button priDButton;
	public Button secASButton;
	public Button secDButton;
	public Button infinityAmmoButton;
	public Button playButton;
	public GameObject[] mapPanels;
	private int currentMap = 1;
	/// <summary>
	/// Maps with an index below this count are playable. Only the map whose index equals the count
	/// can be bought; YesForMap raises the count by one.
	/// </summary>
	private int unlockedMaps = 2;
	private int currentMode = 1;
	private int currentWeather = 1;
	private int currentDiff = 1;
	/// <summary>
	/// Selected weapon indices; Start and ToUpgrade read them from the Wep1 and Wep2 keys, and
	/// ToGameModes writes them back.
	/// </summary>
	private int currentWep1 = 1;
	private int unlockedWep1 = 1;
	private int currentWep2 = 1;
	private int unlockedWep2 = 1;
	public Toggle music;
	public Toggle sound;
	public Toggle autoGas;
	public Text qualityText;
	public Text difficultyText;
	public Toggle control1;
	public Toggle control2;
	public Toggle easyDiff;
	public Toggle medDiff;
	public Toggle hardDiff;
	public Slider wep1AttackSlider;
	public Slider wep2AttackSlider;
	public Slider wep2DamageSlider;
	public Slider wep1DamageSlider;
	public Slider xpSlider;
	public Text xpText;
	public Text confirmationtext;
	public Text ammotext;
	public Text ammo2text;
	public Text coinText;
	public Text statisticText1;
	public Text statisticText2;
	public Text statisticText3;
	public Text statisticText4;
	public GameObject primaryBuyButton;
	public GameObject secondaryBuyButton;
	public GameObject mapBuyButton;
	public GameObject ammoBuyButton;
	/// <summary>
	/// The pending ammo amount and its coin cost. AddAmmo and CoinAmmo set them, and YesAtConfirm
	/// applies them.
	/// </summary>
	public int preAmmo;
	public int preCoin;
	public int totalAmmo;
	/// <summary>
	/// The pending price for a weapon or map purchase, set by the Buy methods and cleared to 0
	/// after the matching Yes method or NoAtConfirm.
	/// </summary>
	private int price;
	/// <summary>
	/// Start replaces this with the balance returned by SIS.DBManager.GetFunds("Coin"). Every later
	/// change is written back through SetFunds.
	/// </summary>
	private int coin = 100000;
	public MyWeapon laserBeam;
	public MyWeapon minigun;
	public MyWeapon freezeLaser;
	public MyWeapon vampirLaser;
	public MyWeapon rocket;
	public MyWeapon rocketCC;
	public MyWeapon rocketFollow;
	private int firstPos = 10;
	private int secondPos = 7;
	private int thirdPos = 5;
	private int elsePos = 2;
	/// <summary>
	/// The last panel number that ChangePanel recorded. Case 4 replays it to leave the shop, and
	/// case 3 does not overwrite it, so the shop returns to the panel that opened it.
	/// </summary>
	private int prevStatus = 5;
	/// <summary>
	/// Ranges from 1 to 6 and is set by CheckLevel. The weapon selectors use level / 2 to decide
	/// whether a locked weapon can be bought.
	/// </summary>
	private int level = 1;
	/// <summary>
	/// XP thresholds that CheckLevel uses for its level bands and CheckAchievement uses for
	/// progress reports.
	/// </summary>
	private int lvl1 = 5000;
	private int lvl2 = 15000;
	private int lvl3 = 50000;
	private int lvl4 = 100000;
	private int lvl5 = 250000;
	private int lvl6 = 500000;
	/// <summary>
	/// The XP value last read by CheckLevel; it is static, so it belongs to the class rather than
	/// to one menu instance.
	/// </summary>
	public static int xperience;
	//Awake is called when the script instance is being loaded.
	void Awake()
	{
		// CheckLevel runs first so that level is set before any selector or result screen reads
		// it. ChangePanel(5) then shows only the main menu and records 5 as the panel to return
		// to.
		CheckLevel ();
		CheckSettings();
		ChangePanel(5);
	}
	// Use this for initialization
	void Start()
	{
		// When "NoAd" is 1, the panel plays its no-ad animation instead of having the banner
		// position set.
		if(PlayerPrefs.GetInt("NoAd", 0) == 1){
			dinamicPanel.GetComponent<Animator>().SetTrigger("NoAdAnim");
		}
		else{
			Ads.GetInstance().ChangeBannerPosition(1);
		}

		// Activating the Play Games platform before any Social call routes those calls to it.
		GooglePlayGames.PlayGamesPlatform.Activate();
		unlockedMaps = PlayerPrefs.GetInt("UnlockedMaps",2);
		// Already signed in: achievements and the leaderboard are reported now. Otherwise SignIn
		// is called, and its callback reports nothing.
		if(Social.localUser.authenticated){
			CheckAchievement();
			CheckLeaderBoard();
		}
		else{
			SignIn();
		}

		preAmmo = 0;
		preCoin = 0;
		// Only the presence of the "InfinityAmmo" key is checked, not its value. With the key,
		// ammo is set to a very large count and the infinity purchase is disabled.
		if(PlayerPrefs.HasKey("InfinityAmmo")){
			totalAmmo = 9999999;
			ammotext.text = "Infinity";
			infinityAmmoButton.interactable = false;
		}
		else{
			totalAmmo = PlayerPrefs.GetInt("Ammo",1000);
			ammotext.text = "Ammo : " + totalAmmo.ToString();
			infinityAmmoButton.interactable = true;
		}
		// Rebuilds the ownership flags from the saved keys; slot 0 starts owned and needs no key.
		priWeps = new bool[4]{true, false, false, false};
		if(PlayerPrefs.HasKey("PriWep2"))
			priWeps[1] = true;
		if(PlayerPrefs.HasKey("PriWep3"))
			priWeps[2] = true;
		if(PlayerPrefs.HasKey("PriWep4"))
			priWeps[3] = true;
		
		secWeps = new bool[4]{true, false, false, false};
		if(PlayerPrefs.HasKey("SecWep2"))
			secWeps[1] = true;
		if(PlayerPrefs.HasKey("SecWep3"))
			secWeps[2] = true;
		if(PlayerPrefs.HasKey("SecWep4"))
			secWeps[3] = true;
		coin = SIS.DBManager.GetFunds("Coin");
		coinText.text = "Coins : " + coin.ToString();
		// With no saved selection, both indices default to 0, the first entry of each weapon
		// array.
		currentWep1 = PlayerPrefs.GetInt("Wep1",0);
		currentWep2 = PlayerPrefs.GetInt("Wep2",0);
		// Replaces every MyWeapon with its saved stats; this must happen before any slider reads
		// them.
		UpdateWeapons();
		mainPanel.SetActive(true);
	}

	public void SignIn() {
		// The result is ignored, so a successful sign-in here does not trigger the achievement or
		// leaderboard reports.
		Social.localUser.Authenticate((bool success) => {
		});
	}

	public void CheckLeaderBoard(){
		// Reports the saved XP total as the leaderboard score.
		int xp = PlayerPrefs.GetInt("XP",0);
		Social.ReportScore(xp, "YOUR_LEADERBOARD_ID", (bool success) => {
		});
	}

	public void ClickAchievementButton() {
		Social.ShowAchievementsUI();
	}

	public void ClickLeaderBoardButton() {
		Social.ShowLeaderboardUI();
	}

	public void CheckAchievement(){
		// Each threshold is checked on its own, so every achievement at or below the XP gets
		// reported. For example, 60000 XP passes lvl3 (50000) but not lvl4 (100000), so IDs 4, 3,
		// 2 and 1 are each marked complete.
		int xp = PlayerPrefs.GetInt("XP",0);
		if(xp >= lvl6){
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_7", 100.0f, (bool success) => { });
		}
		if(xp >= lvl5){
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_6", 100.0f, (bool success) => { });
		}
		if(xp >= lvl4){
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0f, (bool success) => { });
		}
		if(xp >= lvl3){
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0f, (bool success) => { });
		}
		if(xp >= lvl2){
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0f, (bool success) => { });
		}
		if(xp >= lvl1){
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0f, (bool success) => { });
		}
		if(xp >= 1){
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0f, (bool success) => { });
		}

	}

	//Current map and game mode
	public void Play(){
		// Saves the mode, the ammo count and the map index before loading. The scene reads the map
		// only through the "Levels" key, because indices 0 to 3 all load the scene named "Game".
		PlayerPrefs.SetInt("Mode",currentMode);
		// Audio is silenced here before the scene load starts.
		AudioListener.volume = 0;
		PlayerPrefs.SetInt("Ammo",totalAmmo);
		PlayerPrefs.SetInt("Levels",currentMap);
		if(currentMap == 0)
			Application.LoadLevel("Game");
		else if(currentMap == 1)
			Application.LoadLevel("Game");
		else if(currentMap == 2)
			Application.LoadLevel("Game");
		else if(currentMap == 3)
			Application.LoadLevel("Game");
		// Application.LoadLevel finishes at the end of the frame, so this interstitial call still
		// runs in the menu script after the load is requested.
		if(PlayerPrefs.GetInt("NoAd",0)==0){
			Ads.GetInstance().ShowInterstitial();
		}
	}

	/// <summary>
	/// Changes the panel. 0 -> MainToUpgrade, 1 -> UpgradeToGameMode,
	/// 2 -> GameModeToLoading, 3 -> ToShop, 4 -> BackFromShop,
	/// 5 -> BackToMainMenu, 6 -> BackToUpgrade, 7 -> ToSettings,
	/// 8 -> ToComplete
	/// </summary>
	/// <param name="num">Number.</param>
	public void ChangePanel(int num){
		// Each case sets the active state of every panel explicitly, so a switch never depends on
		// what was visible before. Cases 0, 1, 2 and 8 then run that screen's setup. An unknown
		// number changes nothing.
		switch (num) {
		case 0:
			prevStatus = num;
			mainPanel.SetActive(false);
			settingsPanel.SetActive(false);
			resultPanel.SetActive(false);
			toGameMode.SetActive(true);
			upgradePanel.SetActive(true);
			gameModesPanel.SetActive(false);
			loadingPanel.SetActive(false);
			shopPanel.SetActive(false);
			shopButtonOn.SetActive(true);
			shopButtonOff.SetActive(false);
			// Runs after the upgrade panel is activated, so the weapon displays and sliders are
			// filled while that panel is visible.
			ToUpgrade();
			break;
		case 1:
			prevStatus = num;
			mainPanel.SetActive(false);
			settingsPanel.SetActive(false);
			resultPanel.SetActive(false);
			toGameMode.SetActive(false);
			upgradePanel.SetActive(false);
			gameModesPanel.SetActive(true);
			loadingPanel.SetActive(false);
			shopPanel.SetActive(false);
			shopButtonOn.SetActive(true);
			shopButtonOff.SetActive(false);
			// Saves the weapon choice and resets the map and mode pickers each time this panel is
			// entered.
			ToGameModes();
			break;
		case 2:
			prevStatus = num;
			mainPanel.SetActive(false);
			settingsPanel.SetActive(false);
			resultPanel.SetActive(false);
			toGameMode.SetActive(false);
			upgradePanel.SetActive(false);
			gameModesPanel.SetActive(false);
			loadingPanel.SetActive(true);
			shopPanel.SetActive(false);
			shopButtonOn.SetActive(true);
			shopButtonOff.SetActive(false);
			// Play saves the selections, loads the game scene and may show an interstitial.
			Play();
			break;
		case 3:
			mainPanel.SetActive(false);
			toGameMode.SetActive(false);
			settingsPanel.SetActive(false);
			resultPanel.SetActive(false);
			upgradePanel.SetActive(false);
			gameModesPanel.SetActive(false);
			loadingPanel.SetActive(false);
			shopPanel.SetActive(true);
			shopButtonOn.SetActive(false);
			shopButtonOff.SetActive(true);
			break;
		case 4:
			// Replays the recorded panel, including its setup. For example, upgrade (0) then shop
			// (3) then back (4) calls ChangePanel(0) again, which reloads the weapon selection
			// from PlayerPrefs. Case 4 is never recorded, so the replay cannot call itself again.
			ChangePanel(prevStatus);
			break;
		case 5:
			prevStatus = num;
			mainPanel.SetActive(true);
			toGameMode.SetActive(false);
			settingsPanel.SetActive(false);
			resultPanel.SetActive(false);
			upgradePanel.SetActive(false);
			gameModesPanel.SetActive(false);
			loadingPanel.SetActive(false);
			shopPanel.SetActive(false);
			shopButtonOn.SetActive(true);
			shopButtonOff.SetActive(false);
			break;
		// Shows the same panels as case 0 but skips ToUpgrade, so the weapons picked in memory
		// stay on display.
		case 6:
			prevStatus = num;
			mainPanel.SetActive(false);
			settingsPanel.SetActive(false);
			resultPanel.SetActive(false);
			toGameMode.SetActive(true);
			upgradePanel.SetActive(true);
			gameModesPanel.SetActive(false);
			loadingPanel.SetActive(false);
			shopPanel.SetActive(false);
			shopButtonOn.SetActive(true);
			shopButtonOff.SetActive(false);
			break;
		case 7:
			prevStatus = num;
			mainPanel.SetActive(false);
			settingsPanel.SetActive(true);
			resultPanel.SetActive(false);
			toGameMode.SetActive(false);
			upgradePanel.SetActive(false);
			gameModesPanel.SetActive(false);
			loadingPanel.SetActive(false);
			shopPanel.SetActive(false);
			shopButtonOn.SetActive(true);
			shopButtonOff.SetActive(false);
			break;
		case 8:
			prevStatus = num;
			mainPanel.SetActive(false);
			settingsPanel.SetActive(false);
			resultPanel.SetActive(true);
			toGameMode.SetActive(false);
			upgradePanel.SetActive(false);
			gameModesPanel.SetActive(false);
			loadingPanel.SetActive(false);
			shopPanel.SetActive(false);
			shopButtonOn.SetActive(true);
			shopButtonOff.SetActive(false);
			ToResult();
			break;
		default:
			break;
		}
	}

	private void ToResult(){
		// level comes from CheckLevel in Awake, while XP is read again from PlayerPrefs.
		statisticText1.text = "Level : lvl." + level.ToString();
		statisticText2.text = "Experience : " + PlayerPrefs.GetInt("XP",0).ToString();
		statisticText3.text = "Coin : " + coin.ToString();
		if(!PlayerPrefs.HasKey("InfinityAmmo")){
			statisticText4.text = "Ammo : " + totalAmmo.ToString();
		}
		else{
			statisticText4.text = "Ammo : Infinity";
		}
	}

	public void NoAd(){
		// Toggles the stored flag and keeps the animation and the banner panel in step with it.
		if(PlayerPrefs.GetInt("NoAd", 0) == 0){
			PlayerPrefs.SetInt("NoAd", 1);
			dinamicPanel.GetComponent<Animator>().SetTrigger("NoAdAnim");
			bannerPanel.SetActive(false);
		}
		else{
			PlayerPrefs.SetInt("NoAd", 0);
			dinamicPanel.GetComponent<Animator>().SetTrigger("NoAdAnimBack");
			bannerPanel.SetActive(true);
		}
	}

	//Upgrade panel
	public void ToUpgrade(){
		// Reads the saved indices, so any weapon cycling that was not saved by ToGameModes is
		// dropped.
		currentWep1 = PlayerPrefs.GetInt("Wep1",0);
		currentWep2 = PlayerPrefs.GetInt("Wep2",0);
		if(currentWep1 == 0){
			wep1AttackSlider.value = laserBeam.attackSpeed;
			wep1DamageSlider.value = laserBeam.damage;
		}
		else if (currentWep1 == 1){
			wep1AttackSlider.value = minigun.attackSpeed;
			wep1DamageSlider.value = minigun.damage;
		}
		else if (currentWep1 == 2){
			wep1DamageSlider.value = freezeLaser.damage;
			wep1AttackSlider.value = freezeLaser.attackSpeed;
		}
		else if (currentWep1 == 3){
			wep1DamageSlider.value = vampirLaser.damage;
			wep1AttackSlider.value = vampirLaser.attackSpeed;
		}

		// Secondary index 0 shows zero on both sliders instead of reading a weapon's stats.
		if(currentWep2 == 0){
			wep2AttackSlider.value = 0;
			wep2DamageSlider.value = 0;
		}
		else if (currentWep2 == 1){
			wep2AttackSlider.value = rocket.attackSpeed;
			wep2DamageSlider.value = rocket.damage;
		}
		else if (currentWep2 == 2){
			wep2AttackSlider.value = rocketCC.attackSpeed;
			wep2DamageSlider.value = rocketCC.damage;
		}
		else if (currentWep2 == 3){
			wep2DamageSlider.value = rocketFollow.damage;
			wep2AttackSlider.value = rocketFollow.attackSpeed;
		}
		// Hides every display and then shows only the selected one, so exactly one entry per array
		// is active afterward.
		foreach(GameObject obj in primaryWeps)
			obj.SetActive(false);
		primaryWeps[currentWep1].SetActive(true);
		foreach(GameObject obj in secondaryWeps)
			obj.SetActive(false);
		secondaryWeps[currentWep2].SetActive(true);
		// The saved selection is shown without its lock, and its upgrade buttons are enabled.
		primaryWeps[currentWep1].transform.FindChild("Lock").gameObject.SetActive(false);
		toGameMode.GetComponent<Button>().interactable = true;
		priASButton.interactable = true;
		priDButton.interactable = true;

		secondaryWeps[currentWep2].transform.FindChild("Lock").gameObject.SetActive(false);
		toGameMode.GetComponent<Button>().interactable = true;
		secASButton.interactable = true;
		secDButton.interactable = true;
		// When the first secondary entry is shown, its upgrade buttons stay disabled.
		if(secondaryWeps[0].activeSelf){
			secASButton.interactable = false;
			secDButton.interactable = false;
		}
		
	}

	//GameModes panel
	public void ToGameModes(){
		// Persisting the choice here lets ToUpgrade and the game scene read the same indices
		// later.
		PlayerPrefs.SetInt("Wep1",currentWep1);
		PlayerPrefs.SetInt("Wep2",currentWep2);

		// The map picker always restarts at index 0, which is playable while unlockedMaps is above
		// 0; the default is 2.
		currentMap = 0;
		foreach(GameObject obj in maps)
			obj.SetActive(false);
		maps[currentMap].SetActive(true);
		playButton.interactable = true;

		// The integer overload of Random.Range excludes its upper bound, so this picks an index
		// from 0 to modes.Length - 1.
		currentMode = UnityEngine.Random.Range(0, modes.Length);
		foreach(GameObject obj in modes)
			obj.SetActive(false);
		modes[currentMode].SetActive(true);
		
		if(PlayerPrefs.HasKey("InfinityAmmo")){
			ammo2text.text = "Infinity";
		}
		else{
			ammo2text.text = totalAmmo.ToString();
		} 
		//Enemy count
		PlayerPrefs.SetInt("Enemy",6);

	}

	//Settings panel
	public void ToSettings(){
		// Switches only these two panels and leaves prevStatus alone, unlike ChangePanel(7).
		mainPanel.SetActive(false);
		settingsPanel.SetActive(true);

	}

	public void BackButton(){
		upgradePanel.SetActive(false);
		settingsPanel.SetActive(false);
		mainPanel.SetActive(true);
	}

	public void BackToUpgradeButton(){
		gameModesPanel.SetActive(false);
		upgradePanel.SetActive(true);
	}


	//Shop panel
	public void ToShop(){
		// Opens or closes the shop panel without swapping shopButtonOn and shopButtonOff.
		if(shopPanel.activeSelf)
			shopPanel.SetActive(false);
		else
			shopPanel.SetActive(true);
	}

	public void BackFromShop(){
		shopPanel.SetActive(false);

	}
	public void RefreshCoinText(){

		// Reloads the balance from the funds store so that the label and the field agree.
		coin = SIS.DBManager.GetFunds("Coin");
		coinText.text = "Coins : " + coin.ToString();
	}

	//customizing
	public void NextPriWep(){
		primaryWeps[currentWep1].SetActive(false);
		// Steps forward and wraps from the last entry back to 0; with four entries, index 3 goes
		// to 0.
		if(currentWep1 < primaryWeps.Length - 1){
			primaryWeps[currentWep1 + 1].SetActive(true);
			currentWep1++;
		}
		else{
			primaryWeps[0].SetActive(true);
			currentWep1 = 0;
		}
		// For an owned weapon, the lock is hidden and moving on and upgrading are allowed.
		// Otherwise the lock is shown and those controls are disabled.
		if(priWeps[currentWep1]){
			Debug.Log(primaryWeps[currentWep1].name);
			primaryWeps[currentWep1].transform.FindChild("Lock").gameObject.SetActive(false);
			toGameMode.GetComponent<Button>().interactable = true;
			priASButton.interactable = true;
			priDButton.interactable = true;
		}
		else{
			primaryWeps[currentWep1].transform.FindChild("Lock").gameObject.SetActive(true);
			priASButton.interactable = false;
			priDButton.interactable = false;
			toGameMode.GetComponent<Button>().interactable = false;
			// The lock's buy button works only when index <= level / 2, using integer division.
			// Index 1 needs level 2, index 2 needs level 4, and index 3 needs level 6.
			if(currentWep1 <= level / 2){
				primaryWeps[currentWep1].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = true;

			}
			else{
				primaryWeps[currentWep1].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = false;

			}
		}
		// Updates the sliders to show the stats of the newly selected weapon.
		CheckWepStats();
	}
	public void PrevPriWep(){
		primaryWeps[currentWep1].SetActive(false);
		// Steps back and wraps from 0 to the last entry.
		if(currentWep1 > 0){
			primaryWeps[currentWep1 - 1].SetActive(true);
			currentWep1--;
		}
		else{
			primaryWeps[primaryWeps.Length -1].SetActive(true);
			currentWep1 = primaryWeps.Length - 1;
		}
		//If weapon locked
		if(priWeps[currentWep1]){
			primaryWeps[currentWep1].transform.FindChild("Lock").gameObject.SetActive(false);
			toGameMode.GetComponent<Button>().interactable = true;
			priASButton.interactable = true;
			priDButton.interactable = true;
		}
		else{
			primaryWeps[currentWep1].transform.FindChild("Lock").gameObject.SetActive(true);
			toGameMode.GetComponent<Button>().interactable = false;
			priASButton.interactable = false;
			priDButton.interactable = false;
			if(currentWep1 <= level / 2){
				primaryWeps[currentWep1].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = true;
				
			}
			else{
				primaryWeps[currentWep1].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = false;
				
			}
		}
		CheckWepStats();
	}

	public void PrevSecWep(){
		// Runs the same wrap and lock logic as PrevPriWep, but for the secondary weapon array and
		// the secWeps flags.
		secondaryWeps[currentWep2].SetActive(false);
		if(currentWep2 > 0){
			secondaryWeps[currentWep2 - 1].SetActive(true);
			currentWep2--;
		}
		else{
			secondaryWeps[secondaryWeps.Length -1].SetActive(true);
			currentWep2 = secondaryWeps.Length - 1;
		}
		if(secWeps[currentWep2]){
			secondaryWeps[currentWep2].transform.FindChild("Lock").gameObject.SetActive(false);
			toGameMode.GetComponent<Button>().interactable = true;
			secASButton.interactable = true;
			secDButton.interactable = true;
		}
		else{
			secondaryWeps[currentWep2].transform.FindChild("Lock").gameObject.SetActive(true);
			toGameMode.GetComponent<Button>().interactable = false;
			secASButton.interactable = false;
			secDButton.interactable = false;
			if(currentWep2 <= level / 2){
				secondaryWeps[currentWep2].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = true;
				
			}
			else{
				secondaryWeps[currentWep2].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = false;
				
			}
		}
		CheckWepStats();
		// Runs after the lock branch so that the first secondary entry always ends with its
		// upgrade buttons disabled.
		if(secondaryWeps[0].activeSelf){
			secASButton.interactable = false;
			secDButton.interactable = false;
		}
	}

	public void NextSecWep(){
		// Mirrors NextPriWep for secondary weapons, including the level / 2 rule for buying.
		secondaryWeps[currentWep2].SetActive(false);
		if(currentWep2 < secondaryWeps.Length - 1){
			secondaryWeps[currentWep2 + 1].SetActive(true);
			currentWep2++;
		}
		else{
			secondaryWeps[0].SetActive(true);
			currentWep2 = 0;
		}
		if(secWeps[currentWep2]){
			secondaryWeps[currentWep2].transform.FindChild("Lock").gameObject.SetActive(false);
			toGameMode.GetComponent<Button>().interactable = true;
			secASButton.interactable = true;
			secDButton.interactable = true;
		}
		else{
			secondaryWeps[currentWep2].transform.FindChild("Lock").gameObject.SetActive(true);
			secASButton.interactable = false;
			secDButton.interactable = false;
			toGameMode.GetComponent<Button>().interactable = false;
			if(currentWep2 <= level / 2){
				secondaryWeps[currentWep2].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = true;
				
			}
			else{
				secondaryWeps[currentWep2].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = false;
				
			}
		}
		CheckWepStats();
		if(secondaryWeps[0].activeSelf){
			secASButton.interactable = false;
			secDButton.interactable = false;
		}
	}

	public void AddSpeedWep1(){
		// Each attack-speed step costs 2000 coins, up to a cap of 20. At the cap nothing is bought
		// or charged. Without enough coins the shop panel opens instead.
		if(coin >= 2000){
			if(currentWep1 == 0){
				if(laserBeam.attackSpeed < 20){
					laserBeam.attackSpeed += 1;
					wep1AttackSlider.value = laserBeam.attackSpeed;
					// Saved under the same key that UpdateWeapons reads, so the upgrade lasts
					// across sessions.
					PlayerPrefs.SetFloat("laserBeamAS", laserBeam.attackSpeed);
					coin -= 2000;
					coinText.text = "Coins : " + coin.ToString();
					SIS.DBManager.SetFunds("Coin",coin);
				}
			}
			else if(currentWep1 == 1){
				if(minigun.attackSpeed < 20){
					minigun.attackSpeed += 1;
					wep1AttackSlider.value = minigun.attackSpeed;
					PlayerPrefs.SetFloat("minigunAS", minigun.attackSpeed);
					coin -= 2000;
					coinText.text = "Coins : " + coin.ToString();
					SIS.DBManager.SetFunds("Coin",coin);
				}
			}
			else if(currentWep1 == 2){
				if(freezeLaser.attackSpeed < 20){
					freezeLaser.attackSpeed += 1;
					wep1AttackSlider.value = freezeLaser.attackSpeed;
					PlayerPrefs.SetFloat("freezeLaserAS", freezeLaser.attackSpeed);
					coin -= 2000;
					coinText.text = "Coins : " + coin.ToString();
					SIS.DBManager.SetFunds("Coin",coin);
				}
			}
			else if(currentWep1 == 3){
				if(vampirLaser.attackSpeed < 20){
					vampirLaser.attackSpeed += 1;
					wep1AttackSlider.value = vampirLaser.attackSpeed;
					PlayerPrefs.SetFloat("vampirLaserAS", vampirLaser.attackSpeed);
					coin -= 2000;
					coinText.text = "Coins : " + coin.ToString();
					SIS.DBManager.SetFunds("Coin",coin);
				}
			}

		}
		else{
			ChangePanel(3);
		}
	}

	public void AddSpeedWep2(){
		// Costs 3000 coins per step. A capped weapon returns before the shared charge below, so no
		// coins are taken at the cap.
		if(coin >= 3000){
			if(currentWep2 == 0){
			}
			else if(currentWep2 == 1){
				if(rocket.attackSpeed < 20){
					rocket.attackSpeed += 1;
					wep2AttackSlider.value = rocket.attackSpeed;
					PlayerPrefs.SetFloat("rocketAS", rocket.attackSpeed);
				}
				else
					return;
			}
			else if(currentWep2 == 2){
				if(rocketCC.attackSpeed < 20){
					rocketCC.attackSpeed += 1;
					wep2AttackSlider.value = rocketCC.attackSpeed;
					PlayerPrefs.SetFloat("rocketCCAS", rocketCC.attackSpeed);
				}
				else
					return;
			}
			else if(currentWep2 == 3){
				if(rocketFollow.attackSpeed < 20){
					rocketFollow.attackSpeed += 1;
					wep2AttackSlider.value = rocketFollow.attackSpeed;
					PlayerPrefs.SetFloat("rocketFollowAS", rocketFollow.attackSpeed);
				}
				else
					return;
			}
			// One charge serves all the branches above. The balance is saved through SetFunds
			// after each change.
			coin -= 3000;
			coinText.text = "Coins : " + coin.ToString();
			SIS.DBManager.SetFunds("Coin",coin);
		}
		else{
			ChangePanel(3);
		}
	}

	public void AddDamageWep1(){
		// Costs 3000 coins per damage step, capped at 20. Damage is an integer, so it is saved
		// with SetInt, while attack speed uses SetFloat.
		if(coin >= 3000){
			if(currentWep1 == 0){
				if(laserBeam.damage < 20){
					laserBeam.damage += 1;
					wep1DamageSlider.value = laserBeam.damage;
					PlayerPrefs.SetInt("laserBeamD", laserBeam.damage);
				}
				else
					return;
			}
			else if(currentWep1 == 1){
				if(minigun.damage < 20){
					minigun.damage += 1;
					wep1DamageSlider.value = minigun.damage;
					PlayerPrefs.SetInt("minigunD", minigun.damage);
				}
				else
					return;
			}
			else if(currentWep1 == 2){
				if(freezeLaser.damage < 20){
					freezeLaser.damage += 1;
					wep1DamageSlider.value = freezeLaser.damage;
					PlayerPrefs.SetInt("freezeLaserD", freezeLaser.damage);
				}
				else
					return;
			}
			else if(currentWep1 == 3){
				if(vampirLaser.damage < 20){
					vampirLaser.damage += 1;
					wep1DamageSlider.value = vampirLaser.damage;
					PlayerPrefs.SetInt("vampirLaserD", vampirLaser.damage);
				}
				else
					return;
			}
			coin -= 3000;
			coinText.text = "Coins : " + coin.ToString();
			SIS.DBManager.SetFunds("Coin",coin);
		}
		else{
			ChangePanel(3);
		}
	}

	public void AddDamageWep2(){
		// Costs 5000 coins per damage step on the secondary weapon, with the same cap and early
		// return.
		if(coin >= 5000){
			if(currentWep2 == 0){
			}
			else if(currentWep2 == 1){
				if(rocket.damage < 20){
					rocket.damage += 1;
					wep2DamageSlider.value = rocket.damage;
					PlayerPrefs.SetInt("rocketD", rocket.damage);
				}
				else
					return;
			}
			else if(currentWep2 == 2){
				if(rocketCC.damage < 20){
					rocketCC.damage += 1;
					wep2DamageSlider.value = rocketCC.damage;
					PlayerPrefs.SetInt("rocketCCD", rocketCC.damage);
				}
				else
					return;
			}
			else if(currentWep2 == 3){
				if(rocketFollow.damage < 20){
					rocketFollow.damage += 1;
					wep2DamageSlider.value = rocketFollow.damage;
					PlayerPrefs.SetInt("rocketFollowD", rocketFollow.damage);
				}
				else
					return;
			}
			coin -= 5000;
			coinText.text = "Coins : " + coin.ToString();
			SIS.DBManager.SetFunds("Coin",coin);
		}
		else{
			ChangePanel(3);
		}
	}

	//Buying system, Primary weapon
	public void BuyPrimaryWeapon(int num){
		// The price comes from the calling button. If coins are enough, the confirmation opens
		// with only primaryBuyButton visible among the four confirm buttons; otherwise the shop
		// panel opens.
		price = num;
		if(coin >= price){
			areYouSurePanel.SetActive(true);
			confirmationtext.text = "Are you sure to buy for " + price.ToString() + " coins?";
			primaryBuyButton.SetActive(true);
			secondaryBuyButton.SetActive(false);
			mapBuyButton.SetActive(false);
			ammoBuyButton.SetActive(false);
		}
		else{
			ChangePanel(3);
		}
	}
		
	public void YesForPrimaryWeapon(){
		priWeps[currentWep1] = true;
		// Slot 0 is owned from the start, so only slots 1 to 3 get a saved key.
		if(currentWep1 == 1)
			PlayerPrefs.SetInt("PriWep2", 1);
		else if(currentWep1 == 2)
			PlayerPrefs.SetInt("PriWep3", 1);
		else if(currentWep1 == 3)
			PlayerPrefs.SetInt("PriWep4", 1);
		// Rebuilding both flag arrays from the saved keys keeps the in-memory flags matching what
		// is stored.
		priWeps = new bool[4]{true, false, false, false};
		if(PlayerPrefs.HasKey("PriWep2"))
			priWeps[1] = true;
		if(PlayerPrefs.HasKey("PriWep3"))
			priWeps[2] = true;
		if(PlayerPrefs.HasKey("PriWep4"))
			priWeps[3] = true;
		
		secWeps = new bool[4]{true, false, false, false};
		if(PlayerPrefs.HasKey("SecWep2"))
			secWeps[1] = true;
		if(PlayerPrefs.HasKey("SecWep3"))
			secWeps[2] = true;
		if(PlayerPrefs.HasKey("SecWep4"))
			secWeps[3] = true;
		primaryWeps[currentWep1].transform.FindChild("Lock").gameObject.SetActive(false);
		toGameMode.GetComponent<Button>().interactable = true;
		priASButton.interactable = true;
		priDButton.interactable = true;
		// Spends the pending price and then clears it, so a repeated confirmation charges 0.
		coin-= price;
		coinText.text = "Coins : " + coin.ToString();
		areYouSurePanel.SetActive(false);
		SIS.DBManager.SetFunds("Coin",coin);
		price = 0;
	}

	public void BuySecondaryWeapon(int num){
		// Works like BuyPrimaryWeapon, but only secondaryBuyButton is left visible.
		price = num;
		if(coin >= price){
			areYouSurePanel.SetActive(true);
			confirmationtext.text = "Are you sure to buy for " + price.ToString() + " coins?";
			primaryBuyButton.SetActive(false);
			secondaryBuyButton.SetActive(true);
			mapBuyButton.SetActive(false);
			ammoBuyButton.SetActive(false);
		}
		else{
			ChangePanel(3);
		}
	}

	public void YesForSecondaryWeapon(){
		secWeps[currentWep1] = true;
		if(currentWep2 == 0)
			PlayerPrefs.SetInt("SecWep1", 1);
		else if(currentWep2 == 1)
			PlayerPrefs.SetInt("SecWep2", 1);
		else if(currentWep2 == 2)
			PlayerPrefs.SetInt("SecWep3", 1);
		else if(currentWep2 == 3)
			PlayerPrefs.SetInt("SecWep4", 1);
		priWeps = new bool[4]{true, false, false, false};
		if(PlayerPrefs.HasKey("PriWep2"))
			priWeps[1] = true;
		if(PlayerPrefs.HasKey("PriWep3"))
			priWeps[2] = true;
		if(PlayerPrefs.HasKey("PriWep4"))
			priWeps[3] = true;
		
		// Only the SecWep2..SecWep4 keys are read back, so flags 1 to 3 follow the saved
		// purchases.
		secWeps = new bool[4]{true, false, false, false};
		if(PlayerPrefs.HasKey("SecWep2"))
			secWeps[1] = true;
		if(PlayerPrefs.HasKey("SecWep3"))
			secWeps[2] = true;
		if(PlayerPrefs.HasKey("SecWep4"))
			secWeps[3] = true;
		secondaryWeps[currentWep2].transform.FindChild("Lock").gameObject.SetActive(false);
		toGameMode.GetComponent<Button>().interactable = true;
		secASButton.interactable = true;
		secDButton.interactable = true;
		coin-= price;
		coinText.text = "Coins : " + coin.ToString();
		areYouSurePanel.SetActive(false);
		SIS.DBManager.SetFunds("Coin",coin);
		price = 0;
	}


	//Map Buy

	public void PrevMap(){
		maps[currentMap].SetActive(false);
		// Steps back with wrap-around, then applies the lock rule for the map it lands on.
		if(currentMap > 0){
			maps[currentMap - 1].SetActive(true);
			currentMap--;
		}
		else{
			maps[maps.Length -1].SetActive(true);
			currentMap = maps.Length - 1;
		}
		// Example with unlockedMaps = 2 and four maps: indices 0 and 1 are playable, index 2 shows
		// a lock whose buy button works, and index 3 shows a lock that cannot be bought yet.
		if(currentMap < unlockedMaps){
			maps[currentMap].transform.FindChild("Lock").gameObject.SetActive(false);
			playButton.interactable = true;
		}
		else{
			if(currentMap == unlockedMaps)
				maps[currentMap].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = true;
			else
				maps[currentMap].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = false;

			maps[currentMap].transform.FindChild("Lock").gameObject.SetActive(true);
			playButton.interactable = false;
		}
		
	}
	
	public void NextMap(){
		maps[currentMap].SetActive(false);
		// Steps forward with the same wrap and lock rules as PrevMap.
		if(currentMap < maps.Length - 1){
			maps[currentMap + 1].SetActive(true);
			currentMap++;
		}
		else{
			maps[0].SetActive(true);
			currentMap = 0;
		}
		if(currentMap < unlockedMaps){
			maps[currentMap].transform.FindChild("Lock").gameObject.SetActive(false);
			playButton.interactable = true;
		}
		else{
			if(currentMap == unlockedMaps)
				maps[currentMap].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = true;
			else
				maps[currentMap].transform.FindChild("Lock").gameObject.GetComponent<Button>().interactable = false;

			maps[currentMap].transform.FindChild("Lock").gameObject.SetActive(true);
			playButton.interactable = false;
		}
	}

	public void BuyMap(int num){
		// Opens the map confirmation when coins are enough; otherwise it opens the shop panel.
		price = num;
		if(coin >= price){
			areYouSurePanel.SetActive(true);
			confirmationtext.text = "Are you sure to buy for " + price.ToString() + " coins?";
			primaryBuyButton.SetActive(false);
			secondaryBuyButton.SetActive(false);
			mapBuyButton.SetActive(true);
			ammoBuyButton.SetActive(false);
		}
		else{
			ChangePanel(3);
		}
	}

	public void YesForMap(){
		// Map purchases happen in order: the buyable map has index == unlockedMaps, so raising the
		// count makes the current map playable. For example, a count of 2 becomes 3.
		unlockedMaps++;
		PlayerPrefs.SetInt("UnlockedMaps", unlockedMaps);
		maps[currentMap].transform.FindChild("Lock").gameObject.SetActive(false);
		playButton.interactable = true;
		coin-= price;
		coinText.text = "Coins : " + coin.ToString();
		areYouSurePanel.SetActive(false);
		SIS.DBManager.SetFunds("Coin",coin);
		price = 0;
	}

	//Mode buttons
	public void PrevMode(){
		modes[currentMode].SetActive(false);
		// Wraps the mode index; Play saves the final value under "Mode".
		if(currentMode > 0){
			modes[currentMode - 1].SetActive(true);
			currentMode--;
		}
		else{
			modes[modes.Length -1].SetActive(true);
			currentMode = modes.Length -1;
		}
	}
	
	public void NextMode(){
		modes[currentMode].SetActive(false);
		if(currentMode < modes.Length - 1){
			modes[currentMode + 1].SetActive(true);
			currentMode ++;
		}
		else{
			modes[0].SetActive(true);
			currentMode = 0;
		}
	}
	//Weather buttons
	public void PrevWeather(){
		weather[currentWeather].SetActive(false);
		// Wraps the weather index in the same way as the mode picker.
		if(currentWeather > 0){
			weather[currentWeather - 1].SetActive(true);
			currentWeather --;
		}
		else{
			weather[weather.Length -1].SetActive(true);
			currentWeather = weather.Length -1;
		}
	}
	
	public void NextWeather(){
		weather[currentWeather].SetActive(false);
		if(currentWeather < weather.Length - 1){
			weather[currentWeather + 1].SetActive(true);
			currentWeather ++;
		}
		else{
			weather[0].SetActive(true);
			currentWeather = 0;
		}
	}

	public void AddAmmo(int num){
		// The confirmation text is written by CoinAmmo, which reads preAmmo, so this call has to
		// come first.
		preAmmo = num;

		primaryBuyButton.SetActive(false);
		secondaryBuyButton.SetActive(false);
		mapBuyButton.SetActive(false);
		ammoBuyButton.SetActive(true);
		
		areYouSurePanel.SetActive(true);
	}

	public void CoinAmmo(int coin2){
		preCoin = coin2;
		if(coin >= coin2){
			ammoBuyButton.GetComponent<Button>().interactable = true;
			// A price of 100000 or more is shown as the infinity-ammo offer. For example, 100000
			// gives the "infinity ammo" wording.
			if(coin2 < 100000){
				confirmationtext.text = "Would you like to buy " + preAmmo.ToString() + 
					" ammo for " + coin2.ToString() + " Coins?";
			}else{
			confirmationtext.text = "Would you like to buy infinity ammo for " + 
				coin2.ToString() + " Coins?";
			}

		}
		else{
			// Disables confirmation when coins are short, so YesAtConfirm cannot be reached from
			// this dialog.
			ammoBuyButton.GetComponent<Button>().interactable = false;
			confirmationtext.text = "Not enough coin";
		}

	}

	public void YesAtConfirm(){
		areYouSurePanel.SetActive(false);
		// Adds the pending ammo and subtracts the pending coin cost; neither pending value is
		// reset here.
		totalAmmo += preAmmo;
		coin -= preCoin;
		// When BuyInfinityAmmo has already set the key, the label shows Infinity and the infinity
		// purchase is disabled.
		if(PlayerPrefs.HasKey("InfinityAmmo")){
			ammotext.text = "Ammo : Infinity";
			infinityAmmoButton.interactable = false;
		}
		else
			ammotext.text = "Ammo : " + totalAmmo;
		coinText.text = "Coins : " + coin;
		PlayerPrefs.SetInt("Ammo",totalAmmo);
		SIS.DBManager.SetFunds("Coin",coin);
	}

	public void BuyInfinityAmmo(){
		// Only the key's presence matters; Start and the result screen check HasKey.
		PlayerPrefs.SetInt("InfinityAmmo",1);
	}

	public void NoAtConfirm(){
		// Clears preAmmo and price but leaves preCoin as it is.
		areYouSurePanel.SetActive(false);
		preAmmo = 0;
		price = 0;
	}

	public void BuyCoinInShop(int num){
		Debug.Log("Bought  "+ num.ToString() +"  Coins");

		// Adds the amount and saves the new balance straight to the funds store.
		coin += num;
		coinText.text = "Coins : " + coin.ToString();
		SIS.DBManager.SetFunds("Coin",coin);
	}

	private void CheckWepStats(){
		// Uses the same stat mapping as ToUpgrade but reads the in-memory indices, so it reflects
		// unsaved cycling.
		if(currentWep1 == 0){
			wep1AttackSlider.value = laserBeam.attackSpeed;
			wep1DamageSlider.value = laserBeam.damage;
		}
		else if (currentWep1 == 1){
			wep1AttackSlider.value = minigun.attackSpeed;
			wep1DamageSlider.value = minigun.damage;
		}
		else if (currentWep1 == 2){
			wep1DamageSlider.value = freezeLaser.damage;
			wep1AttackSlider.value = freezeLaser.attackSpeed;
		}
		else if (currentWep1 == 3){
			wep1DamageSlider.value = vampirLaser.damage;
			wep1AttackSlider.value = vampirLaser.attackSpeed;
		}
		if(currentWep2 == 0){
			wep2AttackSlider.value = 0;
			wep2DamageSlider.value = 0;
		}
		else if (currentWep2 == 1){
			wep2AttackSlider.value = rocket.attackSpeed;
			wep2DamageSlider.value = rocket.damage;
		}
		else if (currentWep2 == 2){
			wep2AttackSlider.value = rocketCC.attackSpeed;
			wep2DamageSlider.value = rocketCC.damage;
		}
		else if (currentWep2 == 3){
			wep2DamageSlider.value = rocketFollow.damage;
			wep2AttackSlider.value = rocketFollow.attackSpeed;
		}
	}

	public void MusicButton(){
		// The Toggle has already changed when this runs, so isOn is the new state. Camera.main
		// needs an AudioSource.
		if(music.isOn){
			PlayerPrefs.SetInt("Music", 1);
			Camera.main.GetComponent<AudioSource>().mute = false;
			music.isOn = true;
			Debug.Log("music ON");
		}
		else{
			PlayerPrefs.SetInt("Music", 0);
			Camera.main.GetComponent<AudioSource>().mute = true;
			music.isOn = false;
			Debug.Log("music OFF");
		}

	}

	public void SoundButton(){
		// AudioListener.volume is global, so this setting affects every sound in the scene.
		if(sound.isOn){
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("Sound", 1);
			sound.isOn = true;
			Debug.Log("suond ON");
		}
		else{
			AudioListener.volume = 0;
			PlayerPrefs.SetInt("Sound", 0);
			sound.isOn = false;
			Debug.Log("suond OFF");
		}
	}

	/// <summary>
	/// Saves the flag only; CheckSettings reads it back into the toggle.
	/// </summary>
	public void AutoGas(bool toggle){
		if(toggle){
			PlayerPrefs.SetInt("AutoGas", 1);
			Debug.Log("AutoGas On");
		}
		else{
			PlayerPrefs.SetInt("AutoGas", 0);
			Debug.Log("AutoGas Off");
		}
	}

	public void ControlSettings(int num){
		// Only 1 and 2 are handled, and the two toggles are set so that they are never both on;
		// any other value changes nothing.
		if(num == 1){
			PlayerPrefs.SetInt("Control", 1);
			control1.isOn = true;
			control2.isOn = false;
		}

		else if (num == 2){
			PlayerPrefs.SetInt("Control", 2);
			control1.isOn = false;
			control2.isOn = true;
		}
	}
	public void NextGraph(){
		// The label text holds the current state, so it must match these strings exactly. The
		// saved value is the quality level plus one (1 to 4 for levels 0 to 3), and Fantastic is
		// the top, so nothing follows it.
		if(qualityText.text == "Low"){
			qualityText.text = "Medium";
			PlayerPrefs.SetInt("Quality", 2);
			QualitySettings.SetQualityLevel(1);
		}
		else if(qualityText.text == "Medium"){
			qualityText.text = "High";
			PlayerPrefs.SetInt("Quality", 3);
			QualitySettings.SetQualityLevel(2);
		}
		else if(qualityText.text == "High"){
			qualityText.text = "Fantastic";
			PlayerPrefs.SetInt("Quality", 4);
			QualitySettings.SetQualityLevel(3);
		}
	}
	public void PrevGraph(){
		// Steps down one level; Low is the bottom, so nothing follows it.
		if(qualityText.text == "Medium"){
			qualityText.text = "Low";
			PlayerPrefs.SetInt("Quality", 1);
			QualitySettings.SetQualityLevel(0);
		}
		else if(qualityText.text == "High"){
			qualityText.text = "Medium";
			PlayerPrefs.SetInt("Quality", 2);
			QualitySettings.SetQualityLevel(1);
		}
		else if(qualityText.text == "Fantastic"){
			qualityText.text = "High";
			PlayerPrefs.SetInt("Quality", 3);
			QualitySettings.SetQualityLevel(2);
		}
	}

	public void NextDiff(){
		// Difficulty is saved as 1 to 3 (Easy, Medium, Hard); these steps stop at Hard and at
		// Easy.
		if(difficultyText.text == "Easy"){
			difficultyText.text = "Medium";
			PlayerPrefs.SetInt("Diff", 2);
		}
		else if(difficultyText.text == "Medium"){
			difficultyText.text = "Hard";
			PlayerPrefs.SetInt("Diff", 3);
		}
	}
	public void PrevDiff(){
		if(difficultyText.text == "Medium"){
			difficultyText.text = "Easy";
			PlayerPrefs.SetInt("Diff", 1);
		}
		else if(difficultyText.text == "Hard"){
			difficultyText.text = "Medium";
			PlayerPrefs.SetInt("Diff", 2);
		}
	}

	private void CheckSettings(){
		//For first time use settings
		if(!PlayerPrefs.HasKey("Music")){
			PlayerPrefs.SetInt("Music", 1);
		}
		if(!PlayerPrefs.HasKey("Sound")){
			PlayerPrefs.SetInt("Sound", 1);
		}

		//Sound and Music settings
		if(PlayerPrefs.GetInt("Music", 0) == 0){
			Camera.main.GetComponent<AudioSource>().mute = true;
			music.isOn = false;
		}
		else{
			Camera.main.GetComponent<AudioSource>().mute = false;
			music.isOn = true;
		}
		if(PlayerPrefs.GetInt("Sound", 0) == 0){
			AudioListener.volume = 0;
			sound.isOn = false;
		}
		else{
			AudioListener.volume = 1;
			sound.isOn = true;
		}
		if(PlayerPrefs.GetInt("AutoGas", 0) == 0){
			autoGas.isOn = false;
		}
		else{
			autoGas.isOn = true;
		}

		// A missing quality setting is saved as 1, which applies Low, quality level 0.
		if(!PlayerPrefs.HasKey("Quality")){
			PlayerPrefs.SetInt("Quality", 1);
		}


		//Graphics settings
		if(PlayerPrefs.GetInt("Quality", 1) == 1){
			qualityText.text = "Low";
			QualitySettings.SetQualityLevel(0);
		}
		else if(PlayerPrefs.GetInt("Quality", 1) == 2){
			qualityText.text = "Medium";
			QualitySettings.SetQualityLevel(1);
		}
		else if(PlayerPrefs.GetInt("Quality", 1) == 3){
			qualityText.text = "High";
			QualitySettings.SetQualityLevel(2);
		}
		else if(PlayerPrefs.GetInt("Quality", 1) == 4){
			qualityText.text = "Fantastic";
			QualitySettings.SetQualityLevel(3);
		}

		// A saved value outside 1 to 3 leaves the difficulty label as it was.
		if(PlayerPrefs.GetInt("Diff", 1) == 1){
			difficultyText.text = "Easy";
		}
		else if(PlayerPrefs.GetInt("Diff", 1) == 2){
			difficultyText.text = "Medium";
		}
		else if(PlayerPrefs.GetInt("Diff", 1) == 3){
			difficultyText.text = "Hard";

		}

		//Controller settings

		ControlSettings(PlayerPrefs.GetInt("Control", 1));
	}

	private void CheckLevel(){
		xperience = PlayerPrefs.GetInt("XP", 0);
		// The first matching band wins, so XP exactly on a threshold stays in the lower level:
		// 5000 gives level 1 and 5001 gives level 2. Above lvl5 the level is always 6.
		if(xperience <= lvl1){
			// The range is set before the value so the slider does not clamp the value to the
			// previous range.
			xpSlider.minValue = 0;
			xpSlider.maxValue = lvl1;
			xpSlider.value = xperience;
			xpText.text = "XP : Lvl.1";
			level = 1;
		}
		else if(xperience >= lvl1 && xperience <= lvl2){
			xpSlider.minValue = lvl1;
			xpSlider.maxValue = lvl2;
			xpSlider.value = xperience;
			xpText.text = "XP : Lvl.2";
			level = 2;
		}
		else if(xperience >= lvl2 && xperience <= lvl3){
			xpSlider.minValue = lvl2;
			xpSlider.maxValue = lvl3;
			xpSlider.value = xperience;
			level = 3;
			xpText.text = "XP : Lvl.3";
		}
		else if(xperience >= lvl3 && xperience <= lvl4){
			xpSlider.minValue = lvl3;
			xpSlider.maxValue = lvl4;
			xpSlider.value = xperience;
			xpText.text = "XP : Lvl.4";
			level = 4;
		}
		else if(xperience >= lvl4 && xperience <= lvl5){
			xpSlider.minValue = lvl4;
			xpSlider.maxValue = lvl5;
			xpSlider.value = xperience;
			xpText.text = "XP : Lvl.5";
			level = 5;
		}
		else if(xperience >= lvl5){
			// XP above lvl6 still reports level 6, and the slider clamps its value to 500000.
			xpSlider.minValue = lvl5;
			xpSlider.maxValue = lvl6;
			xpSlider.value = xperience;
			xpText.text = "XP : Lvl.6";
			level = 6;
		}
	}
	//Weapon values update
	private void UpdateWeapons(){
		// Each weapon starts with attack speed 1 and damage 1 until an upgrade saves new values
		// under these keys.
		laserBeam = new MyWeapon(PlayerPrefs.GetFloat("laserBeamAS", 1), PlayerPrefs.GetInt("laserBeamD", 1));
		minigun = new MyWeapon(PlayerPrefs.GetFloat("minigunAS", 1), PlayerPrefs.GetInt("minigunD", 1));
		freezeLaser = new MyWeapon(PlayerPrefs.GetFloat("freezeLaserAS", 1), PlayerPrefs.GetInt("freezeLaserD", 1));
		vampirLaser = new MyWeapon(PlayerPrefs.GetFloat("vampirLaserAS", 1), PlayerPrefs.GetInt("vampirLaserD", 1));

		rocket = new MyWeapon(PlayerPrefs.GetFloat("rocketAS", 1), PlayerPrefs.GetInt("rocketD", 1));
		rocketCC = new MyWeapon(PlayerPrefs.GetFloat("rocketCCAS", 1), PlayerPrefs.GetInt("rocketCCD", 1));
		rocketFollow = new MyWeapon(PlayerPrefs.GetFloat("rocketFollowAS", 1), PlayerPrefs.GetInt("rocketFollowD", 1));
	}

	/// <summary>
	/// A mutable pair of stats: the Add methods change it in place, and the sliders read it.
	/// </summary>
	public class MyWeapon{
		public float attackSpeed;
		public int damage;
		
		public MyWeapon(float aS, int dam){
			attackSpeed = aS;
			damage = dam;
		}
	}
}

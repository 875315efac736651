/*
 * Runs one race round in Unity. Awake reads the saved mode, difficulty, weapon choices and upgrade
 * levels from PlayerPrefs, routes AI cars onto waypoint paths and tunes the player's weapons.
 * Start then picks the world and holds the game frozen at time scale 0 until Resume. During play
 * its public methods advance checkpoints, add score and end the round. Win and Lose defer to
 * DelayedWin and DelayedLose, which share the once flag so coins and XP are paid a single time
 * before the game freezes again. The plan array maps checkpoint numbers to path indices, and
 * paths, wpParticles and wpParticlesRed are all indexed by those path indices.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Four world roots are expected, because Start indexes 0 to 3 directly and shows only the one
    /// matching the Levels pref.
    /// </summary>
    public GameObject[] worldsPrefabs;
    /// <summary>
    /// Parallel to worldsPrefabs; skyboxes[i] is applied when world i is shown.
    /// </summary>
    public Material[] skyboxes;

    /// <summary>
    /// Shown only when a secondary weapon is chosen (Wep2 not 0) and hidden otherwise.
    /// </summary>
    public GameObject[] secondaryWeaponGUI;

    /// <summary>
    /// Camera mount points cycled by ChangeCamera; at least three are needed because the index runs
    /// from 0 to 2.
    /// </summary>
    public Transform[] cameras;
    private int currentcamera = 0;

    /// <summary>
    /// Checkpoint paths. In mode 1 there must be at least five entries so the distinct picks in
    /// SettingUpGame can finish, and no more than eleven, the size of canGan.
    /// </summary>
    public cyrivan.AVK.WaypointPath[] paths;
    /// <summary>
    /// The single long route every AI car follows in mode 2; it is hidden in modes 0 and 1.
    /// </summary>
    public cyrivan.AVK.WaypointPath pathLong;
    /// <summary>
    /// Checkpoint markers indexed by path index, parallel to paths; wpParticlesRed holds the
    /// alternate marker that ChangeParticleColor swaps in.
    /// </summary>
    public GameObject[] wpParticles;
    public GameObject[] wpParticlesRed;

    /// <summary>
    /// Refilled from the Cars tag by FindNewCheckPoint, ChechCarsNumber and the mode 2 setup.
    /// destroySlowCars walks this cached array, so it can hold cars destroyed since the refresh,
    /// which compare equal to null.
    /// </summary>
    public GameObject[] cars;

    /// <summary>
    /// Ordered path indices, one per checkpoint: plan[num] is the path for checkpoint num. Mode 1
    /// builds five distinct entries.
    /// </summary>
    public int[] plan;
    /// <summary>
    /// One flag per path, cleared when SettingUpGame puts that path into plan so no path repeats.
    /// </summary>
    public bool[] canGan;

    public GameObject[] primaryWeapons;
    public GameObject[] secondaryWeapons;
    public GameObject[] priProjectilePrefab;
    public GameObject[] secProjectilePrefab;

    //Panels
    public GameObject dinamicPanel;
    public GameObject bannerPanel;
    public GameObject arrowControlPanel;
    public GameObject arrowControlAGPanel;
    public GameObject tiltControlPanel;
    public GameObject tiltControlAGPanel;
    public GameObject loadingPanel;
    public GameObject tapToStartPanel;
    public GameObject controlPanel;
    public GameObject topPanel;
    public GameObject backGroundPanel;
    public GameObject winPanel;
    public GameObject losePanel;
    public GameObject pausePanel;
    public GameObject roundOverPanel;

    public GameObject checkPointPopup;
    public Text checkpointsWonOverText;
    public Text winPercentage;

    //Cars Properties
    private cyrivan.AVK.AggressivePathFollowerAI ai;
    /// <summary>
    /// Path index last picked by FindNewCheckPoint; mode 1 uses it as the first plan entry.
    /// </summary>
    public int currentPath;
    private GameObject player;

    public Text scoreText;
    /// <summary>
    /// Points earned this round; at round end they are added to the saved coin balance and to XP.
    /// </summary>
    private int ingameScore;
    public int score;
    private int exp;

    public int number;
    public int checkPointsWon;
    public int checkPointsReached;
    public Text checkPointsReachedText;

    //My Weapon+++++++++++++++++++++++++++++++++++++++++++++++
    public class MyWeapon
    {
        /// <summary>
        /// Multiplier on the weapon's base fire rate, read from the matching AS pref (default 1).
        /// </summary>
        public float attackSpeed;
        /// <summary>
        /// Upgrade level added onto base damage, read from the matching D pref (default 1).
        /// </summary>
        public int damage;

        public MyWeapon(float aS, int dam)
        {
            attackSpeed = aS;
            damage = dam;
        }
    }

    public GameObject weaponLaserBeam;
    public GameObject weaponminiGun;
    public GameObject weaponVampire;
    public GameObject weaponFreeze;
    public GameObject weaponRocket;
    public GameObject weaponCC;

    public MyWeapon laserBeam;
    public MyWeapon minigun;
    public MyWeapon freezeLaser;
    public MyWeapon vampirLaser;
    public MyWeapon rocket;
    public MyWeapon rocketCC;
    public MyWeapon rocketFollow;

    /// <summary>
    /// Starts true with each scene load, so a Restart allows a fresh payout.
    /// </summary>
    private bool once = true;
    /// <summary>
    /// Cleared at once by Lose, and by DelayedWin after its delay.
    /// </summary>
    public bool alive = true;

    /// <summary>
    /// Saved to the Ammo pref on pause and at round end; SettingUpGame overwrites this default.
    /// </summary>
    public int ammo = 100;
    private void Awake()
    {
        // Runs first so the player reference, checkpoint paths and weapon stats are in place
        // before Start runs.
        SettingUpGame();

        // When ads are removed, the dynamic panel's animator plays its NoAdAnim trigger.
        if (PlayerPrefs.GetInt("NoAd", 0) == 1)
        {
            dinamicPanel.GetComponent<Animator>().SetTrigger("NoAdAnim");
        }

        // Control 1 means arrow buttons and any other value means tilt; AutoGas picks the auto-gas
        // variant. Exactly one of the four control panels ends up active.
        if (PlayerPrefs.GetInt("Control", 1) == 1)
        {
            if (PlayerPrefs.GetInt("AutoGas", 0) == 0)
            {
                arrowControlPanel.SetActive(true);
                arrowControlAGPanel.SetActive(false);
                tiltControlPanel.SetActive(false);
                tiltControlAGPanel.SetActive(false);
            }
            else
            {
                arrowControlPanel.SetActive(false);
                arrowControlAGPanel.SetActive(true);
                tiltControlPanel.SetActive(false);
                tiltControlAGPanel.SetActive(false);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("AutoGas", 0) == 0)
            {
                arrowControlPanel.SetActive(false);
                arrowControlAGPanel.SetActive(false);
                tiltControlPanel.SetActive(true);
                tiltControlAGPanel.SetActive(false);
            }
            else
            {
                arrowControlPanel.SetActive(false);
                arrowControlAGPanel.SetActive(false);
                tiltControlPanel.SetActive(false);
                tiltControlAGPanel.SetActive(true);
            }
        }
    }

    void Start()
    {
        // Values 0 to 3 pick a world; any other value leaves all four hidden and the skybox
        // unchanged.
        int world = PlayerPrefs.GetInt("Levels", 0);

        // All worlds are hidden first so only the chosen one stays active.
        worldsPrefabs[0].SetActive(false);
        worldsPrefabs[1].SetActive(false);
        worldsPrefabs[2].SetActive(false);
        worldsPrefabs[3].SetActive(false);

        switch (world)
        {
            case (0):
                worldsPrefabs[0].SetActive(true);
                RenderSettings.skybox = skyboxes[0];
                break;
            case (1):
                worldsPrefabs[1].SetActive(true);
                RenderSettings.skybox = skyboxes[1];
                break;
            case (2):
                worldsPrefabs[2].SetActive(true);
                RenderSettings.skybox = skyboxes[2];
                break;
            case (3):
                worldsPrefabs[3].SetActive(true);
                RenderSettings.skybox = skyboxes[3];
                break;
            default:
                break;
        }

        // Music is read without a default, so an absent key reads as 0 and mutes the camera's
        // music source.
        if (PlayerPrefs.GetInt("Music") == 0)
        {

            Camera.main.GetComponent<AudioSource>().mute = true;
        }
        else
        {
            Camera.main.GetComponent<AudioSource>().mute = false;
        }

        loadingPanel.SetActive(false);
        // Time stays frozen until Resume, which hides the tap-to-start panel and sets the scale
        // back to 1.
        Time.timeScale = 0.0f;
        topPanel.SetActive(false);
        controlPanel.SetActive(false);
        tapToStartPanel.SetActive(true);

    }

    //Button Functions
    public void Pause()
    {
        // Silences all audio through the global listener volume; Resume restores it from the Sound
        // pref.
        AudioListener.volume = 0.0f;
        backGroundPanel.SetActive(true);
        pausePanel.SetActive(true);
        // Ammo is saved on pause, because Restart and BackToMain do not save it themselves.
        PlayerPrefs.SetInt("Ammo", ammo);

        controlPanel.SetActive(false);
        Time.timeScale = 0;
    }

    public void Resume()
    {
        // Sound defaults to 0 here, so with no saved key Resume leaves audio silent.
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
            AudioListener.volume = 0.0f;
        }
        else
        {
            AudioListener.volume = 1f;
        }
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        backGroundPanel.SetActive(false);
        tapToStartPanel.SetActive(false);
        topPanel.SetActive(true);
        controlPanel.SetActive(true);
    }

    public void Restart()
    {

        // An interstitial is shown unless the NoAd pref is 1.
        if (PlayerPrefs.GetInt("NoAd", 0) == 0)
        {
            Ads.GetInstance().ShowInterstitial();
        }

        // Time scale is global and survives the scene load; Pause, DelayedWin and DelayedLose all
        // leave it at 0.
        Application.LoadLevel(Application.loadedLevel);
        Time.timeScale = 1;
        loadingPanel.SetActive(true);
    }

    public void BackToMain()
    {
        // Unfreezes time before loading the menu, since Time.timeScale carries over between
        // scenes.
        Time.timeScale = 1;

        if (PlayerPrefs.GetInt("NoAd", 0) == 0)
        {
            Ads.GetInstance().ShowInterstitial();
        }

        Application.LoadLevel("Menu");
        loadingPanel.SetActive(true);
    }

    public void ChangeCamera()
    {
        // Cycles 0, 1, 2, 0: starting from 0, the first call moves to camera 1 and the third
        // returns to camera 0.
        currentcamera++;
        if (currentcamera > 2)
            currentcamera = 0;

        // The main camera is moved to the mount's pose; no second camera is enabled.
        Camera.main.transform.position = cameras[currentcamera].position;
        Camera.main.transform.rotation = cameras[currentcamera].rotation;
    }

    //WayPoint/////////////////////////////////////////////////////////
    public void FindNewCheckPoint()
    {
        // All markers are hidden first; the picked path's marker is shown again only if at least
        // one car has the path-follower AI.
        foreach (GameObject go in wpParticles)
        {
            go.SetActive(false);
        }

        cars = GameObject.FindGameObjectsWithTag("Cars");
        // With int arguments Random.Range excludes the upper bound, so this yields a valid index
        // from 0 to paths.Length - 1.
        currentPath = UnityEngine.Random.Range(0, paths.Length);
        paths[currentPath].gameObject.GetComponent<MyWayPointScript>().canGenerate = true;
        // Every tagged car with a path-follower AI in its hierarchy is pointed at the picked path.
        foreach (GameObject ene in cars)
        {
            if (ene.GetComponentInChildren<cyrivan.AVK.AggressivePathFollowerAI>() != null)
            {
                ai = ene.GetComponentInChildren<cyrivan.AVK.AggressivePathFollowerAI>();
                ai.path = paths[currentPath];
                paths[currentPath].GetComponent<MyWayPointScript>().canGenerate = true;
                wpParticles[currentPath].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Routes enemy onto the path for checkpoint num, stamps that path's script with the checkpoint
    /// number and shows its marker. Reaching the last plan index ends the round: the car named
    /// AssaultBuggyPlayer wins, and any other car makes the player lose. With five entries, num 4
    /// routes to paths[plan[4]] and then calls Win or Lose.
    /// </summary>
    public void FindNewCheckPointOneByOne(GameObject enemy, int num)
    {
        // For num at or past plan.Length the method does nothing.
        if (num < plan.Length)
        {
            if (enemy.GetComponent<cyrivan.AVK.AggressivePathFollowerAI>() != null)
            {
                ai = enemy.GetComponentInChildren<cyrivan.AVK.AggressivePathFollowerAI>();
                ai.path = paths[plan[num]];
            }
            paths[plan[num]].GetComponent<MyWayPointScript>().ID = num;
            wpParticles[plan[num]].SetActive(true);
        }

        if (num == plan.Length - 1)
        {
            // The player is told apart from AI cars by its object name, the same name
            // SettingUpGame looks up.
            if (enemy.name == "AssaultBuggyPlayer")
            {
                Win();
            }
            else
            {
                Lose();
            }

        }

    }

    /// <summary>
    /// Swaps checkpoint num's normal marker for its red one; num is a checkpoint number, mapped
    /// through plan to a path index.
    /// </summary>
    public void ChangeParticleColor(int num)
    {
        wpParticles[plan[num]].SetActive(false);
        wpParticlesRed[plan[num]].SetActive(true);
    }

    /// <summary>
    /// Refreshes the car list. In any mode except 2 the round is won once no tagged cars remain;
    /// Mode defaults to 1 when unset.
    /// </summary>
    public void ChechCarsNumber()
    {
        cars = GameObject.FindGameObjectsWithTag("Cars");
        if (PlayerPrefs.GetInt("Mode", 1) != 2 && cars.Length == 0)
        {
            Win();
        }
    }

    public void DeleteCheckPoint(int num)
    {
        wpParticles[plan[num]].SetActive(false);
    }

    /// <summary>
    /// Adds num to the round score and updates the on-screen text; a negative num lowers it.
    /// </summary>
    public void GetScore(int num)
    {
        ingameScore += num;
        scoreText.text = ingameScore.ToString();
    }

    public void CheckPointDisplayer()
    {
        // The total is fixed at 5, matching the five checkpoints in plan.
        checkPointsReachedText.text = checkPointsReached.ToString() + "/5";
    }

    public void Win()
    {
        // Invoke runs on scaled time, so the half-second delay only passes while the game is not
        // frozen.
        Invoke("DelayedWin", 0.5f);
    }

    /// <summary>
    /// Pays out the coins at most once per round, as DelayedLose does: once is cleared by the first
    /// of the two to run. XP is credited equal to ingameScore.
    /// </summary>
    void DelayedWin()
    {
        if (!once)
        {
            return;
        }
        once = false;
        AudioListener.volume = 0.0f;
        alive = false;
        PlayerPrefs.SetInt("Ammo", ammo);
        controlPanel.SetActive(false);
        backGroundPanel.SetActive(true);

        // Mode 0 shows the round-over summary with the share of five checkpoints won, so 3 won
        // gives 3/5 and 60%. Other modes show the win panel.
        if (PlayerPrefs.GetInt("Mode") == 0)
        {
            roundOverPanel.SetActive(true);
            checkpointsWonOverText.text = checkPointsWon.ToString() + "/" + 5;
            winPercentage.text = ((checkPointsWon / 5F) * 100).ToString("F0") + "%";
        }
        else
        {
            winPanel.SetActive(true);
        }
        // Coins are read and written through SIS.DBManager, while XP lives in PlayerPrefs. For
        // example, 200 coins and an ingameScore of 35 give 235 coins and add 35 XP.
        score = SIS.DBManager.GetFunds("Coin");
        score += ingameScore;

        exp = ingameScore;
        SIS.DBManager.SetFunds("Coin", score);
        PlayerPrefs.SetInt("XP", PlayerPrefs.GetInt("XP", 0) + exp);

        // Freezes the game behind the result panel; Restart or BackToMain set the time scale back
        // to 1.
        Time.timeScale = 0.0f;

    }

    public void Lose()
    {
        alive = false;
        // alive is cleared at once, while the result screen waits one second of scaled time.
        Invoke("DelayedLose", 1);
    }

    /// <summary>
    /// Works like DelayedWin, but outside mode 0 it shows the lose panel, and it leaves alive alone
    /// because Lose has already cleared it.
    /// </summary>
    public void DelayedLose()
    {
        if (!once)
        {
            return;
        }
        once = false;
        AudioListener.volume = 0.0f;
        controlPanel.SetActive(false);
        PlayerPrefs.SetInt("Ammo", ammo);

        score = SIS.DBManager.GetFunds("Coin");
        score += ingameScore;
        exp = ingameScore;
        SIS.DBManager.SetFunds("Coin", score);
        PlayerPrefs.SetInt("XP", PlayerPrefs.GetInt("XP", 0) + exp);

        backGroundPanel.SetActive(true);
        // Mode is read without a default here, so an unset key counts as mode 0.
        if (PlayerPrefs.GetInt("Mode") == 0)
        {
            roundOverPanel.SetActive(true);
            checkpointsWonOverText.text = checkPointsWon.ToString() + "/" + 5;
            winPercentage.text = ((checkPointsWon / 5F) * 100).ToString("F0") + "%";
        }
        else
        {
            losePanel.SetActive(true);
        }
        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// Sets health to 0 on every car, and on the player, whose MyOptions.check flag is set for the
    /// path of checkpoint num. For example, plan[2] = 7 tests check[7].
    /// </summary>
    public void destroySlowCars(int num)
    {
        int n = plan[num];
        // Works on the cars array from the last refresh; Unity objects destroyed since then
        // compare equal to null and are skipped.
        for (int i = 0; i < cars.Length; i++)
        {
            if (cars[i] != null)
            {
                if (cars[i].GetComponent<MyOptions>().check[n] == true)
                {
                    cars[i].GetComponent<cyrivan.AVK.Entity>().mHealth = 0;
                }
            }

        }
        // The player is checked separately through the reference SettingUpGame found by name.
        if (player.GetComponent<MyOptions>().check[n])
        {
            player.GetComponent<cyrivan.AVK.Entity>().mHealth = 0;
        }
    }

    private void OnDestroy()
    {
        // Cancels any DelayedLose still pending from Lose.
        CancelInvoke("DelayedLose");
    }

    public void ReloadWeapons()
    {
    }

    /// <summary>
    /// Reads the saved mode, ammo, weapon choices, upgrade levels and difficulty and applies them
    /// to the scene. Mode 0 uses one random checkpoint path with the counter shown. Mode 1 plans
    /// five distinct checkpoint paths. Mode 2 puts all AI cars on pathLong and hides the markers
    /// and the camera's Arrow child.
    /// </summary>
    private void SettingUpGame()
    {

        // Looked up by name; destroySlowCars and the difficulty setup below depend on this
        // reference.
        player = GameObject.Find("AssaultBuggyPlayer");

        if (PlayerPrefs.GetInt("Mode", 1) == 0)
        {
            FindNewCheckPoint();
            pathLong.gameObject.SetActive(false);
            checkPointsReachedText.gameObject.SetActive(true);

        }
        else if (PlayerPrefs.GetInt("Mode", 1) == 1)
        {
            FindNewCheckPoint();

            checkPointsReachedText.gameObject.SetActive(false);

            // The first checkpoint is the path FindNewCheckPoint already assigned; -1 marks the
            // slots the loop below fills.
            plan = new int[5] { currentPath, -1, -1, -1, -1 };
            paths[plan[0]].GetComponent<MyWayPointScript>().ID = 0;

            canGan = new bool[11] { true, true, true, true, true, true, true, true, true, true, true };

            canGan[currentPath] = false;

            // Draws random paths until an unused one turns up. With 8 paths and currentPath 3,
            // plan might become {3, 6, 0, 7, 2}, each entry marked used as it is taken.
            for (int i = 1; i < plan.Length; i++)
            {
                int randomPath = UnityEngine.Random.Range(0, paths.Length);
                while (canGan[randomPath] == false)
                {
                    randomPath = UnityEngine.Random.Range(0, paths.Length);
                }

                plan[i] = randomPath;
                canGan[randomPath] = false;
            }
            pathLong.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Mode", 1) == 2)
        {

            foreach (GameObject go in wpParticles)
            {
                go.SetActive(false);
            }
            checkPointsReachedText.gameObject.SetActive(false);

            cars = GameObject.FindGameObjectsWithTag("Cars");
            foreach (GameObject ene in cars)
            {
                if (ene.GetComponentInChildren<cyrivan.AVK.AggressivePathFollowerAI>() != null)
                {
                    ai = ene.GetComponentInChildren<cyrivan.AVK.AggressivePathFollowerAI>();
                    ai.path = pathLong;
                    // Sits inside the loop, so the Arrow is hidden only when some car has the AI.
                    Camera.main.transform.FindChild("Arrow").gameObject.SetActive(false);
                }
            }
        }

        // Only the key's presence matters; its stored value is never read.
        if (PlayerPrefs.HasKey("InfinityAmmo"))
        {
            ammo = 999999;
        }
        else
        {
            // Without a saved count the player starts with 1000.
            ammo = PlayerPrefs.GetInt("Ammo", 1000);
        }


        //take stats
        laserBeam = new MyWeapon(PlayerPrefs.GetFloat("laserBeamAS", 1f), PlayerPrefs.GetInt("laserBeamD", 1));
        minigun = new MyWeapon(PlayerPrefs.GetFloat("minigunAS", 1f), PlayerPrefs.GetInt("minigunD", 1));
        freezeLaser = new MyWeapon(PlayerPrefs.GetFloat("freezeLaserAS", 1f), PlayerPrefs.GetInt("freezeLaserD", 1));
        vampirLaser = new MyWeapon(PlayerPrefs.GetFloat("vampirLaserAS", 1f), PlayerPrefs.GetInt("vampirLaserD", 1));
        rocket = new MyWeapon(PlayerPrefs.GetFloat("rocketAS", 1f), PlayerPrefs.GetInt("rocketD", 1));
        rocketCC = new MyWeapon(PlayerPrefs.GetFloat("rocketCCAS", 1f), PlayerPrefs.GetInt("rocketCCD", 1));
        rocketFollow = new MyWeapon(PlayerPrefs.GetFloat("rocketFollowAS", 1f), PlayerPrefs.GetInt("rocketFollowD", 1));

        // Take chosen weapons
        int choosedPrimary = PlayerPrefs.GetInt("Wep1");
        // Wep1 indexes primaryWeapons and priProjectilePrefab; Wep2 indexes secondaryWeapons and
        // secProjectilePrefab, with 0 meaning no secondary weapon.
        int choosedSecondary = PlayerPrefs.GetInt("Wep2");

        // Difficulty narrows the turret's turning range: 1 allows 180, 2 allows 120 and 3 allows
        // 90. Other values leave the turret's own limit.
        if (PlayerPrefs.GetInt("Diff", 1) == 1)
        {
            player.GetComponentInChildren<cyrivan.AVK.GunRocketTurretController>().turretTurnAngleMax = 180;
        }
        else if (PlayerPrefs.GetInt("Diff", 1) == 2)
        {
            player.GetComponentInChildren<cyrivan.AVK.GunRocketTurretController>().turretTurnAngleMax = 120;
        }
        else if (PlayerPrefs.GetInt("Diff", 1) == 3)
        {
            player.GetComponentInChildren<cyrivan.AVK.GunRocketTurretController>().turretTurnAngleMax = 90;
        }

        // Deactivate unchoosed weapons
        for (int i = 0; i < primaryWeapons.Length; i++)
        {
            // Every primary except the chosen one is switched off; the chosen one keeps whatever
            // active state it already had.
            if (i != choosedPrimary)
            {
                primaryWeapons[i].SetActive(false);
            }
        }

        // Secondary slot 0 is never touched by this loop or the one below; the chosen secondary is
        // switched on explicitly.
        for (int i = 1; i < secondaryWeapons.Length; i++)
        {
            if (i != choosedSecondary)
            {
                secondaryWeapons[i].SetActive(false);
            }
        }
        if (choosedSecondary != 0)
        {
            secondaryWeapons[choosedSecondary].SetActive(true);
        }


        for (int i = 0; i < secondaryWeaponGUI.Length; i++)
        {
            // Wep2 is read again with a default of 0, so an unset key hides the secondary GUI,
            // consistent with choosedSecondary being 0.
            if (PlayerPrefs.GetInt("Wep2", 0) == 0)
            {
                secondaryWeaponGUI[i].SetActive(false);
            }
            else
            {
                secondaryWeaponGUI[i].SetActive(true);
            }

        }

        // Take into account upgrades *weapons*
        if (choosedPrimary == 0)
        {
            // Fire rate is five times the attack-speed multiplier, so the default of 1 gives 5
            // shots per second.
            primaryWeapons[choosedPrimary].GetComponent<cyrivan.AVK.Weapon>().shotsPerSec = laserBeam.attackSpeed * 5f;

            // Values are written to the projectile prefab, so projectiles spawned from it
            // afterwards carry them. At damage level 1 the range is 105 to 155.
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().damageMin = 100 + laserBeam.damage * 5;
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().damageMax = 150 + laserBeam.damage * 5;

            // Critical damage is 1.5 times the normal bounds, truncated by the int cast: 105 gives
            // 157 and 155 gives 232.
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMin = (int)(1.5f * (100 + laserBeam.damage * 5));
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMax = (int)(1.5f * (150 + laserBeam.damage * 5));
        }
        else if (choosedPrimary == 1)
        {
            primaryWeapons[choosedPrimary].GetComponent<cyrivan.AVK.Weapon>().shotsPerSec = minigun.attackSpeed * 5f;

            // Same scheme with larger bases and 10 per level, so level 1 gives 410 to 510.
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().damageMin = 400 + minigun.damage * 10;
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().damageMax = 500 + minigun.damage * 10;

            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMin = (int)(1.5f * (400 + minigun.damage * 10));
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMax = (int)(1.5f * (500 + minigun.damage * 10));

        }
        else if (choosedPrimary == 2)
        {
            primaryWeapons[choosedPrimary].GetComponent<cyrivan.AVK.Weapon>().shotsPerSec = freezeLaser.attackSpeed * 5f;

            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().damageMin = 70 + freezeLaser.damage * 5;
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().damageMax = 150 + freezeLaser.damage * 5;

            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMin = (int)(1.5f * (70 + freezeLaser.damage * 5));
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMax = (int)(1.5f * (150 + freezeLaser.damage * 5));

        }
        else if (choosedPrimary == 3)
        {
            primaryWeapons[choosedPrimary].GetComponent<cyrivan.AVK.Weapon>().shotsPerSec = vampirLaser.attackSpeed * 5f;

            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().damageMin = 70 + vampirLaser.damage * 5;
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().damageMax = 150 + vampirLaser.damage * 5;

            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMin = (int)(1.5f * (70 + vampirLaser.damage * 5));
            priProjectilePrefab[choosedPrimary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMax = (int)(1.5f * (150 + vampirLaser.damage * 5));
        }

        if (choosedSecondary == 1)
        {
            // Secondary fire rate is the multiplier divided by 4, so the default of 1 gives 0.25
            // shots per second, one every four seconds.
            secondaryWeapons[choosedSecondary].GetComponent<cyrivan.AVK.Weapon>().shotsPerSec = rocket.attackSpeed / 4f;

            // At rocket level 1 this gives 3515 to 5015 normal damage and 5272 to 7522 critical.
            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().damageMin = 3500 + rocket.damage * 15;
            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().damageMax = 5000 + rocket.damage * 15;

            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMin = (int)(1.5f * (3500 + rocket.damage * 15));
            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMax = (int)(1.5f * (5000 + rocket.damage * 15));
        }
        else if (choosedSecondary == 2)
        {
            secondaryWeapons[choosedSecondary].GetComponent<cyrivan.AVK.Weapon>().shotsPerSec = rocketCC.attackSpeed / 4f;

            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().damageMin = 2000 + rocketCC.damage * 10;
            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().damageMax = 3400 + rocketCC.damage * 10;

            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMin = (int)(1.5f * (2000 + rocketCC.damage * 10));
            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMax = (int)(1.5f * (3400 + rocketCC.damage * 10));
        }
        else if (choosedSecondary == 3)
        {
            secondaryWeapons[choosedSecondary].GetComponent<cyrivan.AVK.Weapon>().shotsPerSec = rocketFollow.attackSpeed / 4f;

            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().damageMin = 4000 + rocketFollow.damage * 15;
            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().damageMax = 6000 + rocketFollow.damage * 15;

            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMin = (int)(1.5f * (4000 + rocketFollow.damage * 15));
            secProjectilePrefab[choosedSecondary].GetComponent<cyrivan.AVK.Projectile>().criticalDamageMax = (int)(1.5f * (6000 + rocketFollow.damage * 15));
        }

    }
}

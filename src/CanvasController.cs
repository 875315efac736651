/*
 * Turns on-screen button states and device tilt into the shared PlayerInput values each frame, and
 * keeps the health and ammo displays current. UI buttons call the On/Off methods, which set flags;
 * the forward and back methods also write the vertical input at once. Update reads those flags
 * each frame. Awake loads settings: tilt steering when Control is 2, auto throttle when AutoGas is
 * 1, and infinite ammo whenever the InfinityAmmo key exists. While the player is not alive, or has
 * zero health, Update calls Lose on every frame.
 */
using cyrivan.AVK;
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour
{
    public bool moveLeft;
    public bool moveRight;
    public bool moveForward;
    public bool moveBack;
    public bool handBrake;
    public bool ignitionKeyPressed;
    public bool m_handbrakeLock = false;
    public bool canRotate;
    public bool nitro;
    public bool shotPrimary;
    public bool shotSecondary;
    public bool tiltControl;
    public bool autoGas;
    private float steeringTiltLeft;
    private float steeringTiltRight;
    private bool infAmmo;
    [SerializeField] private Slider healthSlider;
    [SerializeField] private Text healthText;
    [SerializeField] private Slider shieldRelativeSlider;
    [SerializeField] private Text xpText;
    [SerializeField] private Text ammoText;
    Entity playerEntity;

    public GameObject player;
    public GameManager gameManager;

    protected virtual void Awake()
    {
        // Only the key's presence matters; its stored value is not read here.
        if (PlayerPrefs.HasKey("InfinityAmmo"))
        {
            infAmmo = true;
        }
        player = GameObject.Find("AssaultBuggyPlayer");
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        if (PlayerPrefs.GetInt("Control", 1) == 2)
        {
            tiltControl = true;
        }
        else
        {
            tiltControl = false;
        }

        if (PlayerPrefs.GetInt("AutoGas", 0) == 1)
        {
            autoGas = true;
        }
        else
        {
            autoGas = false;
        }

        // With infinite ammo, the label is set once here and Update leaves it alone.
        if (infAmmo)
        {
            ammoText.text = "Infinity";
        }
    }
    private void Update()
    {
        if (gameManager.alive)
        {
            if (!infAmmo)
            {
                ammoText.text = gameManager.ammo.ToString();
            }
            if (player.GetComponent<Entity>().mHealth <= 0)
            {
                gameManager.Lose();
            }
            else
            {
                healthSlider.value = player.GetComponent<PlayerEntity>().mHealth;
                // With auto gas, holding back writes nothing here, so the -1 from MoveBackOn stays
                // in force. Without auto gas and with neither button held, the 0 written by the
                // last Off method stays.
                if (autoGas)
                {
                    if (!moveBack)
                    {
                        PlayerInput.vehicleVertical = 1;
                    }
                }
                else if (moveForward)
                {
                    PlayerInput.vehicleVertical = 1;
                }
                else if (moveBack)
                {
                    PlayerInput.vehicleVertical = -1;
                }

                if (tiltControl)
                {
                    // Tilt within ±0.05 counts as level. Beyond that, the steering moves at most
                    // 0.1 per frame toward the tilt, so going from centre to a tilt of -0.6 takes
                    // six frames.
                    if (Input.acceleration.normalized.x < -0.05)
                    {
                        steeringTiltLeft = Input.acceleration.normalized.x;
                        PlayerInput.vehicleHorizontal = Mathf.MoveTowards(PlayerInput.vehicleHorizontal, steeringTiltLeft, 0.1f);
                    }
                    else if (Input.acceleration.normalized.x > 0.05)
                    {
                        steeringTiltRight = Input.acceleration.normalized.x;
                        PlayerInput.vehicleHorizontal = Mathf.MoveTowards(PlayerInput.vehicleHorizontal, steeringTiltRight, 0.1f);
                    }
                    else
                    {
                        // Returning to centre uses a 0.2 step, twice as fast as steering away from
                        // it.
                        PlayerInput.vehicleHorizontal = Mathf.MoveTowards(PlayerInput.vehicleHorizontal, 0, 0.2f);
                    }
                }
                else if (moveLeft)
                {
                    // Button steering is capped at ±0.7, short of the full ±1 range that tilt can
                    // reach.
                    PlayerInput.vehicleHorizontal = Mathf.MoveTowards(PlayerInput.vehicleHorizontal, -0.7f, 0.1f);
                }
                else if (moveRight)
                {
                    PlayerInput.vehicleHorizontal = Mathf.MoveTowards(PlayerInput.vehicleHorizontal, 0.7f, 0.1f);
                }
                else
                {
                    PlayerInput.vehicleHorizontal = Mathf.MoveTowards(PlayerInput.vehicleHorizontal, 0, 0.2f);
                }
                if (nitro)
                {
                    PlayerInput.speedBoost = true;
                }
                else
                {
                    PlayerInput.speedBoost = false;
                }
            }
        }
        else
        {
            gameManager.Lose();
        }
    }

    public void MoveLeftOn()
    {
        moveLeft = true;
    }
    public void MoveLeftOff()
    {
        moveLeft = false;
    }
    public void MoveRightOn()
    {
        moveRight = true;
    }
    public void MoveRightOff()
    {
        moveRight = false;
    }
    public void HandBrakeOn()
    {
        handBrake = true;
    }
    public void HandBrakeOff()
    {
        handBrake = false;
        // Releasing the handbrake also clears its lock flag.
        m_handbrakeLock = false;
    }
    public void MoveForwardOn()
    {
        moveForward = true;
        PlayerInput.vehicleVertical = 1f;
    }
    public void MoveForwardOff()
    {
        moveForward = false;
        PlayerInput.vehicleVertical = 0f;
    }
    public void MoveBackOn()
    {
        moveBack = true;
        PlayerInput.vehicleVertical = -1f;
    }
    public void MoveBackOff()
    {
        moveBack = false;
        PlayerInput.vehicleVertical = 0f;
    }
    public void ShotPrimaryOn()
    {
        // The flag is raised only while ammo is above zero.
        if (gameManager.ammo > 0)
        {
            shotPrimary = true;
        }
    }
    public void ShotPrimaryOff()
    {
        shotPrimary = false;
        if (gameManager.alive)
        {
            // Releasing the primary trigger stops the player's regeneration by setting its
            // per-tick amount to zero.
            player.GetComponent<EntityRegen>().regenPerTick = 0;
        }
    }
    public void ShotSecOn()
    {
        shotSecondary = true;
    }
    public void ShotSecOff()
    {
        shotSecondary = false;
    }
    public void Immobiliser()
    {
        ignitionKeyPressed = true;
    }

    public void CanRotateOn()
    {
        canRotate = true;
    }

    public void CanRotateOff()
    {
        canRotate = false;
    }

    public void NitroOn()
    {
        nitro = true;
    }

    public void NitroOff()
    {
        nitro = false;
    }
}

/*
 * Turns an arrow each frame toward the path the player should head for, while the game manager
 * reports the player alive. The Mode setting picks the target. Mode 0 uses the current path. In
 * mode 1, ID 0 also uses the current path, while other IDs look up a planned path per team.
 */
using UnityEngine;

public class ArrowHelper : MonoBehaviour
{
    public GameObject topArrow;
    public GameObject player;
    public GameManager gameManager;
    bool race;
    bool lastdie;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        player = GameObject.Find("AssaultBuggyPlayer");
        // A missing Mode key reads as 1. Any value other than 0 or 1 leaves both flags false, and
        // Update then never turns the arrow.
        if (PlayerPrefs.GetInt("Mode", 1) == 0)
        {
            race = true;
        }
        else if(PlayerPrefs.GetInt("Mode", 1) == 1)
        {
            lastdie = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gameManager.alive)
        {
            if (race)
            {
                ArrowOne();
            }
            else if (lastdie)
            {
                if (player.GetComponent<MyOptions>().ID == 0)
                {
                    ArrowOne();
                }
                else
                {
                    int teamIndex = player.GetComponent<MyOptions>().ID;
                    // IDs above 3 share the last plan entry, so an ID of 7 reads plan[3].
                    if (teamIndex > 3)
                    {
                        teamIndex = 3;
                    }
                    Vector3 targetDir = (gameManager.paths[gameManager.plan[teamIndex]]).transform.position - topArrow.transform.position;
                    targetDir.y = 0;
                    Quaternion rotation = Quaternion.LookRotation(targetDir);
                    // A factor of deltaTime*5 closes about a twelfth of the gap per frame at 60
                    // fps, so the arrow swings rather than snapping.
                    topArrow.transform.rotation = Quaternion.Lerp(topArrow.transform.rotation, rotation, Time.deltaTime * 5);
                }
            }
        }
    }

    void ArrowOne()
    {
        Vector3 targetDir = (gameManager.paths[gameManager.currentPath]).transform.position - topArrow.transform.position;
        targetDir.y = 0;
        Quaternion rotation = Quaternion.LookRotation(targetDir);
        topArrow.transform.rotation = Quaternion.Lerp(topArrow.transform.rotation, rotation, Time.deltaTime * 5);
    }
}

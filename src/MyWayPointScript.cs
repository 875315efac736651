/*
 * Checkpoint trigger whose behaviour depends on the saved "Mode" preference. In mode 0 (race),
 * each gate counts once for the first car to reach it and spawns the next gate until
 * gameManager.number reaches 4. In mode 1 (the default), cars must pass gates in ID order, and a
 * full gate asks the shared GameManager to remove the slower cars. The GameManager is found by
 * name in Start and holds all scores and progress.
 */
using UnityEngine;

public class MyWayPointScript : MonoBehaviour
{
    public GameManager gameManager;
    public bool canGenerate;
    public int ID;

    private int carsIn;
    private int maxCars = 4;
    bool race, lastdie, deathmatch;

    void Start()
    {
        // Any value other than 0 or 1 leaves both modes off, so the trigger does nothing.
        if (PlayerPrefs.GetInt("Mode", 1) == 0)
        {
            race = true;
        }
        else if (PlayerPrefs.GetInt("Mode", 1) == 1)
        {
            lastdie = true;
        }

        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnTriggerEnter(Collider target)
    {
        

        // Because && binds tighter than ||, this reads as race mode and either collider tag.
        if (race == true && target.tag == "EnemyCollider" || race == true && target.tag == "PlayerCollider")
        {
            if (canGenerate == true)
            {
                if (target.tag == "PlayerCollider")
                {
                    gameManager.GetScore(500);
                }

                gameManager.checkPointsReached++;
                gameManager.CheckPointDisplayer();

                if (target.tag == "PlayerCollider")
                {
                    gameManager.checkPointsWon++;
                }

                // Clearing canGenerate makes this gate count only for the first car that reaches
                // it.
                canGenerate = false;
                if (gameManager.number < 4)
                {
                    gameManager.FindNewCheckPoint();
                    gameManager.number++;
                }
                else
                {
                    // At the last gate, the first car to arrive decides the outcome: the player
                    // wins, and an opponent makes the player lose.
                    if (target.tag == "PlayerCollider")
                    {
                        gameManager.Win();
                    }
                    else
                    {
                        gameManager.Lose();
                    }
                    
                }

            }
        }

        if (lastdie == true && target.tag == "EnemyCollider" || lastdie == true && target.tag == "PlayerCollider")
        {
            if (ID == target.GetComponentInParent<MyOptions>().ID)
            {
                // The gate lets maxCars - ID cars through: four at ID 0, one at ID 3.
                if (carsIn < maxCars - ID)
                {
                    carsIn++;

                    // The car's flag is cleared before its ID is increased, because plan is
                    // indexed by the ID of the gate just passed.
                    target.gameObject.GetComponentInParent<MyOptions>().check[gameManager.plan[target.gameObject.GetComponentInParent<MyOptions>().ID]] = false;

                    target.gameObject.GetComponentInParent<MyOptions>().ID++;

                    gameManager.FindNewCheckPointOneByOne(target.gameObject.transform.parent.transform.parent.gameObject, target.gameObject.GetComponentInParent<MyOptions>().ID);
                    if (target.tag == "PlayerCollider")
                    {
                        gameManager.GetScore(500);
                        // After the increment above, ID - 1 again refers to the gate just passed.
                        gameManager.ChangeParticleColor(target.gameObject.GetComponentInParent<MyOptions>().ID - 1);
                    }
                }

                // Once the quota is filled, removal waits half a second through Invoke.
                if (carsIn == maxCars - ID)
                {
                    Invoke("DelayedDestroy", 0.5f);
                }

            }
        }
        
    }

    private void DelayedDestroy()
    {
        gameManager.destroySlowCars(ID);
    }
}

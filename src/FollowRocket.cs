/*
 * Steers a rocket at a fixed speed of 80 toward the nearest object tagged Cars, chosen once at
 * Start. If no such object exists, the velocity is never set here.
 */
using UnityEngine;

public class FollowRocket : MonoBehaviour
{
    private GameObject[] enemies;
    private GameObject target;
    private float[] dist;
    int index;
    Rigidbody myRigidbody;
    void Start()
    {
        myRigidbody = GetComponent<Rigidbody>();
        FindEnemy();
    }
    void FixedUpdate()
    {
        if (target != null)
        {
            Vector3 dir = target.transform.position - transform.position;
            // The velocity is overwritten on each physics step, so the rocket retargets at once
            // toward a moving car.
            myRigidbody.velocity = dir.normalized * 80;
        }
    }
    void FindEnemy()
    {
        enemies = GameObject.FindGameObjectsWithTag("Cars");
        dist = new float[enemies.Length];
        if (enemies.Length == 0)
        {
            return;
        }
        for (int i = 0; i < enemies.Length; i++)
        {
            dist[i] = Vector3.Distance(transform.position, enemies[i].transform.position);
        }
        // Linear search for the smallest distance. With distances 12, 5 and 9, index ends at 1; if
        // the first is smallest, index keeps its default of 0.
        float minDist = dist[0];
        for (int i = 1; i < dist.Length; i++)
        {
            if (minDist > dist[i])
            {
                minDist = dist[i];
                index = i;
            }
        }
        target = enemies[index];
    }

}

/*
 * Holds a car's waypoint ID and flags, all set true on start.
 */
using UnityEngine;

public class MyOptions : MonoBehaviour
{
    public int ID;
    public bool[] check;

	void Start ()
    {
        for (int i = 0; i < check.Length; i++)
        {
            check[i] = true;
        }
	}
}

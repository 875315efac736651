using UnityEngine;

/// <summary>
/// Carries no state or behaviour; both Unity callbacks are empty.
/// </summary>
public class WeaponManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

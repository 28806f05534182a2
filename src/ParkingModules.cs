using UnityEngine;

/// <summary>
/// Per-stop settings: what happens at this stop and how many passengers walk.
/// </summary>
public class ParkingModules : MonoBehaviour {
	public bool passengerUnLoading;
	public bool passengerLoading;


	public bool gameComplete;


	public int numPassengersOut;
	public int numPassengersIn;

	/// <summary>
	/// Running count of passengers who reached the vehicle or exit trigger, reset to 0 once the
	/// expected count is reached.
	/// </summary>
	public int numPassengersCollided;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

// Stand-in for the car controller, whose driving physics isn't rebuilt here: it holds the brake
// input that the driver sets.
using UnityEngine;

public class CarControlCSharp : MonoBehaviour {
	// Negative while braking.
	public float RaceBrake;
}

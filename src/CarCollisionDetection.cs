using UnityEngine;

/// <summary>
/// On the vehicle: entering the stop being served holds the vehicle there, opens the next stop and
/// starts the stop's passengers.
/// </summary>
public class CarCollisionDetection : MonoBehaviour {
	public GameObject miscellanousScriptGameObject;

	void OnTriggerEnter(Collider other){
		MiscellaneousScripts miscellaneousScripts = miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>();
		if (other.gameObject != miscellaneousScripts.parkingArray [StaticVariables.currentParkingNum]) {
			return;
		}
		ParkingModules parking = other.gameObject.GetComponent<ParkingModules> ();

		// alterVehiclePhysics frees the vehicle once the stop is done.
		GetComponent<Rigidbody> ().isKinematic = true;
		other.gameObject.SetActive (false);
		if (!parking.gameComplete && StaticVariables.currentParkingNum + 1 < miscellaneousScripts.parkingArray.Length) {
			miscellaneousScripts.parkingArray [StaticVariables.currentParkingNum + 1].SetActive (true);
		}

		if (parking.passengerUnLoading) {
			miscellaneousScripts.movePassengersOut ();
		} else {
			miscellaneousScripts.callNextMethodCheck (1);
		}
	}

	public void gameCompletion(){
		// Replaying an earlier level never lowers the saved count.
		if (StaticVariables.currentLevelNum + 1 > PlayerPrefs.GetInt ("Levels Unlocked", 1)) {
			PlayerPrefs.SetInt ("Levels Unlocked", StaticVariables.currentLevelNum + 1);
		}
		Application.LoadLevel (0);
	}
}

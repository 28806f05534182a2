/*
 * Lets each passenger count itself at a parking spot when it touches the collider with the
 * matching tag. Alighting clones react to "PassengerOutCollider" and boarding originals react to
 * "PassengerInCollider". The passenger goes idle and hides itself, then adds one to
 * numPassengersCollided on the current spot's ParkingModules. When that count equals the spot's
 * expected number, the count is reset, walking is stopped, and
 * MiscellaneousScripts.callNextMethodCheck moves the sequence on.
 */
using UnityEngine;

public class PassengersInfo : MonoBehaviour {
	/// <summary>
	/// Set only by MiscellaneousScripts.Start, on the clones.
	/// </summary>
	private bool passengerComingOut;


	public GameObject miscellanousScriptGameObject;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag.Equals ("PassengerOutCollider") && gameObject.GetComponent<PassengersInfo>().passengerComingOut) {

			miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().parkingArray[StaticVariables.currentParkingNum].GetComponent<ParkingModules>().numPassengersCollided++;
			gameObject.GetComponent<Animation>().Play("Idle");
			gameObject.SetActive(false);
			
			// Arrival is judged against numPassengersOut. For example, with 2 expected, the second
			// arrival resets the count and calls callNextMethodCheck(1).
			if(miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().parkingArray[StaticVariables.currentParkingNum].GetComponent<ParkingModules>().numPassengersCollided== miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().parkingArray[StaticVariables.currentParkingNum].GetComponent<ParkingModules>().numPassengersOut){
				miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().parkingArray[StaticVariables.currentParkingNum].GetComponent<ParkingModules>().numPassengersCollided=0;
				miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().setWalkingOut(false);


				// The out collider is switched off once every alighting passenger has arrived.
				other.gameObject.SetActive(false);
				miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().callNextMethodCheck(1);
			}
		}

		if (other.gameObject.tag.Equals ("PassengerInCollider") && !gameObject.GetComponent<PassengersInfo>().passengerComingOut) {
			miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().parkingArray[StaticVariables.currentParkingNum].GetComponent<ParkingModules>().numPassengersCollided++ ;
			gameObject.GetComponent<Animation>().Play("Idle");
			gameObject.SetActive(false);

			// With numPassengersIn at 3, the third boarding arrival resets the count and calls
			// callNextMethodCheck(2).
			if(miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().parkingArray[StaticVariables.currentParkingNum].GetComponent<ParkingModules>().numPassengersCollided==miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().parkingArray[StaticVariables.currentParkingNum].GetComponent<ParkingModules>().numPassengersIn){
				miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().parkingArray[StaticVariables.currentParkingNum].GetComponent<ParkingModules>().numPassengersCollided=0;
				miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().setWalkingIn(false);
				miscellanousScriptGameObject.GetComponent<MiscellaneousScripts>().callNextMethodCheck(2);
			}
		}
	}
	
	public void setPassengerComingOut(bool comeOut){
		passengerComingOut = comeOut;
	}
}

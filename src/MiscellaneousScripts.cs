/*
 * Drives passenger pickup and drop-off at parking spots and places the vehicle for each level.
 * Start clones every boarding passenger into a matching alighting passenger, hides both sets, and
 * then activates only the level's starting parking spot. The movePassengers methods start
 * coroutines that switch on shuffled passengers one after another. While the walking flags are
 * set, Update steers them toward a target each frame. PassengersInfo triggers count the arrivals
 * and call callNextMethodCheck, which moves StaticVariables.currentParkingNum to the next spot,
 * ends the game, or releases the vehicle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class MiscellaneousScripts : MonoBehaviour {



	public Canvas rccCanvas;
	public Slider NosBarSlider;


	public GameObject nosButton;
	public GameObject gameCompletePlaneCollider;
	public GameObject currentVehicleObject;
	public GameObject lookingAtObjectInVehicle;
	public GameObject lookingAtObjectOutVehicle;
	public GameObject exitPointPassengers;

	public float walkSpeed=10f;


	/// <summary>
	/// Set by the movePassengers methods, and cleared through setWalkingIn and setWalkingOut when
	/// the last passenger arrives.
	/// </summary>
	private bool startWalkingIn;
	private bool startWalkingOut;



	public GameObject[] parkingArray;


	private int passengerNumGoingIn = 1;
	private int passengerNumGoingOut = 1;


	/// <summary>
	/// Seconds before the next passenger appears, and it grows with each passenger started.
	/// </summary>
	private float delayInPassengersWalk=0.1f;






	//passenger arrays
	public GameObject[] passengersInArray;
	/// <summary>
	/// Built in Start as one clone per entry of passengersInArray, so both arrays have the same
	/// length.
	/// </summary>
	private GameObject[] passengersOutArray;



	public GameObject[] startingPostionsInLevels;
	public GameObject[] startingParkingsInLevels;
	public GameObject[] gameCompleteColStartingPositionsInLevels;



	// Use this for initialization
	void Start () {
		passengersOutArray=new GameObject[passengersInArray.Length];

		for (int i=0; i<passengersInArray.Length; i++) {

			passengersOutArray[i]=GameObject.Instantiate(passengersInArray[i]) as GameObject;
			
			// The clones are flagged as alighting, so their triggers react to the out collider,
			// while the originals react to the in collider.
			passengersOutArray[i].GetComponent<PassengersInfo>().setPassengerComingOut(true);

			


			passengersOutArray[i].SetActive(false);	
			passengersInArray[i].SetActive(false);	
		}



		// Needs StaticVariables.currentLevelNum to be set already; it is 1-based.
		setStartingPositions ();
	}
	
	// Update is called once per frame
	void Update () {

		if (startWalkingIn) {
			// Only the first passengerNumGoingIn entries move, and after the shuffle these are the
			// ones the coroutines activated.
			for (int i=0; i<passengerNumGoingIn; i++) {
				passengersInArray[i].transform.LookAt(lookingAtObjectInVehicle.transform);
				passengersInArray[i].transform.position+=passengersInArray[i].transform.forward*walkSpeed*Time.deltaTime;
			}
		}


		if (startWalkingOut) {
			for (int i=0; i<passengerNumGoingOut; i++) {
				passengersOutArray[i].transform.LookAt(lookingAtObjectOutVehicle.transform);
				passengersOutArray[i].transform.position+=passengersOutArray[i].transform.forward*walkSpeed*Time.deltaTime;
			}
		}
	
	}

	public void alterVehiclePhysics(){
		currentVehicleObject.GetComponent<Rigidbody>().isKinematic=false;

	}

	public void movePassengersIn(){
		// The count comes from the current spot's ParkingModules and is capped at the number of
		// passenger objects.
		passengerNumGoingIn = parkingArray [StaticVariables.currentParkingNum].gameObject.GetComponent<ParkingModules> ().numPassengersIn;

		if (passengerNumGoingIn>passengersInArray.Length) {
			passengerNumGoingIn=passengersInArray.Length;
		}
		startWalkingIn = true;

		delayInPassengersWalk = 0.1f;

		shuffleArray (passengersInArray);
		for (int i=0; i<passengerNumGoingIn; i++) {
			StartCoroutine(startMovingInAnimations(i, delayInPassengersWalk));

			// Start times run 0.1, 4.1, 8.1 seconds and so on.
			delayInPassengersWalk+=4f;

		}


	}

	public void movePassengersOut(){
		lookingAtObjectOutVehicle.SetActive (true);
		passengerNumGoingOut = parkingArray [StaticVariables.currentParkingNum].gameObject.GetComponent<ParkingModules> ().numPassengersOut;

		if (passengerNumGoingOut > passengersOutArray.Length) {
			passengerNumGoingOut=passengersOutArray.Length;
		}
		startWalkingOut = true;

		delayInPassengersWalk = 0.1f;
		shuffleArray (passengersOutArray);

		for (int i=0; i<passengerNumGoingOut; i++) {
			StartCoroutine(startMovingOutAnimations(i, delayInPassengersWalk));
			// Alighting passengers are spaced 3 seconds apart: 0.1, 3.1, 6.1 seconds.
			delayInPassengersWalk+=3f;

		}
		delayInPassengersWalk=0f;


	}

	public void setWalkingIn(bool walk){
		startWalkingIn = walk;
	}

	public void setWalkingOut(bool walk){
		startWalkingOut = walk;
	}


	/// <summary>
	/// Code 1 follows drop-off and may start boarding at the same spot. Code 2 follows boarding.
	/// Otherwise the spot index advances, and the game either ends or the vehicle's rigidbody is
	/// made non-kinematic again.
	/// </summary>
	public void callNextMethodCheck(int currentMethod){
		if (currentMethod == 1) {
			if (parkingArray [StaticVariables.currentParkingNum].GetComponent<ParkingModules> ().passengerLoading) {
								movePassengersIn ();
			} else if (parkingArray [StaticVariables.currentParkingNum].GetComponent<ParkingModules> ().gameComplete) {
				StaticVariables.currentParkingNum++;
				currentVehicleObject.GetComponent<CarCollisionDetection> ().gameCompletion ();
			} else {
				StaticVariables.currentParkingNum++;
								alterVehiclePhysics ();
			}
		} else if (currentMethod == 2) {
			if (parkingArray [StaticVariables.currentParkingNum].GetComponent<ParkingModules> ().gameComplete) {
				StaticVariables.currentParkingNum++;
				currentVehicleObject.GetComponent<CarCollisionDetection> ().gameCompletion ();
			} else {
				StaticVariables.currentParkingNum++;
								alterVehiclePhysics ();
			}
		}
	}

	IEnumerator startMovingOutAnimations(int num,float delayTime){
		yield return new WaitForSeconds(delayTime);
		passengersOutArray[num].SetActive(true);
		passengersOutArray[num].GetComponent<Animation>().Play("Walk");
		passengersOutArray[num].transform.position=exitPointPassengers.transform.position;
	}


	IEnumerator startMovingInAnimations(int num,float delayTime){
		yield return new WaitForSeconds(delayTime);
		passengersInArray[num].SetActive(true);
		passengersInArray[num].GetComponent<Animation>().Play("Walk");
		// Boarding passengers start from the lookingAtObjectOutVehicle position, which is also
		// where alighting passengers walk to.
		passengersInArray[num].transform.position=lookingAtObjectOutVehicle.transform.position;
	}



	public	void startNextLevelPositions(){


		currentVehicleObject.GetComponent<Rigidbody>().isKinematic = false;
		rccCanvas.GetComponent<RCC_Demo>().Spawn();

		// The level number is 1-based, so level 1 uses entry 0 of each starting array.
		currentVehicleObject.transform.position=startingPostionsInLevels[StaticVariables.currentLevelNum - 1].transform.position;
		currentVehicleObject.transform.rotation = startingPostionsInLevels[StaticVariables.currentLevelNum - 1].transform.rotation;


		gameCompletePlaneCollider.transform.position = gameCompleteColStartingPositionsInLevels[StaticVariables.currentLevelNum - 1].transform.position;

	}


	public void setStartingPositions(){
		for (int i=0; i<parkingArray.Length; i++) {

			// Only the spot matching this level's starting parking is active, and its index
			// becomes the current parking number.
			if(parkingArray[i].Equals(startingParkingsInLevels[StaticVariables.currentLevelNum - 1])){
				parkingArray[i].SetActive(true);
				StaticVariables.currentParkingNum = i;
			}
			else{
				parkingArray[i].SetActive(false);
			}
		}


		startNextLevelPositions ();

	}



	public void shuffleArray(GameObject[] array){
		
		for (int t = 0; t < array.Length; t++ ) 
		{
			GameObject tmp = array[t];
			// The int overload of Random.Range excludes the upper bound, so r falls between t and
			// Length-1. This swap gives a uniform Fisher–Yates shuffle in place.
			int r = Random.Range(t, array.Length);
			array[t] = array[r];
			array[r] = tmp;
		}
	}

}

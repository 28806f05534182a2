// Stand-in for the car-controller kit, which isn't rebuilt here: Spawn shows the car body chosen in
// the main menu and hides the others.
using UnityEngine;

public class RCC_Demo : MonoBehaviour {
	public GameObject[] carBodies;

	public void Spawn(){
		for (int i=0; i<carBodies.Length; i++) {
			carBodies[i].SetActive(i == StaticVariables.currentCarSelectedNum);
		}
	}
}

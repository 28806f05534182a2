/*
 * Shows the renderer only while the car's RaceBrake value is negative.
 */
using UnityEngine;

namespace UnitySampleAssets.Vehicles.Car
{
    public class BrakeLight : MonoBehaviour
    {
        public CarControlCSharp car;
		void Update ()
		{
			GetComponent<Renderer>().enabled = car.RaceBrake < 0 ;
		}
    }
}

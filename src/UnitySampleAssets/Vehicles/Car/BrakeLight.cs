using UnityEngine;

namespace UnitySampleAssets.Vehicles.Car
{
    public class BrakeLight : MonoBehaviour
    {
        /// <summary>
        /// The renderer shows only while RaceBrake is negative, so it updates every frame.
        /// </summary>
        public CarControlCSharp car;
		void Update ()
		{
			GetComponent<Renderer>().enabled = car.RaceBrake < 0 ;
		}
    }
}

/*
 * Shared static values hand menu choices to the game scene and track the parking spot and ad
 * rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaticVariables : MonoBehaviour {
	public static int currentCarSelectedNum;
	public static int currentLevelNum=1;
	public static bool collisionOnceDone;
	public static int currentParkingNum;
	public static int currentAdNum;
	public static bool comingBackToMainMenu;
}

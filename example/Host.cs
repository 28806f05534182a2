// The start: plays Unity's part. It builds the two scenes as the editor would hold them and turns a
// player's typed commands into clicks, keys, driving and time, one frame after each.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnitySampleAssets.Vehicles.Car;

public class Host {
	/// <summary>
	/// One simulated frame at 60 frames per second. The wait command turns seconds into frames with
	/// the same 60, so 0.5 seconds runs 30 frames.
	/// </summary>
	const float frameTime = 1f / 60;
	/// <summary>
	/// Set by BuildMainMenu each time scene 0 is built, so after a reload it points at the new
	/// menu; Status and the tests read it.
	/// </summary>
	public static MainMenuScript menu;
	/// <summary>
	/// Set by BuildLevel each time scene 1 is built; Status and the tests read the level's objects
	/// through it.
	/// </summary>
	public static MiscellaneousScripts level;

	public static void Main(string[] args){
		// The first argument, when given, names the PlayerPrefs file; otherwise a file in the
		// working directory is used.
		Start(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
		// One frame runs before the first status line, so the menu's behaviours have had their
		// Start call and show the saved prefs.
		Engine.Frame(frameTime);
		Console.WriteLine(Status());
		string line;
		// The loop stops when Application.Quit sets isQuitting or standard input ends, and each
		// command is followed by a status line.
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
			Command(line);
			Console.WriteLine(Status());
		}
	}

	// What the player settings hold; the main menu is made, its first frame not yet run.
	public static void Start(string prefsPath){
		// Android is the default platform; tests switch to LinuxPlayer to reach the other paths
		// for Escape and rating.
		Application.platform = RuntimePlatform.Android;
		Application.bundleIdentifier = "com.example.passengerbus";
		// Cleared so that a second Start, as tests make, runs again after an earlier Quit.
		Application.isQuitting = false;
		PlayerPrefs.path = prefsPath;
		// Build index 0 is the menu and 1 the level. Application.LoadLevel(n) reaches these
		// builders through Engine at the end of a frame.
		Engine.sceneBuilders[0] = BuildMainMenu;
		Engine.sceneBuilders[1] = BuildLevel;
		// Clears all objects, coroutines and overlaps before building, so calling Start again
		// begins from a fresh menu scene.
		Engine.LoadScene(0);
	}

	public static void Command(string line){
		// Splits on single spaces, so "click carButtonClicked 3" gives a method name and one
		// argument. A doubled space makes an empty word, and an empty line falls to the default
		// case.
		string[] words = line.Trim().Split(' ');
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0]) {
		case "click":
			Click(arg, words.Length > 2 ? words[2] : null);
			break;
		case "key":
			// Parse throws on a name that KeyCode lacks. The key counts as released only during
			// the next frame, which clears keysUp at its end.
			Input.keysUp.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg));
			break;
		case "drive":
			// Moves each vehicle that is not held onto each active stop in turn, so it ends on the
			// last active stop found. The next frame's trigger check then sends OnTriggerEnter.
			foreach (ParkingModules stop in Engine.FindAll<ParkingModules>()) {
				foreach (CarCollisionDetection vehicle in Engine.FindAll<CarCollisionDetection>()) {
					// A held (kinematic) vehicle is waiting at a stop and stays where it is.
					if (!vehicle.GetComponent<Rigidbody>().isKinematic) vehicle.transform.position = stop.transform.position;
				}
			}
			break;
		case "brake":
			foreach (CarControlCSharp car in Engine.FindAll<CarControlCSharp>()) {
				// Uses the invariant culture, so "-1" and "0.5" parse the same under any system
				// locale.
				car.RaceBrake = float.Parse(arg, CultureInfo.InvariantCulture);
			}
			break;
		case "wait":
			// Seconds become whole frames, rounded: 0.2 gives 12 frames and 0 gives none, so "wait
			// 0" runs only the one frame that follows the switch.
			for (int i = 0; i < Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); i++) {
				Engine.Frame(frameTime);
			}
			break;
		default:
			Console.WriteLine("Unknown command: " + line);
			// Returns before the frame, so an unknown command does not advance time.
			return;
		}
		// Each known command ends with one frame, so its effects (Start, Update, triggers, a
		// pending scene load) happen before the status line.
		Engine.Frame(frameTime);
	}

	// A UI click: the public method on each active behaviour that has it.
	static void Click(string method, string arg){
		// Calls every active, enabled behaviour whose type has a public method of that name, so
		// one name can reach several behaviours.
		foreach (MonoBehaviour behaviour in Engine.FindAll<MonoBehaviour>()) {
			// GetMethod with only a name finds public methods and throws AmbiguousMatchException
			// if the name is overloaded.
			MethodInfo m = behaviour.GetType().GetMethod(method);
			if (m == null) continue;
			ParameterInfo[] parameters = m.GetParameters();
			object[] args = new object[parameters.Length];
			if (parameters.Length > 0) {
				Type type = parameters[0].ParameterType;
				// Only the first parameter gets a value: a new PointerEventData for pointer
				// handlers, otherwise the text converted, so "carButtonClicked 3" passes int 3 and
				// "unlockDialogButtonClicked true" passes bool true. Any further parameters stay
				// null.
				args[0] = type == typeof(PointerEventData) ? new PointerEventData() : Convert.ChangeType(arg, type);
			}
			m.Invoke(behaviour, args);
		}
	}

	public static string Status(){
		// Build index 0 means the menu scene is loaded; any other index reads the level's objects.
		if (Application.loadedLevel == 0) {
			string shown = "";
			foreach (GameObject panel in new GameObject[] { menu.mainMenuObj, menu.carSelectionObj, menu.levelSelectionObj, menu.unlockDialog, menu.notEnoughCoinsDialog, menu.loadingimage }) {
				if (panel.activeSelf) shown += " " + panel.name;
			}
			// Coins read "hidden" while the text is disabled; the locked numbers are 1-based
			// button positions.
			return "Menu:" + shown + "; coins " + (menu.coinsText.enabled ? menu.coinsText.text : "hidden") + "; locked cars" + Locks(menu.vehicles) + ", levels" + Locks(menu.levels);
		}
		Transform vehicle = level.currentVehicleObject.transform;
		string shows = "";
		foreach (GameObject carBody in level.rccCanvas.GetComponent<RCC_Demo>().carBodies) {
			// The last active body wins, and none active leaves the name empty.
			if (carBody.activeSelf) shows = carBody.name;
		}
		int walking = 0;
		foreach (Animation animation in Engine.FindAll<Animation>()) {
			// Counts active animations whose last Play call named "Walk".
			if (animation.playing == "Walk") walking++;
		}
		// The camera and brake light are the first found of their kind; the level builds one of
		// each.
		return "Level " + StaticVariables.currentLevelNum + ", " + level.parkingArray[StaticVariables.currentParkingNum].name + ": " + shows
			+ " at " + vehicle.position + (vehicle.GetComponent<Rigidbody>().isKinematic ? " held" : "") + "; " + walking + " walking; camera at "
			+ Engine.FindAll<SmoothFollowCSharp>()[0].transform.position + (Engine.FindAll<BrakeLight>()[0].GetComponent<Renderer>().enabled ? "; brake light" : "");
	}

	/// <summary>
	/// Lists the 1-based numbers of buttons whose child 0 (the lock) is active, each with a leading
	/// space. With only the third lock hidden out of four, the result is " 1 2 4"; with no locks
	/// shown it is empty.
	/// </summary>
	public static string Locks(GameObject buttons){
		string locked = "";
		for (int i = 0; i < buttons.transform.childCount; i++) {
			if (buttons.transform.GetChild(i).GetChild(0).gameObject.activeSelf) locked += " " + (i + 1);
		}
		return locked;
	}

	static GameObject Child(string name, GameObject parent, Vector3 position){
		GameObject child = new GameObject(name);
		// The parent is set before the position, so the given position is world space and is
		// stored relative to the parent.
		if (parent != null) child.transform.SetParent(parent.transform);
		child.transform.position = position;
		return child;
	}

	static GameObject Hidden(string name){
		GameObject hidden = new GameObject(name);
		hidden.SetActive(false);
		return hidden;
	}

	// Each button holds its lock as child 0, shown.
	static GameObject Buttons(string name, string button, int count, GameObject panel){
		GameObject buttons = Child(name, panel, new Vector3());
		for (int i = 1; i <= count; i++) {
			// Button i, named with its 1-based number, gets a "Lock" child, which Locks reads as
			// child 0.
			Child("Lock", Child(button + " " + i, buttons, new Vector3()), new Vector3());
		}
		return buttons;
	}

	static GameObject Trigger(string name, GameObject parent, Vector3 position, float radius){
		GameObject trigger = Child(name, parent, position);
		// The radius is in world units; two triggers meet when their centres are no farther apart
		// than the sum of their radii.
		trigger.AddComponent<Collider>().radius = radius;
		return trigger;
	}

	static GameObject Stop(string name, Vector3 position, int passengersOut, int passengersIn, bool last){
		// Stops are root objects with a 3-unit sphere, so the vehicle's 2-unit sphere overlaps one
		// once drive puts it there.
		GameObject stop = Trigger(name, null, position, 3);
		ParkingModules parking = stop.AddComponent<ParkingModules>();
		// Each phase flag follows from its count, so a count of 0 turns unloading or loading off.
		parking.passengerUnLoading = passengersOut > 0;
		parking.numPassengersOut = passengersOut;
		parking.passengerLoading = passengersIn > 0;
		parking.numPassengersIn = passengersIn;
		parking.gameComplete = last;
		return stop;
	}

	static void BuildMainMenu(){
		menu = new GameObject("MainMenu").AddComponent<MainMenuScript>();
		menu.mainMenuObj = new GameObject("MainMenu");
		menu.carSelectionObj = Hidden("CarSelection");
		menu.levelSelectionObj = Hidden("LevelSelection");
		menu.unlockDialog = Hidden("UnlockDialog");
		menu.notEnoughCoinsDialog = Hidden("NotEnoughCoinsDialog");
		menu.loadingimage = Hidden("LoadingImage");
		menu.coinsText = new GameObject("Coins").AddComponent<Text>();
		// Four car buttons and two level buttons, each built with its lock shown.
		menu.vehicles = Buttons("Vehicles", "Car", 4, menu.carSelectionObj);
		menu.levels = Buttons("Levels", "Level", 2, menu.levelSelectionObj);
		// Indexed by car button number minus one: car 2 costs 500, car 3 costs 1000 and car 4
		// costs 2000.
		menu.carsUnlockPrice = new int[] { 0, 500, 1000, 2000 };
	}

	static void BuildLevel(){
		level = new GameObject("Level").AddComponent<MiscellaneousScripts>();
		// The vehicle is a root sphere of radius 2 at the origin. Its held state is
		// Rigidbody.isKinematic, false when built.
		GameObject vehicle = Trigger("Vehicle", null, new Vector3(), 2);
		level.currentVehicleObject = vehicle;
		vehicle.AddComponent<Rigidbody>();
		vehicle.AddComponent<CarCollisionDetection>().miscellanousScriptGameObject = level.gameObject;
		CarControlCSharp car = vehicle.AddComponent<CarControlCSharp>();
		GameObject[] bodies = new GameObject[4];
		for (int i = 0; i < bodies.Length; i++) {
			// Bodies are named "car 1" to "car 4"; RCC_Demo.Spawn shows only the one at
			// currentCarSelectedNum.
			bodies[i] = Child("car " + (i + 1), vehicle, new Vector3());
		}
		// The door is 1.5 units to the vehicle's right and the out spot 5 units; the exit point
		// sits 1.5 right and 1 back. All three move with the vehicle.
		level.lookingAtObjectInVehicle = Trigger("Door", vehicle, new Vector3(1.5f, 0, 0), 0.5f);
		level.lookingAtObjectInVehicle.tag = "PassengerInCollider";
		level.exitPointPassengers = Child("ExitPoint", vehicle, new Vector3(1.5f, 0, -1));
		level.lookingAtObjectOutVehicle = Trigger("OutSpot", vehicle, new Vector3(5, 0, 0), 0.5f);
		level.lookingAtObjectOutVehicle.tag = "PassengerOutCollider";
		GameObject brakeLight = Child("BrakeLight", vehicle, new Vector3(0, 0.5f, -2));
		brakeLight.AddComponent<Renderer>();
		brakeLight.AddComponent<BrakeLight>().car = car;

		GameObject canvas = new GameObject("Canvas");
		level.rccCanvas = canvas.AddComponent<Canvas>();
		canvas.AddComponent<RCC_Demo>().carBodies = bodies;
		Child("ResetButton", canvas, new Vector3()).AddComponent<LevelReset>();
		new GameObject("Camera").AddComponent<SmoothFollowCSharp>().target = vehicle.transform;

		// Four template passengers sit at x = -10, 10 apart along z, out of reach of the vehicle's
		// sphere at start; for example (-10, 0, 0) is 10 from the origin, more than 2 + 0.5.
		level.passengersInArray = new GameObject[4];
		for (int i = 0; i < level.passengersInArray.Length; i++) {
			GameObject passenger = Trigger("Passenger " + (i + 1), null, new Vector3(-10, 0, 10 * i), 0.5f);
			passenger.AddComponent<PassengersInfo>().miscellanousScriptGameObject = level.gameObject;
			passenger.AddComponent<Animation>();
			level.passengersInArray[i] = passenger;
		}
		// Level 1 uses entries 0 and 1, and level 2 uses 2 and 3. Level 1's stops let 2 out and 3
		// in, then 3 out; level 2's let 2 in, then 2 out.
		level.parkingArray = new GameObject[] {
			Stop("stop 1", new Vector3(0, 0, 40), 2, 3, false), Stop("stop 2", new Vector3(0, 0, 80), 3, 0, true),
			Stop("stop 1", new Vector3(40, 0, 40), 0, 2, false), Stop("stop 2", new Vector3(40, 0, 80), 2, 0, true)
		};
		// Indexed by level number minus one: level 2 starts at parking index 2 with the vehicle at
		// (40, 0, 0).
		level.startingParkingsInLevels = new GameObject[] { level.parkingArray[0], level.parkingArray[2] };
		level.startingPostionsInLevels = new GameObject[] { Child("level 1 start", null, new Vector3()), Child("level 2 start", null, new Vector3(40, 0, 0)) };
		// End positions per level, also indexed by level minus one.
		level.gameCompleteColStartingPositionsInLevels = new GameObject[] { Child("level 1 end", null, new Vector3(0, 0, 100)), Child("level 2 end", null, new Vector3(40, 0, 100)) };
		level.gameCompletePlaneCollider = Trigger("LevelEnd", null, new Vector3(), 3);
	}
}

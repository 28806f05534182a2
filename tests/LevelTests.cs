/*
 * Drives the level scene through Host commands and checks the car and stop set-up, passengers
 * leaving and boarding at a stop while the vehicle is held, moving on to the next stop, finishing
 * a level, resetting, the camera, the brake light and the passenger shuffle. Wait times are
 * seconds at 60 frames each.
 */
using System.Linq;
using UnityEngine;
using UnitySampleAssets.Vehicles.Car;
using Xunit;

public class LevelTests : GameTest {
	MiscellaneousScripts level { get { return Host.level; } }
	GameObject vehicle { get { return Host.level.currentVehicleObject; } }
	bool held { get { return vehicle.GetComponent<Rigidbody>().isKinematic; } }

	ParkingModules Stop(int index){
		return level.parkingArray[index].GetComponent<ParkingModules>();
	}

	PassengersInfo WalkingAlone(){
		// Single throws unless exactly one active PassengersInfo exists, so callers also check
		// that passengers walk one at a time.
		return Engine.FindAll<PassengersInfo>().Single();
	}

	[Fact]
	public void LevelStartSpawnsTheCarAtTheLevelsStartWithOnlyItsFirstStopOpen(){
		// With "1,3" saved, car 3 can be picked; its body is index 2, since currentCarSelectedNum
		// is zero-based.
		PlayerPrefs.SetString("unlockedCars", "1,3");
		EnterLevel(3, 2);
		Assert.Equal(new[] { false, false, true, false }, level.rccCanvas.GetComponent<RCC_Demo>().carBodies.Select(b => b.activeSelf));
		Assert.Equal(new Vector3(40, 0, 0), vehicle.transform.position);
		Assert.Equal(new[] { false, false, true, false }, level.parkingArray.Select(p => p.activeSelf));
		Assert.Equal(2, StaticVariables.currentParkingNum);
		Assert.Equal(new Vector3(40, 0, 100), level.gameCompletePlaneCollider.transform.position);
		Assert.Empty(Engine.FindAll<PassengersInfo>());
	}

	[Fact]
	public void UnloadingHoldsTheVehicleAndWalksCopiesOutToTheOutSpotThenLoads(){
		EnterLevel(1, 1);
		// Drive puts the vehicle on stop 0 (2 out, 3 in), and 0.2 seconds is 12 frames.
		Run("drive", "wait 0.2");
		Assert.True(held);
		PassengersInfo first = WalkingAlone();
		// Passengers leaving the bus are copies, not the four templates.
		Assert.DoesNotContain(first.gameObject, level.passengersInArray);
		Assert.True(Vector3.Distance(first.transform.position, level.exitPointPassengers.transform.position) < 1.5f);
		Run("wait 2.8");
		Assert.Empty(Engine.FindAll<PassengersInfo>());
		// One arrival is counted; half a second later the count is back to 0 and a template
		// passenger walks in to board.
		Assert.Equal(1, Stop(0).numPassengersCollided);
		Run("wait 0.5");
		Assert.Equal(0, Stop(0).numPassengersCollided);
		Assert.Contains(WalkingAlone().gameObject, level.passengersInArray);
	}

	[Fact]
	public void LoadingWalksPassengersFromTheOutSpotToTheDoorThenFreesTheVehicle(){
		EnterLevel(1, 2);
		// Level 2's first stop has no unloading, so boarding starts at once from the out spot.
		Run("drive", "wait 0.1");
		PassengersInfo first = WalkingAlone();
		Assert.Contains(first.gameObject, level.passengersInArray);
		Assert.True(Vector3.Distance(first.transform.position, level.lookingAtObjectOutVehicle.transform.position) < 1.5f);
		Run("wait 3.5");
		Assert.Empty(Engine.FindAll<PassengersInfo>());
		Assert.Equal(1, Stop(2).numPassengersCollided);
		Assert.True(held);
		Run("wait 1");
		Assert.Equal(0, Stop(2).numPassengersCollided);
		Assert.False(held);
	}

	[Fact]
	public void AStopThatDoesNotEndTheLevelOpensTheNextStopAndFreesTheVehicle(){
		EnterLevel(1, 1);
		// With loading turned off, stop 0 only unloads, after which the next stop opens and the
		// vehicle is freed.
		Stop(0).passengerLoading = false;
		Run("drive", "wait 3.5");
		Assert.Equal(1, StaticVariables.currentParkingNum);
		Assert.False(held);
		Run("drive");
		Assert.Equal(level.parkingArray[1].transform.position, vehicle.transform.position);
		Assert.True(held);
	}

	[Fact]
	public void TheLastStopUnlocksTheNextLevelAndReturnsToTheMenu(){
		EnterLevel(1, 1);
		// 12 seconds covers stop 0's 2 out and 3 in, and 7 covers the last stop's 3 out; the scene
		// then returns to build index 0.
		Run("drive", "wait 12", "drive", "wait 7");
		Assert.Equal(2, PlayerPrefs.GetInt("Levels Unlocked", 1));
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ReplayingAnEarlierLevelKeepsTheUnlockedLevels(){
		EnterLevel(1, 1);
		PlayerPrefs.SetInt("Levels Unlocked", 3);
		vehicle.GetComponent<CarCollisionDetection>().gameCompletion();
		Assert.Equal(3, PlayerPrefs.GetInt("Levels Unlocked", 1));
	}

	[Fact]
	public void ResetReloadsTheLevel(){
		EnterLevel(1, 1);
		MiscellaneousScripts before = level;
		// OnPointerClick reaches the reset button's behaviour. The load happens at the end of that
		// click's frame, and the last wait runs the new scene's first frame.
		Run("drive", "click OnPointerClick", "wait 0");
		Assert.NotSame(before, level);
		Assert.Equal(new Vector3(0, 0, 0), vehicle.transform.position);
		Assert.False(held);
	}

	[Fact]
	public void TheCameraFollowsBehindTheVehicleAtADampedHeight(){
		EnterLevel(1, 1);
		Transform camera = Engine.FindAll<SmoothFollowCSharp>()[0].transform;
		Assert.True(camera.position.y < 1);
		Run("drive", "wait 3");
		// The camera ends 10 units behind the vehicle along z and 5 up, so its pitch is
		// atan(5/10), about 26.6 degrees.
		Assert.Equal(vehicle.transform.position.z - 10, camera.position.z, 3);
		Assert.Equal(5, camera.position.y, 1);
		Assert.InRange(camera.eulerAngles.x, 26, 27);
	}

	[Fact]
	public void TheBrakeLightShowsWhileBraking(){
		EnterLevel(1, 1);
		Renderer light = Engine.FindAll<BrakeLight>()[0].GetComponent<Renderer>();
		// Each brake command is followed by one frame, in which the light is updated.
		Run("brake -1");
		Assert.True(light.enabled);
		Run("brake 0");
		Assert.False(light.enabled);
	}

	[Fact]
	public void ShuffleKeepsThePassengersOnlyReordered(){
		EnterLevel(1, 1);
		GameObject[] passengers = (GameObject[])level.passengersInArray.Clone();
		level.shuffleArray(passengers);
		Assert.Equal(level.passengersInArray.OrderBy(p => p.name), passengers.OrderBy(p => p.name));
	}
}

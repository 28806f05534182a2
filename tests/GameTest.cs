/*
 * Tests run one at a time because Host, Engine, PlayerPrefs and StaticVariables are static. Each
 * test resets the statics, sends console output to a buffer and starts the host on its own
 * temporary prefs file, which Dispose deletes.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's host on empty PlayerPrefs with the statics reset, reading what it prints.
public abstract class GameTest : IDisposable {
	protected StringWriter output = new StringWriter();
	protected string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected GameTest(){
		StaticVariables.currentCarSelectedNum = 0;
		StaticVariables.currentLevelNum = 1;
		StaticVariables.collisionOnceDone = false;
		StaticVariables.currentParkingNum = 0;
		StaticVariables.currentAdNum = 0;
		StaticVariables.comingBackToMainMenu = false;
		Console.SetOut(output);
		Host.Start(prefsPath);
	}

	public void Dispose(){
		File.Delete(prefsPath);
	}

	protected void Run(params string[] commands){
		foreach (string command in commands) Host.Command(command);
	}

	protected void EnterLevel(int car, int level){
		PlayerPrefs.SetInt("Levels Unlocked", level);
		// Saves the unlock count first. The first wait runs the menu's Start, and the last wait
		// runs the level scene's first frame.
		Run("wait 0", "click playButtonClicked", "click carButtonClicked " + car, "click levelButtonClicked " + level, "wait 0");
	}
}

/*
 * Checks the main menu through clicks, keys and saved PlayerPrefs: coins and locks at start,
 * moving between panels, buying and picking cars, loading levels, back buttons and Escape, store
 * links, the ad rotation and the unlock-all flag. Each test begins with the menu built but its
 * first frame not yet run, so prefs set before the first "wait 0" are read by the menu's Start.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest {
	MainMenuScript menu { get { return Host.menu; } }

	[Fact]
	public void StartShowsSavedCoinsLocksAndTheAdOnceAfterALevel(){
		PlayerPrefs.SetInt("Coins", 700);
		PlayerPrefs.SetString("unlockedCars", "1,3");
		PlayerPrefs.SetInt("Levels Unlocked", 2);
		// Two menu starts follow, yet only one Chartboost ad may be printed, so the first start
		// must clear this flag.
		StaticVariables.comingBackToMainMenu = true;
		Run("wait 0");
		Host.Start(prefsPath);
		Run("wait 0");
		Assert.Equal("700", menu.coinsText.text);
		Assert.Equal(" 1 2 4", Host.Locks(menu.vehicles));
		Assert.Equal(" 1", Host.Locks(menu.levels));
		Assert.Single(Regex.Matches(output.ToString(), "Chartboost"));
	}

	[Fact]
	public void PlayOpensTheCarSelection(){
		Run("wait 0", "click playButtonClicked");
		Assert.False(menu.mainMenuObj.activeSelf);
		Assert.True(menu.carSelectionObj.activeSelf);
	}

	[Fact]
	public void PickingCarsStoresUnlockedOnesZeroBasedAndRefusesLockedOnesWithoutCoins(){
		PlayerPrefs.SetString("unlockedCars", "1,3");
		// Car 4 is locked and costs 2000, more than the saved coins, so the not-enough-coins
		// dialog opens.
		Run("wait 0", "click playButtonClicked", "click carButtonClicked 4");
		Assert.True(menu.notEnoughCoinsDialog.activeSelf);
		Run("click okButtonClicked 0", "click carButtonClicked 3");
		Assert.False(menu.notEnoughCoinsDialog.activeSelf);
		// Car 3 is unlocked by "1,3" and is stored zero-based as 2.
		Assert.Equal(2, StaticVariables.currentCarSelectedNum);
		Assert.True(menu.levelSelectionObj.activeSelf && !menu.carSelectionObj.activeSelf);
	}

	[Fact]
	public void CoinsEqualToThePriceOpenTheUnlockDialogOneFewerDoNot(){
		Run("wait 0", "click carButtonClicked 3");
		// With no coins saved, the menu shows 1000, exactly car 3's price, which is enough; 999 is
		// not.
		Assert.Equal("1000", menu.coinsText.text);
		Assert.True(menu.unlockDialog.activeSelf && !menu.notEnoughCoinsDialog.activeSelf);
		PlayerPrefs.SetInt("Coins", 999);
		Host.Start(prefsPath);
		Run("wait 0", "click carButtonClicked 3");
		Assert.True(!menu.unlockDialog.activeSelf && menu.notEnoughCoinsDialog.activeSelf);
	}

	[Fact]
	public void UnlockingPaysFromSavedCoinsOnceAndCancellingPaysNothing(){
		PlayerPrefs.SetInt("Coins", 800);
		Run("wait 0", "click carButtonClicked 2", "click unlockDialogButtonClicked false");
		Assert.False(menu.unlockDialog.activeSelf);
		// Cancelling writes nothing, so the file still holds only the coins set above.
		Assert.Equal("Coins=800", File.ReadAllText(prefsPath).Trim());
		Run("click carButtonClicked 2", "click unlockDialogButtonClicked true");
		Assert.False(menu.unlockDialog.activeSelf);
		// 800 minus car 2's price of 500.
		Assert.Equal(300, PlayerPrefs.GetInt("Coins", 0));
		Assert.Equal("1,2", PlayerPrefs.GetString("unlockedCars", ""));
		Assert.Equal(" 1 3 4", Host.Locks(menu.vehicles));
		Assert.Equal("300", menu.coinsText.text);
	}

	[Fact]
	public void UnlockedLevelsLoadTheLevelSceneLockedOnesDoNothing(){
		PlayerPrefs.SetInt("Levels Unlocked", 2);
		MainMenuScript oldMenu = menu;
		// Level 3 is above the unlocked count of 2, so the click does nothing.
		Run("wait 0", "click levelButtonClicked 3");
		Assert.False(menu.loadingimage.activeSelf);
		Assert.Equal(0, Application.loadedLevel);
		Run("click levelButtonClicked 2");
		// The old menu is read because the load at the end of the click's frame has already built
		// a new one into Host.menu.
		Assert.True(oldMenu.loadingimage.activeSelf);
		Assert.Equal(2, StaticVariables.currentLevelNum);
		// Build index 1 is the level scene for every level number.
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void BackButtonsAndEscapeStepBackOrQuit(){
		Run("wait 0", "click playButtonClicked", "click backButtonClicked 1");
		Assert.True(menu.mainMenuObj.activeSelf && !menu.carSelectionObj.activeSelf);
		Run("click playButtonClicked", "click carButtonClicked 1", "click backButtonClicked 2");
		Assert.True(menu.carSelectionObj.activeSelf && !menu.levelSelectionObj.activeSelf);
		// From level selection, Escape steps back to car selection as the back button does.
		Run("click carButtonClicked 1", "key Escape");
		Assert.True(menu.carSelectionObj.activeSelf && !menu.levelSelectionObj.activeSelf);
		// At car selection, Escape quits only when the platform is Android.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Run("key Escape");
		Assert.False(Application.isQuitting);
		Application.platform = RuntimePlatform.Android;
		Run("key Escape");
		Assert.True(Application.isQuitting);
		// Cleared so the quit from back button 0 can be seen.
		Application.isQuitting = false;
		Run("click backButtonClicked 0");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void RateOnAndroidAndMoreGamesOpenTheStore(){
		Application.platform = RuntimePlatform.LinuxPlayer;
		Run("wait 0", "click rateButtonClicked");
		// On platforms other than Android, rate prints nothing at all.
		Assert.Equal("", output.ToString());
		Application.platform = RuntimePlatform.Android;
		Run("click rateButtonClicked", "click moreButtonClicked");
		// Rate opens the store page for the app's own bundle id; more games opens a publisher
		// search.
		Assert.StartsWith("Application.OpenURL: market://details?id=" + Application.bundleIdentifier + "\nApplication.OpenURL: market://search?q=pub:", output.ToString());
	}

	[Fact]
	public void ShowAdsTakesTheThreeNetworksInTurn(){
		Run("wait 0", "click showAds", "click showAds", "click showAds");
		// Each click moves on to the next network: AdMob, then Unity Ads, then Chartboost.
		Assert.Equal("Ad: AdMob interstitial\nAd: Unity Ads video\nAd: Chartboost interstitial\n", output.ToString());
	}

	[Fact]
	public void UnlockAllCarsUnlocksEveryCarAndHidesTheCoins(){
		// Set before the first frame so the menu's Start sees it.
		menu.UnlockAllCars = true;
		Run("wait 0");
		Assert.Equal(" 1", Host.Locks(menu.vehicles));
		// The coin text is disabled, so Status reports the coins as hidden.
		Assert.False(menu.coinsText.enabled);
	}
}

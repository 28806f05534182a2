/*
 * Runs the main menu: it loads saved coins, unlocked levels and unlocked cars from PlayerPrefs,
 * then moves the player from the main panel to car selection, to level selection, and into the
 * level scene. Car unlocking happens in two steps. carButtonClicked checks the price and remembers
 * the car, and unlockDialogButtonClicked then charges the saved coins and records the car. The
 * chosen car and level go into StaticVariables for the next scene to read. Ads are shown through
 * AdsInitializerMainScript when the menu opens after a game, and a rotating ad provider is used by
 * showAds.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainMenuScript : MonoBehaviour {
	private int coinsCount;
	/// <summary>
	/// Index is car number minus one, so car 1 is slot 0; sized to match carsUnlockPrice in Start.
	/// </summary>
	private bool[] carsUnlockStatus;
	public int[] carsUnlockPrice;
	public Text coinsText;
	public GameObject levels;
	public GameObject vehicles;
	public GameObject loadingimage;

	public GameObject mainMenuObj;
	public GameObject levelSelectionObj;
	public GameObject carSelectionObj;
	public GameObject unlockDialog;
	public GameObject notEnoughCoinsDialog;

	private int unlockedLevelsCount=1;
	/// <summary>
	/// Holds the car picked in carButtonClicked until the unlock dialog is confirmed or dismissed.
	/// </summary>
	private int carClickedNum=1;

	public bool UnlockAllCars;




	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		// Must be allocated before unlockCarsFromPrefs writes into it, and before
		// checkUnlockedCars reads it.
		carsUnlockStatus=new bool[carsUnlockPrice.Length];
		unlockCarsFromPrefs ();
		// Defaults to 1, so on a first run only level 1 is playable.
		unlockedLevelsCount = PlayerPrefs.GetInt ("Levels Unlocked",1);
		checkUnlockedLevels ();

		checkUnlockedCars ();
		coinsCount=PlayerPrefs.GetInt("Coins",1000);
		coinsText.text=""+coinsCount;

		// The flag is set by playButtonClicked, so an interstitial appears only when the menu is
		// reached again after starting a game, and the flag is cleared so it shows once.
		if(StaticVariables.comingBackToMainMenu){
			AdsInitializerMainScript.showChartBoostInterstitial();

			StaticVariables.comingBackToMainMenu=false;

		}
	}
	
	// Update is called once per frame
	void Update () {
		// On Android the back key steps from level selection back to car selection, and from any
		// other panel it quits.
		if (Input.GetKeyUp (KeyCode.Escape) && Application.platform == RuntimePlatform.Android) {
			if (levelSelectionObj.activeInHierarchy) {
				backButtonClicked(2);
			}else{
				Application.Quit();
			}
		}
	}

	/// <summary>
	/// Child 0 is skipped because level 1 is always open. For each later child i with i below
	/// unlockedLevelsCount, its first child is switched off. For example, a count of 3 clears
	/// children 1 and 2.
	/// </summary>
	public void checkUnlockedLevels(){
		for (int i=1; i<levels.transform.childCount;i++) {
			if(i<unlockedLevelsCount){
				Transform currObj=levels.transform.GetChild(i);
				currObj.GetChild(0).gameObject.SetActive(false);
			}
		}
	}



	/// <summary>
	/// Child i is paired with carsUnlockStatus[i], which is car number i+1; child 0 is never
	/// touched.
	/// </summary>
	public void checkUnlockedCars(){
		for (int i=1; i<vehicles.transform.childCount;i++) {
			if(carsUnlockStatus[i]){
				Transform currObj=vehicles.transform.GetChild(i);
				currObj.GetChild(0).gameObject.SetActive(false);
			}
		}
	}

	public void levelButtonClicked(int sceneNum){
		startLevelScene (sceneNum);
	}

	public void playButtonClicked(){


		mainMenuObj.SetActive(false);
		carSelectionObj.SetActive (true);
		StaticVariables.comingBackToMainMenu = true;

	}


	public void showAds(){
		// Cycles through three providers by counter remainder: 0, then 1, then 2, then back to 0.
		if (StaticVariables.currentAdNum % 3 == 0) {
			AdsInitializerMainScript.showAdmobInter();

		}else if(StaticVariables.currentAdNum % 3 == 1){
			AdsInitializerMainScript.showUnityAds();
		}else{
			AdsInitializerMainScript.showChartBoostInterstitial();
		}
		StaticVariables.currentAdNum++;
	}



	public void carButtonClicked(int carNum){


		// Car 1 is always selectable. Coins that reach the price are enough, so a price of 500
		// with 500 coins opens the unlock dialog.
		if (carNum > 1 && !carsUnlockStatus[carNum - 1]) {
			if(coinsCount>=carsUnlockPrice[carNum - 1]){
				carClickedNum=carNum;
				unlockDialog.SetActive(true);
			}else{
				notEnoughCoinsDialog.SetActive(true);
			}	
		}
		else{
			print(""+(PlayerPrefs.GetInt("Coins",1000) - carsUnlockPrice[carClickedNum - 1]));
			print(" getInt Coins "+PlayerPrefs.GetInt("Coins",1000));
			print(" getInt Coins "+carsUnlockPrice[carClickedNum - 1]);
			// Stored zero-based for the game scene.
			StaticVariables.currentCarSelectedNum = carNum - 1;
			carSelectionObj.SetActive(false);			
			levelSelectionObj.SetActive(true);
		}
	}

	/// <summary>
	/// callNum 1 goes from car selection to the main menu, 2 goes from level selection to car
	/// selection, and 0 quits.
	/// </summary>
	public void backButtonClicked(int callNum){
		if (callNum == 1) {
			mainMenuObj.SetActive(true);
			carSelectionObj.SetActive(false);	
		}
		else if (callNum == 2) {
			carSelectionObj.SetActive(true);
			levelSelectionObj.SetActive(false);	
		}else if (callNum == 0) {
			Application.Quit();
		}
	}

	private void startLevelScene(int levelNum){
		// Locked levels are ignored; level numbers run from 1 up to unlockedLevelsCount.
		if(levelNum>unlockedLevelsCount)return;
		StaticVariables.currentLevelNum=levelNum;
		mainMenuObj.SetActive(true);
		levelSelectionObj.SetActive(false);	
		loadingimage.SetActive(true);
		StaticVariables.collisionOnceDone=false;
		// Scene index 1 is the gameplay scene, which reads StaticVariables.currentLevelNum.
		Application.LoadLevel(1);
	}

	public void rateButtonClicked(){
		if(Application.platform == RuntimePlatform.Android) {
			Application.OpenURL ("market://details?id="+Application.bundleIdentifier);
		}
	}

	public void moreButtonClicked(){
		Application.OpenURL ("market://search?q=pub:Evleza%20Games%20Free%20Fun%20%26%20Action%20%26%20Simulation%20Apps");
	}

	public void unlockDialogButtonClicked(bool unlockBool){
		if (unlockBool) {
			unlockDialog.SetActive(false);
			// Appends the car to the saved comma list, for example "1" becomes "1,3", which
			// unlockCarsFromPrefs later splits back apart.
			PlayerPrefs.SetString("unlockedCars",PlayerPrefs.GetString("unlockedCars","1")+","+carClickedNum);
			carsUnlockStatus[carClickedNum-1]=true;
			// The price is taken from the stored coin total, and coinsCount is then reloaded from
			// that stored total.
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",1000) - carsUnlockPrice[carClickedNum - 1] );
			coinsCount=PlayerPrefs.GetInt("Coins",1000);
			coinsText.text=""+coinsCount;
			checkUnlockedCars();
		}else{
			unlockDialog.SetActive(false);
		}
	}

	public void okButtonClicked(int num){
		if (num == 0) {
			notEnoughCoinsDialog.SetActive(false);
		}							
	}


	/// <summary>
	/// With UnlockAllCars set, every car is marked unlocked, the coin text is hidden and coinsCount
	/// is set to 1000000 without being saved. Otherwise the saved comma list is parsed.
	/// </summary>
	public void unlockCarsFromPrefs(){
		if (UnlockAllCars){
			for (int i=0; i<carsUnlockStatus.Length; i++) {
				carsUnlockStatus[i]=true;
			}
			coinsText.enabled=false;
			coinsCount=1000000;
		}else{
			string carsUnlocked = PlayerPrefs.GetString("unlockedCars","1");
			string[] carNums= carsUnlocked.Split(',');
			for (int i=0;i<carNums.Length;i++) {
				// Each entry must be an integer car number from 1 to the array length, because it
				// is parsed and used as an index after subtracting one.
				int currNum=int.Parse(carNums[i]);
				carsUnlockStatus[currNum-1]=true;
			}
		}


	}

}

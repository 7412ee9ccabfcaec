/*
 * Runs one parking level: it counts down a per-second timer, shows the truck's speed and the
 * parking countdown in the UI, reveals parking bays and walls as the stage advances, and handles
 * pause, failure and completion. Rather than being called by the collision and trigger scripts, it
 * polls their static flags (mCar.isGameOver, levelComplete.isLevelComplete,
 * levelComplete.stayTimer) every frame in Update. On completion it writes per-mode progress and
 * credit to PlayerPrefs, which the menu scene reads to unlock levels. Dialog buttons call the
 * public methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameController : MonoBehaviour {
	/// <summary>
	/// These are switched in groups: the controls and the pause button are hidden whenever a pause,
	/// fail or complete dialog is shown.
	/// </summary>
	public GameObject pauseBtn,controlss,pauseDg,levelComDg,levelFailedDg;
	bool isPause;
	/// <summary>
	/// One-shot latch that is true until the level ends. Both end paths clear it, so the completion
	/// block and the gameOver call in Update each run once per scene load, and never both.
	/// </summary>
	bool firstTimeAd;
	public Image progressBar;
	public float progressBar_value;
	public Text percentage,creditText;
	public GameObject bg_progressbar, parking1, parking2, parking3, parking4, parkingWall1, parkingWall2, parkingWall3, parkingWall4;
	/// <summary>
	/// Static stage counter shared with other scripts. Start resets it to 1 because statics keep
	/// their value across scene loads.
	/// </summary>
	public static int nextParking;
	/// <summary>
	/// Seconds left, set in the inspector and decremented once per tick by timerDec.
	/// </summary>
	public int timer;
	public Text timerText,savedTime,kph,mph;

	void  Start (){
		AdsManager.SharedObject().HideBanner();
		nextParking = 1;
		pauseBtn.SetActive(true);
		parking1.SetActive(true);
		parking2.SetActive(false);
		parking3.SetActive(false);
		parking4.SetActive(false);
		parkingWall1.SetActive(false);
		parkingWall2.SetActive(false);
		parkingWall3.SetActive(false);
		parkingWall4.SetActive(false);
		levelFailedDg.SetActive(false);
		progressBar.enabled = false;
		bg_progressbar.SetActive(false);
		// Time.timeScale is global and survives scene loads, so a level loaded from a paused or
		// failed dialog would otherwise start nearly frozen.
		Time.timeScale = 1;
		controlss.SetActive(true);
		pauseDg.SetActive (false);
		isPause = false;
		firstTimeAd = true;
		levelComDg.SetActive(false);
		// The first tick comes after two seconds, then one every second of scaled time, so pausing
		// also stops the countdown.
		InvokeRepeating("timerDec",2,1);
	}
	void  Update (){
		// Because of the firstTimeAd check, a crash after the level is complete no longer fails
		// it.
		if (mCar.isGameOver && firstTimeAd == true) {
			print ("game is over... ");
			gameOver ();
		}
		kph.text  = string.Empty + CarMain.my_speedKph;
		// 0.621371 converts kilometres per hour to miles per hour, and the cast truncates: 50 kph
		// shows as 31 mph.
		mph.text  = string.Empty + (int)(CarMain.my_speedKph * 0.621371f);
		timerText.text  = string.Empty + timer;
		// Walls are only ever switched on here, never off, so a wall raised at an earlier stage
		// stays up at later ones.
		if (nextParking == 2) {
			parking1.SetActive(true);
			parking2.SetActive(true);
			parking3.SetActive(false);
			parking4.SetActive(false);
			parkingWall1.SetActive(true);
		}
		if (nextParking == 3) {
			parking1.SetActive(true);
			parking2.SetActive(true);
			parking3.SetActive(true);
			parking4.SetActive(false);
			parkingWall3.SetActive(true);
		}
		if (nextParking == 4) {
			parking1.SetActive(true);
			parking2.SetActive(true);
			parking3.SetActive(true);
			parking4.SetActive(true);
			parkingWall2.SetActive(true);
		}
		if (nextParking > 4) {
			parkingWall4.SetActive(true);
		}
		// Once the value has gone negative it is no longer refreshed from stayTimer, which leaves
		// the bar hidden.
		if (!(progressBar_value < 0))
		progressBar_value = levelComplete.stayTimer;
		// stayTimer counts down from 10, so a value of 10 fills the bar and 2.5 fills a quarter of
		// it.
		progressBar.fillAmount  = progressBar_value * 0.1f;
		// The bar shows only while the countdown is actually running: it hides at 10 (not yet
		// stopped in the bay) and at or below 0.01 (done). For example, 7.34 shows "73 %".
		if (!(progressBar_value > 9.9f) && !(progressBar_value < 0.01f))
		{
			percentage.text  = (int)(progressBar_value * 10) + " %";
			progressBar.enabled  = true;
			bg_progressbar.SetActive(true);
		}
		else
		{
			bg_progressbar.SetActive(false);
			progressBar.enabled  = false;
		}

		if (Input.GetKeyDown(KeyCode.Escape) && !mCar.isGameOver && !levelComplete.isLevelComplete) 
		{
			isPause = !isPause;
			if(isPause)
			{
				AdsManager.SharedObject().ShowHeyzapInterstitial();
				pauseBtn.SetActive(false);
				pauseDg.SetActive (true);
				controlss.SetActive(false);
				// A tiny scale rather than zero nearly freezes physics and the scaled-time
				// countdown.
				Time.timeScale = 0.00000000001f;
			}
			else
			{
				resumeButtonMethod ();
			}
		}
		// This block runs once, because clearing firstTimeAd below stops it on later frames.
		if (levelComplete.isLevelComplete == true && firstTimeAd == true) {
			print ("level complete here...");
			savedTime.text  = timer + string.Empty;
			levelComDg.SetActive(true);
			controlss.SetActive(false);
			pauseBtn.SetActive(false);
			Time.timeScale = 0.00000000001f;
			firstTimeAd = false;

			// If the stored mode matches none of the four names, no progress or credit is written
			// and creditText keeps its scene value.
			if(PlayerPrefs.GetString("mode") == "oil")
			{
				// Each mode's key stores the last completed scene plus one, so the test passes
				// only for a scene not finished before. Example: key 0, scene 3 gives -1 < 3, so 4
				// is stored and 100 credit added; replaying scene 3 gives 3 < 3, false, so
				// "Already Given" shows.
				if(PlayerPrefs.GetInt("levelComplete_oil") - 1 < Application.loadedLevel)
				{
					PlayerPrefs.SetInt("levelComplete_oil", Application.loadedLevel +1);
					PlayerPrefs.SetInt("credit",PlayerPrefs.GetInt("credit") + 100);
					creditText.text = "$100";
				}
				else
					creditText.text = "Already Given";
			}
			if(PlayerPrefs.GetString("mode") == "container")
			{
				if(PlayerPrefs.GetInt("levelComplete_container") - 1 < Application.loadedLevel)
				{
					PlayerPrefs.SetInt("levelComplete_container", Application.loadedLevel +1);
					PlayerPrefs.SetInt("credit",PlayerPrefs.GetInt("credit") + 100);
					creditText.text = "$100";
				}
				else
					creditText.text = "Already Given";
			}
			if(PlayerPrefs.GetString("mode") == "garbage")
			{
				if(PlayerPrefs.GetInt("levelComplete_garbage") - 1 < Application.loadedLevel)
				{
					PlayerPrefs.SetInt("levelComplete_garbage", Application.loadedLevel +1);
					PlayerPrefs.SetInt("credit",PlayerPrefs.GetInt("credit") + 100);
					creditText.text = "$100";
				}
				else
					creditText.text = "Already Given";
			}
			if(PlayerPrefs.GetString("mode") == "wood")
			{
				if(PlayerPrefs.GetInt("levelComplete_wood") - 1 < Application.loadedLevel)
				{
					PlayerPrefs.SetInt("levelComplete_wood", Application.loadedLevel +1);
					PlayerPrefs.SetInt("credit",PlayerPrefs.GetInt("credit") + 100);
					creditText.text = "$100";
				}
				else
					creditText.text = "Already Given";
			}
			AdsManager.SharedObject().ShowStartAppInterstitial();
		}

	}	
	/// <summary>
	/// When the timer reaches zero, the level fails through gameOver.
	/// </summary>
	void timerDec () {
		if (timer > 0)
			timer--;
		else
			gameOver ();
	}
	/// <summary>
	/// Same effect as pausing with Escape. Setting isPause means the next Escape resumes.
	/// </summary>
	public void pauseBtnButtonMethod(){
		isPause=true;
		pauseBtn.SetActive(false);
		pauseDg.SetActive (true);
		controlss.SetActive(false);
		Time.timeScale = 0.00000000001f;
		AdsManager.SharedObject().ShowHeyzapInterstitial();
	}
	public void homeButtonMethod(){
		// Scene index 0 is the menu; the menu's level buttons load scenes 1 to 20.
		Application.LoadLevel(0);
	}
	public void restartButtonMethod(){
		// isGameOver is static and outlives the scene load, so it is cleared before reloading.
		mCar.isGameOver = false;
		Application.LoadLevel (Application.loadedLevel);
	}
	/// <summary>
	/// Also reached from the Escape toggle in Update, so both resume paths restore the same state.
	/// </summary>
	public void resumeButtonMethod(){
		Time.timeScale = 1;
		pauseBtn.SetActive(true);
		pauseDg.SetActive (false);
		controlss.SetActive(true);
		isPause = false;
	}
	public void nextButtonMethod()
	{
		// Only leaving a mode's last level (5, 10 or 15) switches the mode; finishing scene 5
		// stores 6, which passes the oil threshold.
		if(Application.loadedLevel == 5 && PlayerPrefs.GetInt("levelComplete_oil") > 5)
			PlayerPrefs.SetString("mode", "container");
		if(Application.loadedLevel == 10 && PlayerPrefs.GetInt("levelComplete_container") > 10)
			PlayerPrefs.SetString("mode", "garbage");
		if(Application.loadedLevel == 15 && PlayerPrefs.GetInt("levelComplete_garbage") > 15)
			PlayerPrefs.SetString("mode", "wood");
		
		// Levels are laid out by build index, so the next level is the next scene.
		Application.LoadLevel(Application.loadedLevel + 1);
		PlayerPrefs.Save();
	}
	public void gameOver(){
		// A timeout fails the level too: Escape and level complete are ignored from here on.
		mCar.isGameOver = true;
		firstTimeAd = false;
		levelFailedDg.SetActive(true);
		controlss.SetActive(false);
		pauseBtn.SetActive(false);
		AdsManager.SharedObject().ShowStartAppInterstitial();
		Time.timeScale = 0.00000000001f;
	}
}

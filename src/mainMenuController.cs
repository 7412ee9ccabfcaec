/*
 * Drives the main menu scene: sound toggling, a chain of dialogs (mode select, then level select,
 * plus help and quit), and loading level scenes 1 to 20. Each time it runs, Start rebuilds the
 * unlock state from the per-mode progress keys that gameController writes, hiding lock overlays
 * for levels and modes already earned. The chosen mode is stored under "mode" before a level
 * loads, and gameController uses it to pick which progress key a completion updates. Escape steps
 * back through open dialogs via backButtonMethod, or toggles the quit dialog when none is open.
 */
using UnityEngine;

using UnityEngine.UI;
public class mainMenuController : MonoBehaviour {

    /// <summary>
    /// Tracks whether the quit dialog is showing. Escape toggles it, and both the No button and
    /// every back step clear it.
    /// </summary>
    bool isQuit;
    public GameObject soundOn, soundOff, QuitDg, levelSelectiocDg, modeSelectiocDg, helpDg;
    public GameObject lockButton2, lockButton3, lockButton4, lockButton5, lockButton6,
                      lockButton7, lockButton8, lockButton9, lockButton10, lockButton11,
                      lockButton12, lockButton13, lockButton14, lockButton15, lockButton16,
                      lockButton17, lockButton18, lockButton19, lockButton20;
    public GameObject oilTankMode, containerMode, garbageMode, woodMode;
    public GameObject containerLock, garbageLock, woodLock;
    /// <summary>
    /// Record which dialog is open. Update reads them to decide whether Escape goes back or toggles
    /// quit.
    /// </summary>
    bool isLevelDgActive,isModeDgActive, isHelpActive;
    public GameObject loading;
    public Text totalCredit;
    public GameObject buttonPanel, adsFreeDg;
    bool isAdDg;
    void Start()
    {
        isAdDg = false;
        buttonPanel.SetActive(true);
        totalCredit.text  = "$ " + (PlayerPrefs.GetInt("credit") + string.Empty);
        isHelpActive = false;
        PlayerPrefs.GetString("mode");
        isLevelDgActive = false;
        isModeDgActive = false;
        // Screen.sleepTimeout is a global setting, so the screen also stays awake in the level
        // scenes.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PlayerPrefs.GetInt("levelComplete_oil");
        PlayerPrefs.GetInt("levelComplete_container");
        PlayerPrefs.GetInt("sound");
        // PlayerPrefs.GetInt returns 0 for a missing key, so on first launch sound starts muted
        // until the player turns it on. Any other stored value leaves the inspector state as it
        // is.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            AudioListener.volume = 0;
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioListener.volume = 1;
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
        // Each key holds the last completed scene plus one, so "> n" means scene n is done and
        // level n+1 opens. Example: levelComplete_oil of 4 hides locks 2, 3 and 4, while level 5
        // stays locked.
        if (PlayerPrefs.GetInt("levelComplete_oil") > 1)
            lockButton2.SetActive(false);

        if (PlayerPrefs.GetInt("levelComplete_oil") > 2)
            lockButton3.SetActive(false);
        if (PlayerPrefs.GetInt("levelComplete_oil") > 3)
            lockButton4.SetActive(false);
        if (PlayerPrefs.GetInt("levelComplete_oil") > 4)
            lockButton5.SetActive(false);
        // Finishing scene 5 opens both the container mode and level 6. Level 6 is also opened once
        // container progress passes 6, so it stays unlocked from that mode's own key as well.
        if (PlayerPrefs.GetInt("levelComplete_oil") > 5)
        {
            containerLock.SetActive(false);
            lockButton6.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete_container") > 6)
        {
            lockButton6.SetActive(false);
            lockButton7.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete_container") > 7)
            lockButton8.SetActive(false);
        if (PlayerPrefs.GetInt("levelComplete_container") > 8)
            lockButton9.SetActive(false);
        if (PlayerPrefs.GetInt("levelComplete_container") > 9)
            lockButton10.SetActive(false);
        if (PlayerPrefs.GetInt("levelComplete_container") > 10)
        {
            garbageLock.SetActive(false);
            lockButton11.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete_garbage") > 11)
        {
            lockButton11.SetActive(false);
            lockButton12.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete_garbage") > 12)
            lockButton13.SetActive(false);
        if (PlayerPrefs.GetInt("levelComplete_garbage") > 13)
            lockButton14.SetActive(false);
        if (PlayerPrefs.GetInt("levelComplete_garbage") > 14)
            lockButton15.SetActive(false);
        if (PlayerPrefs.GetInt("levelComplete_garbage") > 15)
        {
            woodLock.SetActive(false);
            lockButton16.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete_wood") > 16)
        {
            lockButton16.SetActive(false);
            lockButton17.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete_wood") > 17)
            lockButton18.SetActive(false);
        if (PlayerPrefs.GetInt("levelComplete_wood") > 18)
            lockButton19.SetActive(false);
        if (PlayerPrefs.GetInt("levelComplete_wood") > 19)
            lockButton20.SetActive(false);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			if (isLevelDgActive == true || isModeDgActive == true || isHelpActive == true || isAdDg == true)
				backButtonMethod ();
			else{
				isQuit = !isQuit;
				if(isQuit)
				{
					buttonPanel.SetActive(false);
					QuitDg.SetActive(true);
				}
				else
				{
					QuitDg.SetActive(false);
					buttonPanel.SetActive(true);
				}	
			}
		}

    }
    public void playButtonMethod()
    {
        buttonPanel.SetActive(false);
        isModeDgActive = true;
        modeSelectiocDg.SetActive(true);
    }
    /// <summary>
    /// Opens a store listing page in the browser or store app.
    /// </summary>
    public void moreButtonMethod()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Syvalin+Cylavel+Games");
    }
    /// <summary>
    /// Muting stores 0, the value Start treats as muted; soundOffMethod stores 1 for full volume.
    /// </summary>
    public void soundOnMethod()
    {
        PlayerPrefs.SetInt("sound", 0);
        soundOn.SetActive(false);
        AudioListener.volume = 0;
        soundOff.SetActive(true);
    }
    public void soundOffMethod()
    {
        PlayerPrefs.SetInt("sound", 1);
        soundOn.SetActive(true);
        AudioListener.volume = 1;
        soundOff.SetActive(false);
    }
    public void noButtonMethod()
    {
        buttonPanel.SetActive(true);
        QuitDg.SetActive(false);
        isQuit = false;
    }
    public void yesButtonMethod()
    {
        Application.Quit();
    }
    /// <summary>
    /// Each level button switches on the loading panel, then loads the scene whose build index
    /// equals its level number.
    /// </summary>
    public void level1_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(1);
    }
    public void level2_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(2);
    }
    public void level3_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(3);
    }
    public void level4_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(4);
    }
    public void level5_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(5);
    }
    public void level6_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(6);
    }
    public void level7_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(7);
    }
    public void level8_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(8);
    }
    public void level9_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(9);
    }
    public void level10_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(10);
    }
    public void level11_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(11);
    }
    public void level12_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(12);
    }
    public void level13_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(13);
    }
    public void level14_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(14);
    }
    public void level15_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(15);
    }
    public void level16_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(16);
    }
    public void level17_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(17);
    }
    public void level18_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(18);
    }
    public void level19_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(19);
    }
    public void level20_ButtonMethod()
    {
        loading.SetActive(true);
        Application.LoadLevel(20);
    }

    /// <summary>
    /// Order matters here: the mode check runs before the level check, which reopens the mode
    /// dialog, so one press moves back one step. If the checks were swapped, a press from level
    /// select would close both dialogs and show the main buttons.
    /// </summary>
    public void backButtonMethod()
    {
        if(isModeDgActive)
        {
            buttonPanel.SetActive(true);
            isModeDgActive = false;
            modeSelectiocDg.SetActive(false);
        }
        if(isLevelDgActive)
        {
            // The button panel stays hidden because the mode dialog takes the place of level
            // select.
            buttonPanel.SetActive(false);
            isLevelDgActive = false;
            levelSelectiocDg.SetActive(false);
            isModeDgActive = true;
            modeSelectiocDg.SetActive(true);
        }
        // Help and the ad dialog close independently of the mode and level chain.
        if (isHelpActive)
            helpBackButtonMethod ();
		if (isAdDg) {
			adsFreeDg.SetActive (false);
			isAdDg = false;
		}
        // Clearing the quit toggle makes the next Escape with no dialog open the quit dialog
        // instead of closing it.
        isQuit = false;
    }


    /// <summary>
    /// Each mode button stores the mode name that gameController reads at completion, shows only
    /// that mode's panel in level select, and swaps the mode dialog for level select.
    /// </summary>
    public void oilButtonMethod()
    {
        oilTankMode.SetActive(true);
        containerMode.SetActive(false);
        garbageMode.SetActive(false);
        woodMode.SetActive(false);
        isLevelDgActive = true;
        levelSelectiocDg.SetActive(true);
        isModeDgActive = false;
        modeSelectiocDg.SetActive(false);
        PlayerPrefs.SetString("mode", "oil");
    }
    public void containerButtonMethod()
    {
        PlayerPrefs.SetString("mode", "container");
        oilTankMode.SetActive(false);
        containerMode.SetActive(true);
        garbageMode.SetActive(false);
        woodMode.SetActive(false);
        isLevelDgActive = true;
        levelSelectiocDg.SetActive(true);
        isModeDgActive = false;
        modeSelectiocDg.SetActive(false);
    }
    public void garbageButtonMethod()
    {
        PlayerPrefs.SetString("mode", "garbage");
        oilTankMode.SetActive(false);
        containerMode.SetActive(false);
        garbageMode.SetActive(true);
        woodMode.SetActive(false);
        isLevelDgActive = true;
        levelSelectiocDg.SetActive(true);
        isModeDgActive = false;
        modeSelectiocDg.SetActive(false);
    }
    public void woodButtonMethod()
    {
        PlayerPrefs.SetString("mode", "wood");
        oilTankMode.SetActive(false);
        containerMode.SetActive(false);
        garbageMode.SetActive(false);
        woodMode.SetActive(true);
        isLevelDgActive = true;
        levelSelectiocDg.SetActive(true);
        isModeDgActive = false;
        modeSelectiocDg.SetActive(false);
    }

    /// <summary>
    /// Shares the same store link through SocialNetworks.
    /// </summary>
    public void shareButtonMethod()
    {
        SocialNetworks.ShareURL("CCTT", "https://play.google.com/store/apps/developer?id=Syvalin+Cylavel+Games");
    }
    public void helpButtonMethod()
    {
        isHelpActive = true;
        helpDg.SetActive(true);
    }
    public void helpBackButtonMethod()
    {
        isHelpActive = false;
        helpDg.SetActive(false);
    }
    /// <summary>
    /// This only hides the overlays and writes nothing to PlayerPrefs, so the next Start locks them
    /// again unless the progress keys already pass the thresholds.
    /// </summary>
    public void buyContainerMode()
    {
        containerLock.SetActive(false);
        lockButton6.SetActive(false);
    }
    public void buyGarbageMode()
    {
        garbageLock.SetActive(false);
        lockButton11.SetActive(false);
    }
    public void buyWoodMode()
    {
        woodLock.SetActive(false);
        lockButton16.SetActive(false);
    }
}

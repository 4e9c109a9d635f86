/*
 * Drives the in-game HUD. It shows the localized world and level label, up to three collected-coin
 * icons and the switch-blocks button, and handles reset, pause and switch presses. Reset and
 * leaving both fade the cover texture to opaque with time scale ignored, then reset through
 * LevelManager or load world selection from the fade's completion callback. onReset returns the
 * HUD to its starting state and is the only place here that unblocks clicks after a reset fade.
 */
using UnityEngine;

public class HudController : MonoBehaviour {

    public GameObject   m_coinAcquired1;
    public GameObject   m_coinAcquired2;
    public GameObject   m_coinAcquired3;
    public UILabel      m_levelText;
    public GameObject   m_switchBlocksButton;
    public GameObject   m_switchBlockClicked;
    private int         m_currentCoins;
    private bool        clickblocked = false;
    public UIWidget     m_fadeTexture;
    public GameObject   m_loadingText;
    public AudioClip    m_soundLegoClick;

    private bool m_redBlocksActived = true;

    public static HudController instance = null;

    public int getCurrentCoins() { 
        return m_currentCoins;
    }

    void Awake() { 
        instance = this;
    }

	// Use this for initialization
	void Start () {
        m_levelText.text = string.Format(Localization.instance.Get("HUD_Level"), LevelManager.instance.m_world,
                                         LevelManager.instance.m_level);

        switchBlockButtonCheck();

        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f,
           "easetype", "linear", "onupdate", "setAlpha"));

        SoundManager.instance.playMusic (SoundManager.MusicTypes.game);

    }

    public void switchBlockButtonCheck() { 
        if (LevelManager.instance.hasSwitchBlocks()) {
            m_switchBlocksButton.SetActive(true);
        } else { 
            m_switchBlocksButton.SetActive(false);
        }
    }
	
	public void onResetClick() { 

        // Stays blocked from the reset press until onReset clears the flag, so a second tap during
        // the fade cannot start another reset.
        if (clickblocked)
            return;
		
        SoundManager.instance.playClickSound ();
        clickblocked = true;
		Debug.Log ("RESETEANDO EL NIVEL ......");
        fadeAndReset();
	}
	
	public void onMenuClick() { 
        if (clickblocked)
            return;
        SoundManager.instance.playClickSound ();
        PauseController.instance.startPause();
	}

    public void addCoin() { 
        // Shows the icon matching the coin's order: the first call lights icon 1 and the third
        // lights icon 3; a fourth call only raises the count.
        switch(m_currentCoins) { 
            case 0:
                m_coinAcquired1.SetActive(true);
                break;
            case 1:
                m_coinAcquired2.SetActive(true);
                break;
            case 2:
                m_coinAcquired3.SetActive(true);
                break;
        }
        m_currentCoins ++;
    }

    public void onReset() { 
        m_coinAcquired1.SetActive(false);
        m_coinAcquired2.SetActive(false);
        m_coinAcquired3.SetActive(false);
        m_currentCoins = 0;
        m_switchBlockClicked.SetActive(false);

        m_levelText.text = string.Format(Localization.instance.Get("HUD_Level"), LevelManager.instance.m_world,
                                         LevelManager.instance.m_level);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f,
          "easetype", "linear", "onupdate", "setAlpha"));

        clickblocked = false;

        switchBlockButtonCheck();

        // Restores the field's initial value so the next switch press turns the red set off again.
        m_redBlocksActived = true;
        m_switchBlockClicked.SetActive(false);
    }

    public void switchBlocks() { 
        if (LevelManager.instance.hasLevelEnded() || GameManager.instance.isPaused())
            return;

        Debug.Log("ACCION SWITCH BLOCKS");
        // Each press flips between the two block sets. The pressed overlay shows while the red set
        // is off, and the press counts as a level move and closes a switch tutorial.
        m_redBlocksActived = !m_redBlocksActived;

        m_switchBlockClicked.SetActive(!m_redBlocksActived);

        LevelManager.instance.activeToggleBlocks(m_redBlocksActived);
        SoundManager.instance.playSfx(m_soundLegoClick);

        TutorialManager.instance.closeTutorial(Tutorial.CloseType.SwitchPressed);
        LevelManager.instance.addLevelMove ();


    }

    public void setAlpha(float newAlpha) { 
        
        m_fadeTexture.alpha = newAlpha;
        
    }

    public void fadeAndReset() { 
		clickblocked = true;
		// ignoretimescale makes the fade advance on real time, so it completes even with
		// Time.timeScale at zero.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f,
		                                       "easetype", "linear", "onupdate", "setAlpha", 
                                               "ignoretimescale", true,
		                                       "oncomplete", "onEndFadeReset"));
	}
	
	public void fadeAndGoWorlds() {
		clickblocked = true;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f,
		                                       "easetype", "linear", "onupdate", "setAlpha", 
                                               "ignoretimescale", true,
		                                       "oncomplete", "goWorlds"));
		m_loadingText.SetActive (true);
		ProfileData.instance.showRateUs ();
	}
	
	private void goWorlds() { 
        PauseController.instance.closePauseOnReset();
		string levelStr = "worldSelection" + QualityManager.instance.getQualitySuffix ();
		Application.LoadLevel (levelStr);
	}
	
	/// <summary>
	/// Runs once the screen is opaque: it resets the level, then closes the pause screen and ends
	/// the tally.
	/// </summary>
	private void onEndFadeReset() { 
		LevelManager.instance.ResetLevel ();
        PauseController.instance.closePauseOnReset();
        TallyController.instance.endTally();
	}
}

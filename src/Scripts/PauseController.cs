/*
 * Drives the in-game pause overlay: startPause disables the HUD buttons, shows the panel, fades it
 * in and pauses the game, and the menu buttons leave through fades whose iTween callbacks finish
 * the job. Continue fades the panel out, and then endPause restores the HUD and resumes. Levels
 * and Main Menu fade a full-screen texture in, then resume and load a scene named with the quality
 * suffix. The clickblocked flag makes the buttons ignore input while one of these transitions is
 * running.
 */
using UnityEngine;

public class PauseController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	public static PauseController instance = null;
	
	public GameObject m_pauseParent;
	public UIWidget m_pausePanel;
	public UIButton[] m_hudButtons;
	public UIWidget m_fadeTexture;
	public GameObject m_loadingText;
	public GameObject m_pauseParticle;
	public UILabel m_bestScoreText;
	
	bool clickblocked = false;

	void Awake() 
	{
        instance = this;
    }
			
	public void startPause() {

		for(int i=0; i<m_hudButtons.Length; ++i) {
			GUIEventHandler.disableButton(m_hudButtons[i]);
		}

		m_pauseParent.SetActive(true);
		m_pauseParticle.SetActive(true);

		// iTween calls setPauseAlpha by name on each update, and ignoretimescale keeps the tween
		// advancing regardless of Time.timeScale.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easetype", "linear", "onupdate", "setPauseAlpha", "ignoretimescale", true));

		GameManager.instance.pauseGame();

		// World and level are one-based, hence the minus one: world 1, level 1 reads cell [0, 0].
		m_bestScoreText.text = string.Format(Localization.instance.Get("MENU_BestScore"), ProfileData.instance.m_levelScore[LevelManager.instance.m_world-1, LevelManager.instance.m_level-1]);

		admob_test.instancia.HideBanner();
	}
	
	void endPause() {

		for(int i=0; i<m_hudButtons.Length; ++i) {
			GUIEventHandler.enableButton(m_hudButtons[i]);
		}

		m_pauseParent.SetActive(false);
		m_pauseParticle.SetActive(false);

		clickblocked = false;

		GameManager.instance.resumeGame();
	}

	public void onContinue() {

		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();	
		
		clickblocked = true;

		// endPause is reached only through this oncomplete string, so renaming it or setPauseAlpha
		// silently stops the transition.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.2f, "easetype", "linear", "onupdate", "setPauseAlpha", "ignoretimescale", true, "oncomplete", "endPause"));
	}

	public void onSkipLevel() {
		
		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();	
		
		clickblocked = true;
		
		var parameters = new System.Collections.Generic.Dictionary<string,string>();
		// Flattens to a one-based running level number: with 20 levels per world, world 2 level 3
		// gives 1*20+3 = 23.
		int actualLevel = (LevelManager.instance.m_world-1)*LevelManager.levelsPerWorld + LevelManager.instance.m_level;
		
		parameters.Add("Level", "" + actualLevel);
		
		FlurryAndroid.logEvent("Skip Level", parameters);
		LevelManager.instance.skipLevel();
	}

	public void onLevels() {

		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();	
		
		clickblocked = true;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easetype", "linear", "onupdate", "setFadeAlpha", "ignoretimescale", true, "oncomplete", "goToLevels"));
		
		m_loadingText.SetActive(true);
	}
	
	public void goToLevels() {

		// Undoes the pauseGame call from startPause before the scene is replaced.
		GameManager.instance.resumeGame();
		
		string levelName = "levelSelection" + QualityManager.instance.getQualitySuffix();
		Application.LoadLevel(levelName);
	}

	public void onMainMenu() {
		
		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();	
		
		clickblocked = true;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easetype", "linear", "onupdate", "setFadeAlpha", "ignoretimescale", true, "oncomplete", "goToMainMenu"));
		
		m_loadingText.SetActive(true);
	}
	
	public void goToMainMenu() {

		GameManager.instance.resumeGame();
		
		string levelName = "main" + QualityManager.instance.getQualitySuffix();
		Application.LoadLevel(levelName);
	}

	public void setPauseAlpha(float newAlpha) {
		m_pausePanel.alpha = newAlpha;
	}
	
	public void setFadeAlpha(float newAlpha) {
		m_fadeTexture.alpha = newAlpha;
	}

	public void closePauseOnReset() {
		m_pausePanel.alpha = 0f;
		endPause();
	}
}

/*
 * Runs the main-menu settings panel and its two confirmation dialogs, one for resetting data and
 * one for exiting. Opening settings disables the main-menu buttons and fades the panel in. Each
 * dialog disables the settings buttons and fades in, and on close it fades out and re-enables them
 * from an iTween oncomplete callback called by name. Buttons also set GUIEventHandler's backAction
 * so the back key matches the layer on screen. The clickblocked flag is raised while a closing
 * fade runs and is cleared by the matching completion method, so repeated taps are ignored
 * meanwhile.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour 
{
	public static SettingsController instance = null;
	
	public GameObject m_settingsParent;
	public UIWidget m_settingsPanel;
	public UIButton[] m_mainMenuButtons;

	public UIButton[] m_buttons;

	public GameObject m_resetMessageParent;
	public UIWidget m_resetMessagePanel;

	public GameObject m_exitMessageParent;
	public UIWidget m_exitMessagePanel;

	public GameObject m_iCloudButton;
	public UILabel m_iCloudLabel;

	bool clickblocked = false;
	
	void Awake() 
	{
		instance = this;
	}

	public void startSettings() {

		for(int i=0; i<m_mainMenuButtons.Length; ++i) {
			GUIEventHandler.disableButton(m_mainMenuButtons[i]);
		}

		m_settingsParent.SetActive(true);

		// Unlike the dialogs' closing fades, this fade sets no ignoretimescale, so it follows
		// Time.timeScale.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easetype", "linear", "onupdate", "setSettingsAlpha"));

		m_iCloudLabel.text = ( ProfileData.instance.m_iCloudEnabled ) ? Localization.instance.Get("SETTINGS_IcloudOn") : Localization.instance.Get("SETTINGS_IcloudOff");

		// The cloud toggle is hidden every time the panel opens, although its label is still
		// refreshed above.
		m_iCloudButton.SetActive(false);
	}
	
	void endSettings() {

		for(int i=0; i<m_mainMenuButtons.Length; ++i) {
			GUIEventHandler.enableButton(m_mainMenuButtons[i]);
		}

		m_settingsParent.SetActive(false);
		
		clickblocked = false;
	}

	public void onExit() {

		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		clickblocked = true;
		
		// endSettings restores the main-menu buttons and clears clickblocked only after this fade
		// completes.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.2f, "easetype", "linear", "onupdate", "setSettingsAlpha", "oncomplete", "endSettings"));

		GUIEventHandler.instance.backAction = GUIEventHandler.BackAction.Quit;
	}

	public void onResetData() {

		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();

		// This does not raise clickblocked; instead the dialog blocks repeat taps by disabling the
		// settings buttons.
		showResetMessage();

		GUIEventHandler.instance.backAction = GUIEventHandler.BackAction.CloseResetMessage;
	}

	void showResetMessage() {

		for(int i=0; i<m_buttons.Length; ++i) {
			GUIEventHandler.disableButton(m_buttons[i]);
		}

		m_resetMessageParent.SetActive(true);
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easetype", "linear", "onupdate", "setResetMessageAlpha"));
	}

	public void onCredits() {
		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();

		CreditsController.instance.showCredits();
		// Hides the settings parent at once with no fade; showSettings is the public way to bring
		// it back.
		hideSettings();

		GUIEventHandler.instance.backAction = GUIEventHandler.BackAction.CloseCredits;

		AchievementManager.instance.CheckAchievement(AchievementManager.Achievements.WatchCredits);
	}

	public void onExitCerrarGame()
	{
		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		showExitMessage();
	}

	public void showExitMessage(){
		for(int i=0; i<m_buttons.Length; ++i) {
			GUIEventHandler.disableButton(m_buttons[i]);
		}
		
		m_exitMessageParent.SetActive(true);

		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easetype", "linear", "onupdate", "setExitMessageAlpha"));

	}

	public void onExitMessageYes()
	{
		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		clickblocked = true;
		// Checks for a missing banner instance before quitting.
		if(admob_test.instancia != null)
			admob_test.instancia.HideBanner();
		Application.Quit();
	}

	public void onExitMessageNo()
	{
		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		clickblocked = true;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.2f, "easetype", "linear", "onupdate", "setExitMessageAlpha", "ignoretimescale", true, "oncomplete", "exitMessageRemoved"));
	}

	void exitMessageRemoved() {

		for(int i=0; i<m_buttons.Length; ++i) {
			GUIEventHandler.enableButton(m_buttons[i]);
		}
		
		m_exitMessageParent.SetActive(false);
		clickblocked = false;
	}



	public void onMoreGames() {
		
		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();

		// Marks every level of every world as unlocked using zero-based indices, for worldsCount
		// times levelsPerWorld calls in all.
		for(int w=0; w<LevelManager.worldsCount; ++w) {
			for(int l=0; l<LevelManager.levelsPerWorld; ++l) {
				ProfileData.instance.setLevelUnblocked(w, l);
			}
		}
	}

	public void onICloud() {

		if(clickblocked)
			return;

		SoundManager.instance.playClickSound();
		
		// The label is re-read from the profile after switching, so it shows the stored state
		// rather than assuming a flip.
		ProfileData.instance.switchICloudSupport();

		m_iCloudLabel.text = ( ProfileData.instance.m_iCloudEnabled ) ? Localization.instance.Get("SETTINGS_IcloudOn") : Localization.instance.Get("SETTINGS_IcloudOff");
	}

	public void onResetMessageYes() {
		
		if(clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		
		// The profile is reset immediately; the fade that follows only dismisses the dialog.
		ProfileData.instance.resetProfile();

		clickblocked = true;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.2f, "easetype", "linear", "onupdate", "setResetMessageAlpha", "ignoretimescale", true, "oncomplete", "resetMessageRemoved"));

		// Both answers return the back key to closing the settings panel, since the dialog is
		// gone.
		GUIEventHandler.instance.backAction = GUIEventHandler.BackAction.CloseSetting;
	}

	public void onResetMessageNo() {
		
		if(clickblocked)
			return;
		
		
		SoundManager.instance.playClickSound();

		clickblocked = true;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.2f, "easetype", "linear", "onupdate", "setResetMessageAlpha", "ignoretimescale", true, "oncomplete", "resetMessageRemoved"));

		GUIEventHandler.instance.backAction = GUIEventHandler.BackAction.CloseSetting;
	}
	
	/// <summary>
	/// Shared completion for both reset answers; it clears the clickblocked flag that either answer
	/// raises.
	/// </summary>
	void resetMessageRemoved() {

		for(int i=0; i<m_buttons.Length; ++i) {
			GUIEventHandler.enableButton(m_buttons[i]);
		}

		m_resetMessageParent.SetActive(false);
		clickblocked = false;
	}
	
	public void hideSettings()
	{
		m_settingsParent.SetActive(false);
	}
	
	public void showSettings()
	{
		m_settingsParent.SetActive(true);
	}
	
	public void setSettingsAlpha(float newAlpha) {
		m_settingsPanel.alpha = newAlpha;
	}

	public void setResetMessageAlpha(float newAlpha) {
		m_resetMessagePanel.alpha = newAlpha;
	}

	public void setExitMessageAlpha(float newAlpha) {
		m_exitMessagePanel.alpha = newAlpha;
	}
}

/*
 * Runs the main menu. Start fades the screen in, plays menu music and requests the main-menu
 * content placement; for a signed-out user it also shows the sign-in button and arms a polling
 * timer. Update polls sign-in every five seconds until it succeeds and maps the back key to
 * backAction. Pressing play blocks all later button handlers, fades to opaque, then loads the
 * world-selection scene.
 */
using UnityEngine;

public class GUIEventHandler : MonoBehaviour {

    /// <summary>
    /// Set once play is pressed and never cleared here, so every button handler ignores input from
    /// then on.
    /// </summary>
    private bool clickblocked = false;
    public GameObject m_googleButton;
    public UITexture m_fadeTexture;
    static float s_checkAutenticationTime = 5.0f;

    private float       m_checkAutenticationTimer;

    public enum BackAction { 
        Quit,
        CloseSetting,
        CloseCredits,
        CloseResetMessage
    }
    public BackAction backAction;

    public static GUIEventHandler instance;

    void Awake() {
        instance = this;
    }

	// Use this for initialization
	void Start () {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f,
           "easetype", "linear", "onupdate", "setAlpha"));

        SoundManager.instance.playMusic (SoundManager.MusicTypes.mainMenu);

        if (PlayHavenManager.Instance) { 
            PlayHavenManager.Instance.ContentRequest("mainmenu");
        }

        if (!Social.localUser.authenticated) {
            m_googleButton.SetActive(true);
            m_checkAutenticationTimer = s_checkAutenticationTime;
        }
	}

    void Update() {
        // A timer at or below zero means polling is off; it is rearmed to five seconds while the
        // user stays signed out and left off once sign-in is seen.
        if (m_checkAutenticationTimer > 0) { 
            m_checkAutenticationTimer -= Time.deltaTime;
            if (m_checkAutenticationTimer <= 0) {
                if (Social.localUser.authenticated) {
                    m_googleButton.SetActive(false);
                } else {
                    m_checkAutenticationTimer = s_checkAutenticationTime;

                }

            }
        }

        if (Input.GetKeyDown (KeyCode.Escape)) {
            // The back key runs whichever action backAction holds; onSettings sets it to
            // CloseSetting.
            switch(backAction) { 
                case BackAction.Quit:
                    Application.Quit ();
                    break;
                case BackAction.CloseCredits:
                    CreditsController.instance.OnCloseCredits ();
                    break;
                case BackAction.CloseResetMessage:
                    SettingsController.instance.onResetMessageNo ();
                    break;
                case BackAction.CloseSetting:
                    SettingsController.instance.onExit ();
                    break;
            }
        }
    }

    void OnDestroy() { 
        iTween.Stop();
    }

    public void eventPlayClicked() {
        if (clickblocked)
                return;

        SoundManager.instance.playClickSound ();
        Debug.Log("Play Click, GUIEventHandler.cs");
        clickblocked = true;
        // The menu fades to opaque over 0.2 s before endStart changes scene.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f,
           "easetype", "linear", "onupdate", "setAlpha", "oncomplete", "endStart"));
    }


    public void onSettings() {
        if (clickblocked)
            return;

        SoundManager.instance.playClickSound ();
        SettingsController.instance.startSettings();
        backAction = BackAction.CloseSetting;
    }

    public void onFacebook() { 
        if (clickblocked)
            return;

        SoundManager.instance.playClickSound ();
        Application.OpenURL("https://www.facebook.com/ExampleStudio");
        FlurryAndroid.logEvent("Open Facebook MainMenu");
    }

    public void onTwitter() { 
        if (clickblocked)
            return;

        SoundManager.instance.playClickSound ();
        Application.OpenURL("https://twitter.com/ExampleStudio");
        FlurryAndroid.logEvent("Open Twitter MainMenu");
    }

    public void onGoogle() { 
        if (clickblocked)
            return;

        SoundManager.instance.playClickSound ();
        // No callback is passed, so the sign-in result is picked up only by the polling in Update,
        // and only while its timer is armed.
        Social.localUser.Authenticate(null);
    }

    public void endStart() { 
        string levelStr = "worldSelection" + QualityManager.instance.getQualitySuffix ();
		Debug.Log ("CARGANDO LOS MUNDOSSSS");
        Application.LoadLevel (levelStr);

        if (PlayHavenManager.Instance) { 
            PlayHavenManager.Instance.ContentRequest("selectworld");
        }
    }

    public void setAlpha(float newAlpha) { 
        
        m_fadeTexture.alpha = newAlpha;
        
    }

    /// <summary>
    /// Toggles both the button component and the Collider on its object; without a Collider,
    /// GetComponent returns null and the call throws.
    /// </summary>
    public static void enableButton(UIButton button) {
        button.enabled = true;
        button.gameObject.GetComponent<Collider>().enabled = true;
    }

    public static void disableButton(UIButton button) {
        button.enabled = false;
        button.gameObject.GetComponent<Collider>().enabled = false;
    }

}

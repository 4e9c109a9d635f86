/*
 * Drives the world-selection screen: a row of doors under one parent is slid horizontally to
 * centre the chosen door, and a sphere bar mirrors the chosen index. FingerGestures events drag
 * the row, snap it to the nearest door, step it on fast swipes, and handle taps on spheres and
 * doors through a 2D raycast. A door tap either opens a popup or starts a fade whose completion
 * loads the next scene. clickblocked and unsubscribing the gesture handlers keep input out during
 * fades and popups, while backAction decides what Escape does.
 */
using UnityEngine;

public class WorldSelectController : MonoBehaviour {
    /// <summary>
    /// Each popup sets its own close action here, and dismissing it resets the action to Back.
    /// </summary>
    public enum BackAction
    {
        Back,
        CloseCoinsMessage,
        CloseRateMessage
    }

    //must be set
    public GoogleAnalyticsV3 googleAnalytics;
    public GameObject doors;                 // Main Object for Doors 
    public GameObject[] doorsList;  // Array for doors (Type: Prefabs)
    public GameObject[] sphereList;
    public UITexture m_fadeTexture;
    public UILabel m_totalCoins;
    /// <summary>
    /// Indexed in parallel with doorsList and sphereList: door i's lock state and unlock cost come
    /// from m_doorControllers[i].
    /// </summary>
    public DoorController[] m_doorControllers;
    public GameObject m_coinsMessageParent;
    public UIWidget m_coinsMessagePanel;
    public UILabel m_coinsMessageText;
    public GameObject m_rateMessageParent;
    public UIWidget m_rateMessagePanel;
    public UILabel m_rateMessageText;
    public UIButton[] m_buttons;

    //booleans and private variables
    int currentDoor;      // Current door (Type: Int)
    /// <summary>
    /// Set when a fade or popup dismissal starts, and cleared only by the popup-removal callbacks.
    /// Scene-loading fades leave it set because the loaded scene replaces this one.
    /// </summary>
    bool clickblocked;    // A check for blockin the screen when scale is made
	/// <summary>
	/// Marks a drag end that switched doors, so a swipe reported before the next Update clears it
	/// does not step a further door.
	/// </summary>
	bool m_movedThisStep;

    public BackAction backAction;

    /// <summary>
    /// Scales a drag's screen-width fraction into world units. With 0.01, a 200-pixel drag on a
    /// 1000-pixel screen moves the row 0.2 × 0.01 = 0.002 units.
    /// </summary>
    public float factor = 0.01f;
    /// <summary>
    /// Swipes slower than this are ignored, leaving drag-end snapping to pick the door.
    /// </summary>
    public float minVelocity = 1000.0f;

	// Use this for initialization
	void Start () {
        // Converts the saved one-based world to an index, so the default 1 becomes door 0.
        currentDoor = PlayerPrefs.GetInt("selectedWorld", 1);
        currentDoor--;

        // The first locked door whose controller says it can unlock becomes current and is
        // unlocked. The break limits this to one door per Start.
        for (int i = 0; i < m_doorControllers.Length; i++)
        {
            if (m_doorControllers[i].isLocked() &&m_doorControllers[i].canUnlock())
            {
                currentDoor = i;
                m_doorControllers[i].unlockDoor();
                break;
            }
        }

        GameObject door = doorsList[currentDoor];
        SphereBar.instance.Activate(currentDoor);
        // Putting the parent at minus the door's x brings that door to the centre; the
        // two-argument Vector3 sets z to 0.
        doors.transform.position = new Vector3(-door.transform.position.x, doors.transform.position.y);

        // Fades the overlay from opaque to clear over 0.2 seconds through setAlpha.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f, "easetype", "linear", "onupdate", "setAlpha"));

        SoundManager.instance.playMusic(SoundManager.MusicTypes.mainMenu);

        m_totalCoins.text = string.Format(Localization.instance.Get("WS_Total"), ProfileData.instance.m_totalCoins);
        if (ProfileData.instance.mustShowRateUs())
        {
            showRateMessage(true);
        }

        googleAnalytics.StartSession();
        googleAnalytics.LogScreen("Seleccion de mundos");
	}

    void OnEnable()
    {
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
        FingerGestures.OnFingerSwipe += FingerGestures_OnFingerSwipe;

        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
        FingerGestures.OnFingerSwipe -= FingerGestures_OnFingerSwipe;

        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
    }

	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (backAction)
            {
                case BackAction.Back:
                    backButtonPressed();
                    break;
                case BackAction.CloseCoinsMessage:
                    onUnlockMessageOk();
                    break;
                case BackAction.CloseRateMessage:
                    onRateMessageNo();
                    break;
            }
        }
		// Cleared after the Escape check, so the drag-end guard lasts only until this frame's
		// Update.
		m_movedThisStep = false;
	}

    void OnDestroy()
    {
        // Stops running iTween animations so no onupdate or oncomplete callback targets this
        // object once it is destroyed.
        iTween.Stop();
    }

    void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
        if (clickblocked)
            return;

        if (Application.isLoadingLevel)
            return;

        // With no collider under the finger obj is null, and neither loop below acts.
        GameObject obj = PickObject(fingerPos);

        for (int i = 0; i < sphereList.Length; i++)
        {
            if (obj == sphereList[i])
            {
                SoundManager.instance.playClickSound();
                Debug.Log("ESFERA SELECIONADA: " + obj + i);
                // Sphere i slides the row to door i, the same index in doorsList.
                iTween.MoveTo(doors, iTween.Hash("x", -doorsList[i].transform.localPosition.x, "easeType", iTween.EaseType.easeOutSine, "time", 0.3f));


                SphereBar.instance.Activate(i);
                currentDoor = i;
            }
        }

        for (int i = 0; i < doorsList.Length; i++)
        {
            if (obj == doorsList[i])
            {
                SoundManager.instance.playClickSound();

                // Two door indexes have fixed behaviour. Door 5 opens the rate popup. Door 8 needs
                // at least 550 total coins to fade into the Final scene and otherwise shows its
                // coins message. Any other door proceeds only when its controller is unlocked.
                if (i == 5)
                {
                    Debug.Log("CALIFICA EL JUEGO !!!!!!");
                    showRateMessage(false);
                }
                else if (i == 8)
                {
                    if (ProfileData.instance.m_totalCoins >= 550)
                    {
                        SoundManager.instance.playClickSound();
                        clickblocked = true;
                        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "easetype", "linear", "onupdate", "setAlpha", "oncomplete", "endingLevel"));
                    }
                    else
                    {
                        showCoinsMessage(m_doorControllers[i]);
                    }

                }
                else if (!m_doorControllers[i].isLocked())
                {
                    // Stores the one-based world number that Start reads on return; door index 2
                    // is saved as 3.
                    int doorNumber = i + 1;
                    PlayerPrefs.SetInt("selectedWorld", doorNumber);

                    // Blocks input before the fade starts so a second tap cannot begin another
                    // transition.
                    clickblocked = true;
                    iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "easetype", "linear", "onupdate", "setAlpha", "oncomplete", "endLevel"));
                }
                else
                {
                    showCoinsMessage(m_doorControllers[i]);
                }
            }
        }
    }

    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        // Stops any running snap or step tween so the drag controls the row's position.
        iTween.StopByName("moveDoor");
    }

    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (clickblocked)
            return;

        iTween.StopByName("moveDoor");
        // Dividing by Screen.width makes the drag distance independent of screen resolution.
        Vector3 difference = new Vector3(delta.x / Screen.width , 0, 0);
        doors.transform.position += difference * factor;
    }

    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (clickblocked)
            return;

        int prevDoor = currentDoor;

        // Finds the door whose local x is closest to the x now centred, which is minus the
        // parent's x; with <=, a later door wins a tie. For example, a parent at x -3.2 centres
        // 3.2, so a door at 3 beats doors at 0 or 6.
        GameObject nearCircle = doorsList[0];
        for (int i = 0; i < doorsList.Length; i++)
        {
            Vector3 doorPosition = -doors.transform.position;
            if (Mathf.Abs(doorsList[i].transform.localPosition.x - doorPosition.x) <= Mathf.Abs(nearCircle.transform.localPosition.x - doorPosition.x))
            {
                nearCircle = doorsList[i];
                currentDoor = i;
            }
        }
		if (prevDoor != currentDoor) {
			m_movedThisStep = true;
		}
        // The tween is named moveDoor so drags and swipes can stop it by name.
        iTween.MoveTo(doors, iTween.Hash("name", "moveDoor","x", -nearCircle.transform.localPosition.x, "easeType", iTween.EaseType.easeOutCubic, "time", 0.4f));
        SphereBar.instance.Activate(currentDoor);
    }

    void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (clickblocked)
            return;

		// Drops a swipe that follows a drag which already snapped to a new door, so one gesture
		// never moves two doors.
		if (m_movedThisStep) {
			return;
		}

        if (velocity < minVelocity)
            return;

        Debug.Log("swipe dirireccion: "+ direction); 

        // A left swipe advances to the next door and a right swipe goes back one, bounded by the
        // ends of doorsList.
        if (direction == FingerGestures.SwipeDirection.Left)
        {
            if (currentDoor < doorsList.Length-1)
            {
                iTween.StopByName("moveDoor");
                currentDoor++;
                iTween.MoveTo(doors, iTween.Hash("name", "moveDoor", "x", -doorsList[currentDoor].transform.localPosition.x, "easeType", iTween.EaseType.easeOutCubic, "time", 0.4f));
                SphereBar.instance.Activate(currentDoor);
            }
        }
        else if (direction == FingerGestures.SwipeDirection.Right)
        {
            if (currentDoor > 0)
            {
                iTween.StopByName("moveDoor");
                currentDoor--;
                iTween.MoveTo(doors, iTween.Hash("name", "moveDoor", "x", -doorsList[currentDoor].transform.localPosition.x, "easeType", iTween.EaseType.easeOutCubic, "time", 0.4f));
                SphereBar.instance.Activate(currentDoor);
            }
        }
    }

    public void backButtonPressed()
    {
        if (clickblocked)
            return;

        SoundManager.instance.playClickSound();
        clickblocked = true;

        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "easetype", "linear", "onupdate", "setAlpha", "oncomplete", "endBack"));
    }

    GameObject PickObject(Vector2 screenPos)
    {
        // A zero-length 2D raycast from the touched world point returns the collider under that
        // point, or none.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(screenPos), Vector2.zero);
        if (hit.collider != null)
        {
            Debug.Log("Posicion de la puerta click: " + hit.collider.gameObject.transform.position);
            return hit.collider.gameObject;
        }

        return null;
    }

    public void endingLevel()
    {
        // The scene name is the base name plus the suffix that QualityManager returns.
        string levelPrefab = "Final" + QualityManager.instance.getQualitySuffix();
        Application.LoadLevel(levelPrefab);
    }
    public void endLevel()
    {
        string levelPrefab = "levelSelection" + QualityManager.instance.getQualitySuffix();
        Debug.Log("CARGANDO PREFAB: " + levelPrefab);
        Application.LoadLevel(levelPrefab);
    }

    public void endBack()
    {
        Debug.Log("VOLVIENDO AL MAIN");
        string mainMenuLevel = "main" + QualityManager.instance.getQualitySuffix();
        Application.LoadLevel(mainMenuLevel);
    }

    public void setAlpha(float newAlpha)
    {
        m_fadeTexture.alpha = newAlpha;
    }

    /// <summary>
    /// Opens the locked-door popup showing how many more coins are needed; for example, an unlock
    /// cost of 300 with 180 coins shows 120. Menu buttons are disabled and the gesture handlers are
    /// unsubscribed by calling OnDisable directly, and coinsMessageRemoved undoes both.
    /// </summary>
    public void showCoinsMessage(DoorController door)
    {
        for (int i = 0; i < m_buttons.Length; i++)
        {
            GUIEventHandler.disableButton(m_buttons[i]);
        }

        m_coinsMessageParent.SetActive(true);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "easetype", "linear", "onupdate", "setCoinsMessageAlpha", "ignoretimescale", true));
        m_coinsMessageText.text = string.Format(Localization.instance.Get("WS_MoreCoinsMsg"), door.m_unlockCoins - ProfileData.instance.m_totalCoins);

        OnDisable();
        backAction = BackAction.CloseCoinsMessage;
    }

    /// <summary>
    /// Opens the rate popup and hides the ad banner. Start passes true when mustShowRateUs holds,
    /// which puts the first message before the second; the door-5 tap passes false and shows only
    /// the second part.
    /// </summary>
    public void showRateMessage(bool fromDoor)
    {
        for (int i = 0; i < m_buttons.Length; i++)
        {
            GUIEventHandler.disableButton(m_buttons[i]);
        }

        m_rateMessageParent.SetActive(true);
        admob_test.instancia.HideBanner();
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "easetype", "linear", "onupdate", "setRateMessageAlpha", "ignoretimescale", true));
        string secondPart = string.Format(Localization.instance.Get("RATEMSG_Msg2"), Localization.instance.Get("TALLY_MailName"));
        if (fromDoor)
        {
            m_rateMessageText.text = string.Format("{0} {1}", Localization.instance.Get("RATEMSG_Msg1"), secondPart);
        }
        else
        {
            m_rateMessageText.text = secondPart;
        }
        OnDisable();
        backAction = BackAction.CloseRateMessage;
    }

    /// <summary>
    /// Fades the coins popup out, ignoring time scale. clickblocked stays set until
    /// coinsMessageRemoved runs at the end of the fade and restores input.
    /// </summary>
    public void onUnlockMessageOk()
    {
        if (clickblocked)
            return;

        SoundManager.instance.playClickSound();
        clickblocked = true;

        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f, "easetype", "linear", "onupdate", "setCoinsMessageAlpha", "ignoretimescale", true, "oncomplete", "coinsMessageRemoved"));

        backAction = BackAction.Back;
    }

    public void onRateMessageNo()
    {
        if (clickblocked)
            return;

        SoundManager.instance.playClickSound();
        clickblocked = true;

        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f, "easetype", "linear", "onupdate", "setRateMessageAlpha", "ignoretimescale", true, "oncomplete", "rateMessageRemoved"));

        backAction = BackAction.Back;
    }

    /// <summary>
    /// Dismisses the popup the same way as onRateMessageNo, then also opens the rating URL.
    /// </summary>
    public void onRateMessageYes()
    {
        if (clickblocked)
            return;

        SoundManager.instance.playClickSound();
        clickblocked = true;

        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f, "easetype", "linear", "onupdate", "setRateMessageAlpha", "ignoretimescale", true, "oncomplete", "rateMessageRemoved"));

        Application.OpenURL("http://rate.example/");

        backAction = BackAction.Back;
    }

    /// <summary>
    /// Runs when the fade-out completes: restores the buttons, hides the panel, clears clickblocked
    /// and resubscribes gestures by calling OnEnable.
    /// </summary>
    void coinsMessageRemoved()
    {
         for (int i = 0; i < m_buttons.Length; i++)
        {
            GUIEventHandler.enableButton(m_buttons[i]);
        }
        m_coinsMessageParent.SetActive(false);
        clickblocked = false;
        OnEnable();
    }

    void rateMessageRemoved()
    {
        for (int i = 0; i < m_buttons.Length; i++)
        {
            GUIEventHandler.enableButton(m_buttons[i]);
        }
        setRateMessageAlpha(0);
        m_rateMessageParent.SetActive(false);
        clickblocked = false;
        OnEnable();
    }

    public void setCoinsMessageAlpha(float newAlpha)
    {
        m_coinsMessagePanel.alpha = newAlpha;
    }

    public void setRateMessageAlpha(float newAlpha)
    {
        m_rateMessagePanel.alpha = newAlpha;
    }
}

/*
 * Runs the level grid for the world saved under selectedWorld, showing that world's background and
 * coin total. A tap on an unlocked level cell saves selectedLevel, fades to opaque and loads a
 * scene; the back key fades out and returns to world selection. clickblocked is set by either path
 * and never cleared here, so a second tap or back press cannot start another fade.
 */
using UnityEngine;

public class LevelSelectController : MonoBehaviour {
	
	public UIWidget m_fadeTexture;
	public GameObject m_loadingText;
	public UILabel m_worldCoins;

    public GameObject[] backgrounds;
	
	[HideInInspector]
	public int m_selectedWorld;
	[HideInInspector]
	public int m_selectedLevel;

    private bool clickblocked = false;

    public static LevelSelectController instance = null;

    void Awake() { 
        instance = this;
		// Defaults to world 1 when nothing was saved; later code indexes arrays with the world
		// minus one.
		m_selectedWorld = PlayerPrefs.GetInt ("selectedWorld", 1);
    }
    // Use this for initialization
    void Start() {
		
		if(m_selectedWorld != 0) {
			for(int i = 0; i < backgrounds.Length; i++) {
				// Background i belongs to world i + 1: world 2 turns on backgrounds[1] and turns
				// off all the others.
				if(m_selectedWorld == i+1) { 
					backgrounds[i].SetActive(true);
				}
				else{
					backgrounds[i].SetActive(false);
				}
			}
		}
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f,
			                                       "easetype", "linear", "onupdate", "setAlpha"));
		SoundManager.instance.playMusic (SoundManager.MusicTypes.mainMenu);

		// Shows the world's collected coins out of a fixed 75.
		m_worldCoins.text = ProfileData.instance.m_worldCoins [m_selectedWorld - 1] + " / 75";
	}

    void OnEnable() { 
        // Subscribed only while enabled and removed in OnDisable, so the static event does not
        // call a disabled or destroyed controller.
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
    }

    void OnDisable() { 
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            backButtonPressed ();
        }

    }
	
	void OnDestroy() { 
		iTween.Stop ();
	}

    private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount) {
        if (clickblocked == true)
            return;
		
		// Taps made during a scene load are dropped.
		if (Application.isLoadingLevel)
			return;

        GameObject go = PickObject(fingerPos);
        levelSelectCell cell = go ? go.GetComponent<levelSelectCell>() : null;

        if (cell && cell.unlocked == true) {
            SoundManager.instance.playClickSound ();
            m_selectedLevel = cell.level;
			PlayerPrefs.SetInt("selectedLevel", cell.level);
            clickblocked = true;
            iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f,
             "easetype", "linear", "onupdate", "setAlpha", "oncomplete", "endLevelSelect"));
            m_loadingText.SetActive (true);
        }
    }

    public void backButtonPressed() { 
        if (clickblocked == true)
            return;
        
        SoundManager.instance.playClickSound ();
        clickblocked = true;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f,
         "easetype", "linear", "onupdate", "setAlpha", "oncomplete", "endBack"));

    }

    GameObject PickObject(Vector2 screenPos) {
        // A zero direction makes the raycast a point test: it returns the 2D collider under the
        // tap's world position, if any.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(screenPos), Vector2.zero);
        if (hit.collider != null) { 
            Debug.Log("Posicion del blanco: "+hit.collider.gameObject.transform.position);
            return hit.collider.gameObject;
        }
        return null;
    }

	public void endLevelSelect() { 
        
        // World 1, level 1 opens with the intro scene; every other level loads TestLevel directly.
        if(m_selectedWorld == 1 && m_selectedLevel == 1)
        {
            Debug.Log("MOSTRANDO LA INTROOOOOOOOOOOOOO");
            string levelStr = "Intro" + QualityManager.instance.getQualitySuffix ();
            Application.LoadLevel (levelStr);
        }
        else
        {
            Debug.Log("CARGANDO TESTLEVEL PREFAB, en levelSelectController.cs");
            Application.LoadLevel("TestLevel");
        }

	}

    public void endBack() { 
        Debug.Log("VOLVIENDO ATRAS, SELECCION DE MUNDOS");
        string levelStr = "worldSelection" + QualityManager.instance.getQualitySuffix ();
        Application.LoadLevel(levelStr);
    }
	
	public void setAlpha(float newAlpha) { 
		
		m_fadeTexture.alpha = newAlpha;
		
	}

}

/*
 * Plays the ending cutscene as a timer-driven state machine. Update adds frame time to m_timer
 * and, once it reaches the current state's entry in s_stateTimes, advances the state and starts
 * iTween value tweens whose onupdate callbacks set alphas, positions and scales. Each white
 * fade-in is delayed so that it ends just before the next threshold. End fades to black, shows the
 * loading text, checks the intro achievement unless skipped, and then loadLevel opens the main
 * scene for the current quality suffix.
 */
using UnityEngine;

public class EndingController : MonoBehaviour {
	
	public UIWidget m_title;
	public UIWidget m_whiteFade;
	public GameObject[] m_frames;
	public UIWidget[] m_framesWidgets;
	public UIWidget m_fadeTexture;
	public GameObject m_loadingText;
	/// <summary>
	/// Seconds since start at which Update leaves each IntroStates value, indexed by the enum.
	/// </summary>
	private static float[] s_stateTimes = { .2f, .23f, 1.2f, 7.2f, 18.2f };
	enum IntroStates { 
		Start = 0,
		Frame1,
		Title,
		Frame2,
		End,
		Max,
	}

	private bool       m_skippedIntro;

	// Use this for initialization
	void Start () {

		// iTween calls the onupdate and oncomplete methods by name, so renaming any setter or
		// loadLevel silently drops that effect.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f,
           "easetype", "linear", "onupdate", "setFadeAlpha"));

		SoundManager.instance.playMusic (SoundManager.MusicTypes.intro);

	}

	// Update is called once per frame
	void Update () {

		m_timer += Time.deltaTime;
		switch (m_currentState) { 
			case IntroStates.Frame1:
				if(m_timer >= s_stateTimes[(int)m_currentState]) {
					m_currentState ++;

					m_framesWidgets[0].alpha = 1.0f;
					iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.75f,
				                                       "easetype", "linear", "onupdate", "setWhiteFadeAlpha"));
					iTween.ValueTo(gameObject, iTween.Hash("from", -64.0f, "to", 64.0f, "time", 6.5f, "delay", 1.0f,
				                                      "easetype", "linear", "onupdate", "setFrameVerticalPos1"));
					// The delay is taken from the current timer so the fade starts one second
					// before Frame2's threshold whatever this frame's lag: at timer 0.23 it is 7.2
					// - 0.23 - 1 = 5.97 s, ending at about 6.95 s.
					iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.75f,
				                                      "easetype", "linear", "onupdate", "setWhiteFadeAlpha",
				                                       "delay", s_stateTimes[(int)IntroStates.Frame2] - m_timer - 1.0f));


				}
				break;
			// At 1.2 s only the title fades in, while frame 0 keeps panning on the Frame1 tweens.
			case IntroStates.Title:
				if(m_timer >= s_stateTimes[(int)m_currentState]) {
					m_currentState ++;
					iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", .75f, "easetype", "linear",
				                                       "onupdate", "setTitleAlpha"));
				}
				break;

			case IntroStates.Frame2:
				if(m_timer >= s_stateTimes[(int)m_currentState]) {
					m_currentState ++;
					m_framesWidgets[0].alpha = 0.0f;
					m_framesWidgets[1].alpha = 1.0f;
					iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.75f,
				                                       "easetype", "linear", "onupdate", "setWhiteFadeAlpha"));
					// Puts frame 1 back at the origin before it is zoomed from scale 1 to 1.1.
					cambiarPosicion(); 
					iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 1.1f, "time", 6.5f, "delay", 1.0f, 
				                                      "easetype", "linear", "onupdate", "setFrameScalePos2"));
					// Both black bars shrink vertically to zero over 3.5 s, starting with the
					// zoom.
					iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 3.5f, "delay", 1.0f, 
				                                      "easetype", "linear", "onupdate", "escalarBarraUp"));
					iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 3.5f, "delay", 1.0f, 
				                                      "easetype", "linear", "onupdate", "escalarBarraDown"));
					iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.75f,
				                                      "easetype", "linear", "onupdate", "setWhiteFadeAlpha",
				                                       "delay", s_stateTimes[(int)IntroStates.End] - m_timer - 1.0f));
				}
				break;

			case IntroStates.End:
				// Moving to Max, which has no case, makes this block run once.
				if (m_timer >= s_stateTimes [(int)m_currentState]) {
					m_currentState ++;
					iTween.ValueTo (gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", .2f, "easetype", "linear",
					                                       "onupdate", "setFadeAlpha", "oncomplete", "loadLevel"));

					m_loadingText.SetActive (true);
					if (!m_skippedIntro) {
						AchievementManager.instance.CheckAchievement (AchievementManager.Achievements.WatchIntro);
					}
				}
				break;


		}
	}

	/// <summary>
	/// Stops iTween tweens on teardown so none keep calling back into this object by name.
	/// </summary>
	void OnDestroy() { 
		iTween.Stop ();
	}

	public void onSkipButton() { 
		SoundManager.instance.playClickSound ();
		if(m_currentState < IntroStates.End) { 
			m_currentState = IntroStates.End;
			// With the timer at End's threshold, the next Update runs the End branch at once; a
			// press after that branch ran still sets the flag, but the achievement was already
			// checked.
			m_timer = s_stateTimes[(int)m_currentState];
		}
		m_skippedIntro = true;
	}
	private void setFadeAlpha(float newAlpha) {
		
		m_fadeTexture.alpha = newAlpha;
		
	}

	private void setWhiteFadeAlpha(float newAlpha) { 
		m_whiteFade.alpha = newAlpha;
	}
	
	private void setFrameVerticalPos1(float pos) { 
		m_frames[0].transform.localPosition = new Vector3(0.0f, pos, 0.0f);
	}

    private void cambiarPosicion() { 
       
            m_frames[1].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        
    }
	
	private void setFrameVerticalPos2(float pos) { 
		m_frames[1].transform.localPosition = new Vector3(0.0f, pos, 0.0f);
	}

    private void setFrameScalePos2(float scale) { 
        m_frames[1].transform.localScale = new Vector2(scale,scale);
    }

    public GameObject barraNegra_up;
    private void escalarBarraUp(float parametro) { 
        barraNegra_up.transform.localScale = new Vector2(1.0f, parametro);
    }

    public GameObject barraNegra_down;
    private void escalarBarraDown(float parametro) { 
        barraNegra_down.transform.localScale = new Vector2(1.0f, parametro);
    }
	
	private void setFrameVerticalPos3(float pos) { 
		m_frames[2].transform.localPosition = new Vector3(0.0f, pos, 0.0f);
	}

    private void setTitleAlpha(float alpha) { 
        m_title.alpha = alpha;
    }
	
	
	private void loadLevel() { 
		Debug.Log ("MOSTRAR MENU CON OPCIONES");
		string levelStr = "main" + QualityManager.instance.getQualitySuffix ();
		Application.LoadLevel (levelStr);
	}

	private IntroStates m_currentState = IntroStates.Frame1;
	private float       m_timer;
}

/*
 * Shows the end-of-level score screen. startTally computes the coins, moves and time scores,
 * stores the level score, disables the HUD buttons and picks an ad to show or load, then fades the
 * panel in; after that, Update counts the total up and reveals the coins one by one. Update also
 * polls the sign-in state every few seconds until the user is authenticated, then swaps the
 * sign-in button for the leaderboards button. When the last coin appears, crossing a coin
 * threshold opens an unlock prompt: accepting it leaves for world selection, and declining it
 * fades the prompt out and re-enables the tally buttons. The button handlers share the
 * clickblocked flag, which blocks further clicks once a navigation action starts; endTally or
 * dismissing the prompt clears it.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;


public class TallyController : MonoBehaviour {

	/// <summary>
	/// Update walks these states in order, one per partial-score interval. Incrementing the enum
	/// advances to the next state, and end matches no case, so nothing more fades in.
	/// </summary>
	private enum TallyState { showCoins, showMoves, showTime, end };

	public GameObject m_tallyParent;
	public UIWidget m_tallyPanel;
	public UIWidget m_front;
	public GameObject m_backgroundParent;
	public UIButton[] m_hudButtons;
	public UIWidget m_fadeTexture;
	public GameObject m_loadingText;
	
	public UIWidget m_coinsFrame;
	public UIWidget m_movesFrame;
	public UIWidget m_timeFrame;
	public UILabel m_coinsText;
	public UILabel m_movesText;
	public UILabel m_timeText;
	public UILabel m_totalText;
	public UILabel m_highScoreText;
	public GameObject m_highScore;
	public GameObject[] m_coinsFront;
	public UIWidget m_scoreBeaten;
	public GameObject m_twitterShine;
	public GameObject m_mailShine;
	public GameObject m_gameCenterButton;
	public GameObject m_googleButton;
	public GameObject m_googleLeaderboardsButton;
	public GameObject m_googleIcon;

	public GameObject m_unlockMessageParent;
	public UIWidget m_unlockMessagePanel;

	public UIButton[] m_tallyButtons;

	public AudioClip m_soundCoin1;
	public AudioClip m_soundCoin2;
	public AudioClip m_soundCoin3;
	public AudioClip m_soundHighScore;

	/// <summary>
	/// Each collected coin adds this many points, while moves and time each add 1000 times their
	/// ratio, all combined in startTally.
	/// </summary>
	private static int s_coinsScore = 500;
	private static int s_movesScore = 1000;
	private static int s_timeScore = 1000;
	/// <summary>
	/// Seconds between coin reveals. The score count-up lasts four of these (3.2 s), and each
	/// partial score gets a third of that.
	/// </summary>
	private static float s_coinTime  = 0.8f;
	/// <summary>
	/// Seconds between sign-in polls while the user is not authenticated.
	/// </summary>
	private static float s_checkAutenticationTime  = 5f;
	/// <summary>
	/// Positive only while polling. It stays at or below zero once a poll succeeds, or if the user
	/// was already signed in at Start.
	/// </summary>
	private float m_checkAutenticationTimer;
	/// <summary>
	/// Thresholds checked after the last coin is revealed. A threshold counts as crossed when it
	/// lies in (profile coins minus new coins, profile coins].
	/// </summary>
	private int [] m_unlockCoinsValues = new int [] { 240, 170, 80, 40 };

	public static TallyController instance;
	private float m_coinTimer;
	private int m_totalCoins;
	/// <summary>
	/// Number of coin icons already revealed, which is also the index of the next one in
	/// m_coinsFront.
	/// </summary>
	private int m_coinsShow;
	/// <summary>
	/// Set by startTallyUpdate once the fade-in completes and cleared when the final total is shown
	/// or endTally runs; while it is false, Update only polls sign-in.
	/// </summary>
	private bool m_updateTally;
	private bool clickblocked = false;
	/// <summary>
	/// Coins gained this level; together with the profile total, it shows which thresholds were
	/// just crossed.
	/// </summary>
	private int m_newCoins;
	
	private float m_totalScoreTime;
	private float m_totalScoreTimer;
	private float m_currentTotalScore;
	private float m_partialScoresTime;

	private int m_totalScore;
	private TallyState m_tallyState;
	private bool m_beatenScore;
	
	/// <summary>
	/// Sets the singleton and builds the level background from a Resources prefab chosen by the
	/// selected world (default 1) and the quality suffix. Local position and scale are reset so the
	/// background sits at the parent's origin at unit size, whatever transform the prefab stores.
	/// </summary>
	private void Awake() {
		instance = this;
		
		// CREAR EL FONDO DEL NIVEL
		int currentWorld = PlayerPrefs.GetInt("selectedWorld", 1);
		Debug.Log ("MUNDO ACTUAL: " + currentWorld + " SCRIPT TALLYCONTROLLER.CS,AWAKE() ");
		string assetName = "GUI/back_world" + currentWorld + QualityManager.instance.getQualitySuffix();
		GameObject goBGElement = (GameObject) GameObject.Instantiate(Resources.Load(assetName, typeof(GameObject)));
		goBGElement.transform.parent = m_backgroundParent.transform;
		goBGElement.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		goBGElement.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	private void Start () {
		// With s_coinTime at 0.8 this gives 3.2 s for the count-up and about 1.07 s per partial
		// score.
		m_totalScoreTime = 4 * s_coinTime;
		m_partialScoresTime = m_totalScoreTime / 3;
		
		
		// When not signed in, the sign-in button is shown and Update starts polling; otherwise the
		// leaderboards button is shown directly.
		if (!Social.localUser.authenticated)
		{
			Debug.Log ("DESCONECTADO");
			m_googleButton.SetActive(true);
			m_checkAutenticationTimer = s_checkAutenticationTime;
		}
		else
		{
			m_googleLeaderboardsButton.SetActive(true);
		}
		
		// The icon is switched on and back off around the repositioning. Buttons 5 to 7 and the
		// front widget are placed in world coordinates, so m_tallyButtons must hold at least eight
		// entries.
		m_googleIcon.SetActive(true);
		m_tallyButtons[5].GetComponent<Transform>().position = new Vector2(-1, 4);
		m_tallyButtons[6].GetComponent<Transform>().position = new Vector2(0, 4);
		m_tallyButtons[7].GetComponent<Transform>().position = new Vector2(1, 4);
		m_googleIcon.SetActive(false);
		m_front.GetComponent<Transform>().position = new Vector2(0, -1);
	}
	
	private void Update () {
		
		// Every 5 s a poll runs: on success it swaps the buttons and leaves the timer
		// non-positive, so polling stops; otherwise it rearms the timer.
		if (m_checkAutenticationTimer > 0)
		{
			m_checkAutenticationTimer -= Time.deltaTime;
			if (m_checkAutenticationTimer <= 0)
			{
				if (Social.localUser.authenticated)
				{
					m_googleButton.SetActive(false);
					m_googleLeaderboardsButton.SetActive(true);
				}
				else
				{
					m_checkAutenticationTimer = s_checkAutenticationTime;
				}
			}
			
		}
		
	
		if (!m_updateTally)
			return;
		
		float dtime = Time.deltaTime; 
		m_coinTimer += dtime;
		m_totalScoreTimer += dtime;
		
		
		// ACTUALIZAR EL TEXTO DE SCORE
		if (m_totalScoreTime > m_totalScoreTimer)
		{
			// Linear count-up: for example, a total of 2800 at 1.6 s of 3.2 s shows 1400.
			m_currentTotalScore = m_totalScore * m_totalScoreTimer / m_totalScoreTime;
			m_totalText.text = "" + (int) m_currentTotalScore;
			
			// Mostrar los siguientes datos
			switch(m_tallyState)
			{
				// Each partial frame fades in over an eighth of its interval and fades out over
				// the last eighth through the delayed tween. Coins start at 0 s, moves from about
				// 1.07 s and time from about 2.13 s, so each stays visible about 0.8 s without
				// overlapping the next.
				case TallyState.showCoins:
				// Anim in
				iTween.ValueTo(gameObject, iTween.Hash("from",0.0f, "to",1.0f, "time",m_partialScoresTime / 8, 
				              "easetype", "linear","onupdate", "setCoinsTextAlpha"));
				// Anim out
				iTween.ValueTo(gameObject, iTween.Hash("from",1.0f, "to",0.0f, "time",m_partialScoresTime / 8, 
				              "easetype", "linear","onupdate", "setCoinsTextAlpha", "delay", 7 * m_partialScoresTime / 8));
				m_tallyState++;
				break;
			case TallyState.showMoves:
				if (m_totalScoreTimer >= m_partialScoresTime)
				{
					// Anim in
					iTween.ValueTo(gameObject, iTween.Hash("from",0.0f, "to",1.0f, "time",m_partialScoresTime / 8, 
				              "easetype", "linear","onupdate", "setMovesTextAlpha"));
					// Anim out
					iTween.ValueTo(gameObject, iTween.Hash("from",1.0f, "to",0.0f, "time",m_partialScoresTime / 8, 
				              "easetype", "linear","onupdate", "setMovesTextAlpha", "delay", 7 * m_partialScoresTime / 8));
					m_tallyState++;
				}
				break;
			case TallyState.showTime:
				if (m_totalScoreTimer >= 2 * m_partialScoresTime)
				{
					// Anim in
					iTween.ValueTo(gameObject, iTween.Hash("from",0.0f, "to",1.0f, "time",m_partialScoresTime / 8, 
				              "easetype", "linear","onupdate", "setTimeTextAlpha"));
					// Anim out
					iTween.ValueTo(gameObject, iTween.Hash("from",1.0f, "to",0.0f, "time",m_partialScoresTime / 8, 
				              "easetype", "linear","onupdate", "setTimeTextAlpha", "delay", 7 * m_partialScoresTime / 8));
					m_tallyState++;
				}
				break;
			}
		}
		else
		{
			// Poner puntuación total final
			m_totalText.text = "" + m_totalScore;
			
			// Mirar si se ban batido los records. mostrar cartel en caso afirmativo
			if (beatenHighScore()) 
			{
				// The shines, the sound and the shrinking record badge appear only when
				// setLevelScore reported a new record.
				m_twitterShine.SetActive(true);
				m_mailShine.SetActive(true);
				SoundManager.instance.playSfx(m_soundHighScore);
				iTween.ValueTo(gameObject, iTween.Hash("from",0.0f, "to",1.0f, "time",0.2f, 
				              "easetype", "linear","onupdate", "scoreBeatenUpdate", "ignoretimescale", true));				
			}	
			
			// Clearing the flag makes later frames return early, so this branch runs once and no
			// coin is revealed after this frame.
			m_updateTally = false;
		}
		
		// ANIMAR TALLY
		// Mostrar nuevo elemento del tally
		if (m_coinTimer >= s_coinTime)
		{
			// Resetting to zero rather than subtracting means each reveal waits a full 0.8 s after
			// the frame that triggered the previous one.
			m_coinTimer = 0.0f;
			// With zero coins this test never passes, so neither the reveals nor the unlock check
			// run.
			if (m_coinsShow < m_totalCoins)
			{
				
				m_coinsFront[m_coinsShow].SetActive(true);
				// Only the first three reveals play a sound, each with its own clip.
				switch (m_coinsShow)
				{
					case 0: SoundManager.instance.playSfx(m_soundCoin1); break;
					case 1: SoundManager.instance.playSfx(m_soundCoin2); break;
					case 2: SoundManager.instance.playSfx(m_soundCoin3); break;
				}

				m_coinsShow ++;
				
				// CHEQUEAR MONEDAS DESBLOQUEABLES
				if (m_coinsShow == m_totalCoins)
				{
					// The window treats the profile total as already including the new coins. For
					// thresholds 240, 170, 80 and 40, a total of 85 with 10 new coins puts 80 in
					// (75, 85], so the prompt opens.
					int currentCoins = ProfileData.instance.m_totalCoins;
					
					// Comparar con la lista de valores desbloqueados
					for (int i = 0; i < m_unlockCoinsValues.Length; i ++)
					{
						if (m_unlockCoinsValues[i] <= currentCoins &&
						    m_unlockCoinsValues[i] > currentCoins - m_newCoins)
						{
							// The prompt opens at most once, even if several thresholds were
							// crossed.
							showUnlockedMessage();
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets the display for a new result, computes and stores the score, and fades the tally in.
	/// Counting starts only when the fade-in tween calls startTallyUpdate.
	/// </summary>
	public void startTally (int newCoins)
	{
		// A video ad is loaded before the counters below may ask for one to be shown.
		admob_test.instancia.CargarVideoAd();

		
		// Reset data
		m_newCoins = newCoins;
		m_totalCoins = HudController.instance.getCurrentCoins();
		m_coinsText.text = "" + m_totalCoins;
		
		m_totalScoreTimer = 0.0f;
		m_currentTotalScore = 0.0f;
		m_tallyState = TallyState.showCoins;
		m_movesText.text = "" + LevelManager.instance.getExecutedMovements();
		m_timeText.text = timeToString(LevelManager.instance.getExpendedTime());
		m_totalText.text = "0";
		// The high score is read before setLevelScore stores this result, so the label shows the
		// previous record; zero counts as no record and hides the label.
		int highScore = ProfileData.instance.m_levelScore[LevelManager.instance.m_world - 1, 
		                                                  LevelManager.instance.m_level - 1];
		if (highScore == 0)
		{
			m_highScore.SetActive(false);
		}
		else
		{
			m_highScore.SetActive(true);
			m_highScoreText.text = "" + highScore;
		}
		
		// All three frames start hidden, and Update fades each one in at its turn.
		setCoinsTextAlpha(0.0f);
		setMovesTextAlpha(0.0f);
		setTimeTextAlpha(0.0f);
		m_coinTimer = 0.0f;
		m_totalScoreTimer = 0.0f;
		m_coinsShow = 0;
		
		// CALCULAR TORO LAS PUNTUACIONES
		// Coins
		int coinsScore = s_coinsScore * m_totalCoins;
		
		// Moves
		float movesRatio = (float)LevelManager.instance.getRequiredMovements() / 
			LevelManager.instance.getExecutedMovements();
		// With fewer than three coins, each ratio is capped at 1, so beating the requirement earns
		// at most 1000. With three or more coins it can go higher: 20 required over 10 executed
		// gives 2000.
		if (m_totalCoins < 3)
		{
			movesRatio = Mathf.Min(movesRatio, 1.0f);
		}
		
		int movesScore = (int) (movesRatio * s_movesScore);
		
		
		// tiempo
		float timeRatio = LevelManager.instance.getRequiredTime() / 
			LevelManager.instance.getExpendedTime();
		if (m_totalCoins < 3)
		{
			timeRatio = Mathf.Min(timeRatio, 1.0f);
		}
		
		int timeScore = (int) (timeRatio * s_timeScore);
		
		// Example: 3 coins give 1500, 20 required over 25 executed moves gives 800, and 30 s
		// required over 60 s gives 500, for a total of 2800.
		int totalScore = coinsScore + movesScore + timeScore;
		
		// MIRAR SI SE HA CONSEGUIDO HIGHSCORE
		m_totalScore = totalScore;
		// setLevelScore stores the score and returns whether a record was beaten; Update reads
		// that flag through beatenHighScore at the end of the count-up.
		m_beatenScore = ProfileData.instance.setLevelScore(LevelManager.instance.m_world - 1, LevelManager.instance.m_level - 1, totalScore);
		
		// HUD buttons stay disabled while the tally is open, and endTally re-enables them.
		for(int i = 0; i < m_hudButtons.Length; i ++)
		{
			GUIEventHandler.disableButton(m_hudButtons[i]);
		}
		m_tallyParent.SetActive(true);
		if (m_tallyParent.activeSelf) {
			Debug.Log (" ++++++++++++++++++++++++++++++++++++ TALLYPARENT ACTIVADO +++++++++++++++++++++++++++++++++++");
		}

		// ADCOLONY RANDOM
		int contador = PlayerPrefs.GetInt ("contador");
		int nivelCont = PlayerPrefs.GetInt ("nivelCont");
		int total = contador + nivelCont;
		if (total >= 10) {
			int random = UnityEngine.Random.Range (-2, 3);
			if (random >= 0) { // ADMOB
				Debug.Log ("+++++++++++++++++++++++++++++++++ RESET CONTADORES A CERO ++++++++++++++++++++++++++++++++");
				PlayerPrefs.SetInt ("contador", 0);
				PlayerPrefs.SetInt ("nivelCont", 0);
				admob_test.instancia.MostrarVideoAd ();
			} else { // ADCOLONY
				Debug.Log ("+++++++++++++++++++++++++++++++++ RESET CONTADORES A CERO AC++++++++++++++++++++++++++++++");
				PlayerPrefs.SetInt ("contador", 0);
				PlayerPrefs.SetInt ("nivelCont", 0);
				Adcolony_test.instancia.AC_PlayVideo ("ADCOLONY_ZONE_ID");
			}
		} else {// Cargar anuncio en tally score
				if(admob_test.instancia!=null){
					admob_test.instancia.CargarBanner ();		
				}			
		}

		// Animar aparición
		iTween.ValueTo(gameObject, iTween.Hash("from",0.0f, "to",1.0f, "time",0.3f, 
		                                       "easetype", "linear","onupdate", "setTallyAlpha"));
		// The front fades in after the panel's 0.3 s, and its completion starts the count-up about
		// 0.5 s after startTally.
		iTween.ValueTo(gameObject, iTween.Hash("from",0.0f, "to",1.0f, "time",0.2f, 
		                                       "easetype", "linear","onupdate", "setFrontAlpha", "delay", 0.3f, "oncomplete", "startTallyUpdate"));
	}
	
	/// <summary>
	/// iTween calls this completion callback by name, so renaming it would stop the count-up from
	/// starting.
	/// </summary>
	private void startTallyUpdate()
	{
		m_updateTally = true;
	}

	// Devuelve true si se ha batido alguna record
	private bool beatenHighScore()
	{
		return m_beatenScore;
	}
	
	/// <summary>
	/// Undoes startTally: re-enables the HUD buttons, hides the tally and clears the click block.
	/// It also returns every alpha, the record badge, the shines, the unlock prompt and the coin
	/// icons to their hidden state, so the next startTally begins from scratch.
	/// </summary>
	public void endTally ()
	{
		for(int i = 0; i < m_hudButtons.Length; i ++)
		{
			GUIEventHandler.enableButton(m_hudButtons[i]);
		}
		m_tallyParent.SetActive(false);
		if (!m_tallyParent.activeSelf) {
			Debug.Log (" -------------- TALLYPARENT DESACTIVADO --------------------");
		}
		clickblocked = false;
		
		// Resetear todo
		setTallyAlpha(0.0f);
		setFrontAlpha(0.0f);
		m_updateTally = false;
		
		m_unlockMessageParent.SetActive(false);
		setUnlockMessageAlpha(0.0f);
		scoreBeatenUpdate(0.0f);
		m_twitterShine.SetActive(false);
		m_mailShine.SetActive(false);
		for(int i = 0; i < m_coinsFront.Length; i ++)
		{
			m_coinsFront[i].SetActive(false);
		}

		admob_test.instancia.HideBanner ();
	}
	
	public void onNext ()
	{
		// Navigation handlers set clickblocked so a second tap cannot start another transition. It
		// stays set until endTally runs or the unlock prompt is dismissed.
		if (clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		clickblocked = true;
		LevelManager.instance.skipLevel();

	}
	
	public void onReplay()
	{
		if (clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		clickblocked = true;
		HudController.instance.fadeAndReset();
	}
	
	public void onLevels ()
	{
		if (clickblocked)
			return;

		SoundManager.instance.playClickSound();
		clickblocked = true;
		// The fade runs on real rather than scaled time, and its completion loads the
		// level-selection scene.
		iTween.ValueTo(gameObject, iTween.Hash("from",0.0f, "to",1.0f, "time",0.2f, 
		                                       "easetype", "linear","onupdate", "setFadeAlpha", "ignoretimescale", true, "oncomplete", "endLevels"));
		m_loadingText.SetActive(true);
	}
	
	private void endLevels()
	{
		Debug.Log ("VOLVIENDO A LOS NIVELES");
		admob_test.instancia.HideBanner();
		// Scene names carry the same quality suffix as the background prefab in Awake.
		string assetName = "levelSelection" + QualityManager.instance.getQualitySuffix();
		Application.LoadLevel(assetName);
	}
	
	
	public void onUnlockMessageYes ()
	{
		if (clickblocked)
			return;

		SoundManager.instance.playClickSound();
		clickblocked = true;
		// Accepting fades to the loading screen and then opens world selection. The analytics
		// event records this choice as "1" and declining as "2".
		iTween.ValueTo(gameObject, iTween.Hash("from",0.0f, "to",1.0f, "time",0.2f, 
		                                       "easetype", "linear","onupdate", "setFadeAlpha", "ignoretimescale", true, "oncomplete", "gotoWorldSelection"));
		m_loadingText.SetActive(true);
		
		// LOG en Flurry
		var parameters = new System.Collections.Generic.Dictionary<string, string>();
		parameters.Add("Input", "1");
		FlurryAndroid.logEvent("Unlock World Message", parameters);
	}
	
	private void gotoWorldSelection()
	{
		string assetName = "worldSelection" + QualityManager.instance.getQualitySuffix();
		Application.LoadLevel(assetName);
	}
	
	public void onUnlockMessageNo ()
	{
		if (clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		clickblocked = true;
		// Declining fades the prompt out. unlockMessageRemoved then re-enables the tally buttons
		// that showUnlockedMessage disabled and clears the click block.
		iTween.ValueTo(gameObject, iTween.Hash("from",1.0f, "to",0.0f, "time",0.2f, 
		                                       "easetype", "linear","onupdate", "setUnlockMessageAlpha", 
		                                       "ignoretimescale", true, "oncomplete", "unlockMessageRemoved"));

		// LOG en Flurry
		var parameters = new System.Collections.Generic.Dictionary<string, string>();
		parameters.Add("Input", "2");
		FlurryAndroid.logEvent("Unlock World Message", parameters);
	}
	
	private void unlockMessageRemoved()
	{
		// Activa los elementos del Tally
		for(int i = 0; i < m_tallyButtons.Length; i ++)
		{
			GUIEventHandler.enableButton(m_tallyButtons[i]);
		}
		
		m_unlockMessageParent.SetActive(false);
		clickblocked = false;
		
	}
	
	/// <summary>
	/// The tally buttons are disabled and the banner hidden before the prompt fades in over them.
	/// </summary>
	public void showUnlockedMessage()
	{
		// Desactiva elementos del Tally
		for(int i = 0; i < m_tallyButtons.Length; i ++)
		{
			GUIEventHandler.disableButton(m_tallyButtons[i]);
		}
		m_unlockMessageParent.SetActive(true);
		admob_test.instancia.HideBanner ();
		iTween.ValueTo(gameObject, iTween.Hash("from",0.0f, "to",1.0f, "time",0.2f, 
		                                       "easetype", "linear","onupdate", "setUnlockMessageAlpha", "ignoretimescale", true));
	}
	
	// ACTUALIZADORES DE TRANSPARENCIAS
	public void setTallyAlpha(float newAlpha)
	{
		// These setters are onupdate targets that iTween calls by name with each interpolated
		// value; endTally also calls them directly with 0 to reset.
		m_tallyPanel.alpha = newAlpha;
	}
	
	public void setFadeAlpha(float newAlpha)
	{
		m_fadeTexture.alpha = newAlpha;
	}
	
	public void setFrontAlpha(float newAlpha)
	{
		m_front.alpha = newAlpha;
	}
	
	public void setUnlockMessageAlpha(float newAlpha)
	{
		m_unlockMessagePanel.alpha = newAlpha;
	}
	
	public void scoreBeatenUpdate(float value)
	{
		m_scoreBeaten.alpha = value;
		// At 0 the badge is invisible at double size, and at 1 it is opaque at normal size, so it
		// shrinks into place over the 0.2 s tween.
		m_scoreBeaten.transform.localScale = new Vector3 (2 - value,2 -value,1);
	}
	
	public void setCoinsTextAlpha(float newAlpha)
	{
		m_coinsFrame.alpha = newAlpha;
	}
	
	public void setMovesTextAlpha(float newAlpha)
	{
		m_movesFrame.alpha = newAlpha;
	}
	
	public void setTimeTextAlpha(float newAlpha)
	{
		m_timeFrame.alpha = newAlpha;
	}

	//Convierte un tiempo express en segundo a una cadena con formato mm:ss.dd
	public string timeToString(float seconds)
	{
		// Obtenemos la parte entera de los segundos y calculamos minutos, segundos y cent.
		int intPart = (int) seconds;
		// Example: 125.456 s gives 2 minutes, 5 seconds and 45 hundredths, "02:05.45". Fractions
		// are truncated, and 100 minutes or more print three digits.
		int minutes = intPart / 60;
		int secs = intPart % 60;
		int cents = (int)((seconds - intPart) * 100);

		// Formateamos la cadena
		return string.Format("{0:D2}:{1:D2}.{2:D2}", minutes, secs, cents);
	}
	
	// Redes Sociales
	// TWITTER
	public void onTwitter ()
	{
		if (clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		
		// A localized template is filled with the localized game name, a link is appended on a new
		// line, and the whole text is escaped into the tweet query.
		string message = string.Format(Localization.instance.Get ("TALLY_Twitter"), Localization.instance.Get ("TALLY_MailName"));
		string url = string.Format("{0}\n{1}", message, "http://link.example/tweet");
		
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(url) + "&lang=" 
		                    + WWW.EscapeURL("en"));
		
		FlurryAndroid.logEvent("Open Twitter ScoreScreen");
	}
	
	// GAMECENTER
	public void onGameCenter ()
	{
		if (clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		Application.OpenURL("gamecenter:");
	}
	
	// GOOGLE
	public void onGoogle ()
	{
		if (clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		// The callback is empty; the polling started in Start picks up a successful sign-in within
		// 5 s.
		Social.localUser.Authenticate(success =>{});
	}
	
	// GOOGLE LEADERBOARDS
	public void onGoogleLeaderboards ()
	{
		if (clickblocked)
			return;
		
		SoundManager.instance.playClickSound();
		Social.ShowLeaderboardUI();
	}
	
	// CORREO EMAIL
	public void onMail()
	{
		if (clickblocked) return;
		
		SoundManager.instance.playClickSound();
		SendEmail();
	}
	
	private void SendEmail()
	{
		string email = string.Empty;
		// The subject and body pass through MyEscapeURL, so spaces arrive as %20.
		string subject = MyEscapeURL(string.Format(Localization.instance.Get ("TALLY_MailSubject"), Localization.instance.Get ("TALLY_MailName")));
		string appurl = "http://link.example/mail";
		string iconurl = "http://www.studio.example/FollowTheRabbit/EmailRecommendation/Icon-72@2x.png";
		string screenshot01 = "http://www.studio.example/FollowTheRabbit/EmailRecommendation/FTR_Screen_01.PNG";
		string screenshot02 = "http://www.studio.example/FollowTheRabbit/EmailRecommendation/FTR_Screen_02.PNG";
		string screenshot03 = "http://www.studio.example/FollowTheRabbit/EmailRecommendation/FTR_Screen_03.PNG";
		string screenshot04 = "http://www.studio.example/FollowTheRabbit/EmailRecommendation/FTR_Screen_04.PNG";
		string link = string.Format("<a href=\"{0}\">'{1}'</a>", appurl, Localization.instance.Get ("TALLY_MailName"));	
		// The localized template receives the game link and this level's total score.
		string bodyResult = string.Format(Localization.instance.Get ("TALLY_Mail"), link , m_totalScore);
		
		// The HTML body places the icon, linked to the app page, beside the text, followed by four
		// screenshots that each link to the same page. The placeholders 0 to 10 follow the
		// argument order.
		string body = string.Format("<html><head></head><body bgcolor=\"#FFFFFF\"><br><table cellpadding=\"5\"><tbody><tr><td valign=\"top\"><h3><a href=\"{0}\"><img " +
		                            "src=\"{1}\" width=\"60\" height=\"60\" /></a></h3></td><td valign=\"top\"><h3>{2}</h3></td></tr></tbody></table><br><a " +
		                            "href=\"{3}\"><img src=\"{4}\"/></a> <a href=\"{5}\"><img src=\"{6}\" /></a> <a href=\"{7}\"><img src=\"{8}\" /></a> <a href=\"{9}\">" +
		                            "<img src=\"{10}\" /></a></body></html>",  appurl, iconurl, bodyResult, appurl, screenshot01, appurl, screenshot02, appurl, screenshot03, appurl, screenshot04);
		string escapedBody = MyEscapeURL(body);
		Application.OpenURL ("mailto:" + email + "?subject="+ subject + "&body=" + escapedBody);	
		
		// LOG en Flurry
		FlurryAndroid.logEvent("Open Mail ScoreScreen");
	}

	private string MyEscapeURL (string url) {
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
}

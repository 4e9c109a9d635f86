/*
 * Shows one tutorial panel at a time and closes it either after six seconds or when the game
 * reports the matching action through closeTutorial. Opening and closing fade the shared parent
 * widget's alpha over 0.2 seconds with iTween, which calls setTutorialAlpha, canCloseTutorial and
 * endCloseTutorial by name on this object. Close requests are refused until the fade-in finishes,
 * and a finished tutorial may chain to the next index.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	static public TutorialManager instance;
	static private float s_tutorialTime = 6.0f;

	public enum Tutorial {
		Swip, Magnet, BreakBlock, Ascendor, CannonBalls, Pillow, Turns, Skip, BreakBlock2, TimeObject,
		Fork, BreakBlock3, Mindless, Swip2, Bomb, LevelCopy, Capucha, WindowsRoom, Magnet2, Timer, Hidden,
	}
	public UIWidget m_tutorialParent;
	/// <summary>
	/// Indexed by tutorial number; the Tutorial enum's order must match this array for the enum
	/// overload to pick the right panel.
	/// </summary>
	public global::Tutorial[] m_tutorials;

	private global::Tutorial m_currentTutorial;
	private int m_lastTutorialNumber;
	private float m_timer;
	private bool m_canCloseTutorial;

	void Awake()
	{
		instance = this;
	}

	void Update () {
		if( m_currentTutorial != null && m_currentTutorial.m_closeType == global::Tutorial.CloseType.Time ) {
			m_timer += Time.deltaTime;

			if( s_tutorialTime <= m_timer ) {
				closeCurrentTutorial();
			}
		}
	}

	private void closeCurrentTutorial()
	{
		iTween.ValueTo( gameObject, iTween.Hash(
					"from", 1.0f,
					"to", 0.0f,
					"time", 0.2f,
					"easetype", "linear",
					"onupdate", "setTutorialAlpha",
					"oncomplete", "endCloseTutorial") );

		// Blocking further closes stops a second fade from starting while this one is running.
		m_canCloseTutorial = false;
		m_timer = 0;
	}

	private void endCloseTutorial()
	{
		// Chaining uses the next array index, so tutorial 3 is followed by 4.
		if( m_currentTutorial != null && m_currentTutorial.m_showNextTutorialOnEnd == true  ) {
			showTutorial( m_lastTutorialNumber + 1 );
		} else {
			m_currentTutorial = null;
		}
	}

	public void showTutorial( int tutorialNumber )
	{
		for( int i = 0; i < m_tutorials.Length; ++i ) {
			m_tutorials[i].gameObject.SetActive( false );
		}

		m_currentTutorial = m_tutorials[tutorialNumber];
		m_currentTutorial.gameObject.SetActive( true );
		m_timer = 0;
		m_canCloseTutorial = false;
		m_lastTutorialNumber = tutorialNumber;


		Debug.Log( "EJECUTANDO FUNCCION SHOWTUTORIAL() en TutorialManager.cs, Nivel: "+ m_lastTutorialNumber );

		iTween.ValueTo( gameObject, iTween.Hash(
			"from", 0.0f,
			"to", 1.0f,
			"time", 0.2f,
			"easetype", "linear",
			"onupdate", "setTutorialAlpha",
			"oncomplete", "canCloseTutorial") );
	}

	public void showTutorial( Tutorial tutorial )
	{
		// Casts the enum to its position, so Magnet maps to index 1.
		showTutorial( (int)tutorial );
	}

	public void closeTutorial( global::Tutorial.CloseType type ) 
	{
		if( m_canCloseTutorial == true && m_currentTutorial != null && m_currentTutorial.m_closeType == type ) {
			closeCurrentTutorial();
		}
	}

	public void forceCloseCurrentTutorial()
	{
		m_currentTutorial = null;
		// Hides the panel instantly with no fade; the panel objects stay active.
		setTutorialAlpha( 0 );
		m_canCloseTutorial = false;
	}

	private void canCloseTutorial()
	{
		m_canCloseTutorial = true;
	}

	public void setTutorialAlpha( float newAlpha )
	{
		m_tutorialParent.alpha = newAlpha;
	}
}

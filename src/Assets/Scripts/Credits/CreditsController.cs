/*
 * Shows a credits panel that scrolls upward by itself and can also be dragged by the first finger.
 * showCredits resets the position and subscribes the drag handlers, and hideCredits unsubscribes
 * them. Calling showCredits twice without hideCredits in between subscribes each handler twice.
 * Update scrolls only after half a second has passed since the last drag, and wraps back to the
 * bottom once the text passes the top limit.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour {
	
	public GameObject m_creditsScreen;
	public GameObject m_credits;
	
	public float m_maxHeight = 4000;
	public float m_minHeight = -1800;
	
	private static float s_stoppedTime = 0.5f;
	private static float s_scrollSpeed = 140f;
	private static float s_scrollMovementScale = 3.0f;
	
	private float m_currentHeight;
	private float m_stoppedTimer;
	
	public static CreditsController instance;
	
	private bool m_creditsOnScreen;
	
	void Awake()
	{
		instance = this;
	}
	
	public void showCredits()
	{
		// Starting the timer at the full pause value makes auto-scroll begin on the first frame
		// instead of after a delay.
		m_stoppedTimer = s_stoppedTime;
		m_currentHeight = m_minHeight;
		
		FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
		FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
		FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
		
		m_credits.transform.localPosition = new Vector3(0, m_currentHeight, 0);
		
		m_creditsOnScreen = true;
		m_creditsScreen.SetActive(true);
	}
	
	public void hideCredits()
	{
		FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
		FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
		FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;

		m_creditsOnScreen = false;
		m_creditsScreen.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!m_creditsOnScreen)
		{
			return;
		}
		
		float deltaTime = Time.deltaTime;
		m_stoppedTimer += deltaTime;
		if(m_stoppedTimer > s_stoppedTime)
		{
			// At 140 units per second, the full run from -1800 to 4000 (5800 units) takes about 41
			// seconds before it wraps.
			m_currentHeight += s_scrollSpeed*deltaTime;
			if(m_currentHeight > m_maxHeight)
			{
				m_currentHeight = m_minHeight;
			}
			m_credits.transform.localPosition = new Vector3(0, m_currentHeight, 0);
		}
		
	}
	
	#region Finger handling
	
	public void OnCloseCredits()
	{
		SoundManager.instance.playClickSound();
		hideCredits();
		SettingsController.instance.showSettings();
		
		GUIEventHandler.instance.backAction = GUIEventHandler.BackAction.CloseSetting;
	}
	
	private void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{
		if(fingerIndex!= 0)
		{
			return;
		}
		
		m_stoppedTimer = 0.0f;
		
		// Adds the whole displacement since the drag started, scaled by 3; for example, a 20 pixel
		// upward drag moves the credits 60 units.
		m_currentHeight += s_scrollMovementScale*(fingerPos.y-startPos.y);
		m_currentHeight = Mathf.Clamp(m_currentHeight, m_minHeight, m_maxHeight);
		m_credits.transform.localPosition = new Vector3(0, m_currentHeight, 0);
	}
	
	private void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if(fingerIndex!= 0)
		{
			return;
		}
		
		m_stoppedTimer = 0.0f;
		
		m_currentHeight += s_scrollMovementScale*delta.y;
		m_currentHeight = Mathf.Clamp(m_currentHeight, m_minHeight, m_maxHeight);
		m_credits.transform.localPosition = new Vector3(0, m_currentHeight, 0);
		
	}
	
	private void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
	{
		if(fingerIndex != 0)
		{
			return;
		}
		
	}
	
	#endregion
}

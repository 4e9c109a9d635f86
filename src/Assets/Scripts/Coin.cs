/*
 * A pickup that, when given a positive m_time, also expires by itself. Update counts m_time down
 * and calls pickUpEffect at zero. The coin is then destroyed one second after pickUpEffect starts
 * its death animation.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	public float m_time;
	
	public Animator m_myAnimator;
	public Animator m_timerAnimator;

	static private float s_dieingTime = 1.0f;
	private float m_dieingTimer;

	public AudioClip m_soundPick;

	// Use this for initialization
	void Start () {
		if ( m_time > 0 && m_timerAnimator != null ) {
			// Example: m_time 4 gives speed 0.25, so the timer animation plays at a quarter speed
			// to stretch over the coin's lifetime.
			m_timerAnimator.speed = 1.0f/m_time;
		}
	}
	
	// Update is called once per frame
	void Update () {
		float deltaTime = Time.deltaTime;

		if ( m_dieingTimer > 0 ) {
			m_dieingTimer -= deltaTime;
			if (m_dieingTimer <= 0) {
				Destroy(gameObject);
			}
		}

		if ( m_time > 0 ) {
			m_time -= deltaTime;

			if ( m_time <= 0 ) {
				pickUpEffect();
				TutorialManager.instance.closeTutorial(Tutorial.CloseType.CoinTimer);
			}
		}
	}

	public void pickUpEffect() {
		m_dieingTimer = s_dieingTime;
		// Zeroing m_time stops Update from expiring the coin again after a pickup.
		m_time = 0;

		GetComponentInChildren<BoxCollider2D>().enabled = false;

		m_myAnimator.SetTrigger("Die");

		if ( m_timerAnimator != null ) {
			Destroy(m_timerAnimator.gameObject);
			TutorialManager.instance.closeTutorial(Tutorial.CloseType.CoinTimer);
		}

		SoundManager.instance.playSfx(m_soundPick);
	}
}

/*
 * Moves a pooled cannon projectile in a straight line. On hitting a block, rock, player or
 * villager it starts a one-second death animation and then deactivates itself. Cannon reuses it
 * through restartElement, which resets the collider and dying state and reruns Start to reapply
 * the direction. Leaving the screen also deactivates it.
 */
using UnityEngine;

public class Cannonball : MonoBehaviour {
	static private float s_speed = 3.9f;
	public BoxCollider2D m_collider;

	public Cannon.ShootDirection m_dir;
	private Vector3 m_speed = new Vector3();

	public Animator m_myAnimator;
	static private float s_dieingTime = 1.0f;
	private bool m_isDieing;
	private float m_dieingTimer;

	public AudioClip m_soundHit;

	void Start () {
		// Rotation is reset first because the object is reused; otherwise each restart would add
		// another turn on top of the previous one.
		transform.rotation = Quaternion.identity;
		switch ( m_dir ) {
			case Cannon.ShootDirection.Down:
				transform.Rotate(0, 0, -90.0f);
				m_speed.Set(0, -s_speed, 0);
				break;
			case Cannon.ShootDirection.Up:
				transform.Rotate(0, 0, 90.0f);
				m_speed.Set(0, s_speed, 0);
				break;
			case Cannon.ShootDirection.Left:
				transform.Rotate(0, 0, 180.0f);
				m_speed.Set(-s_speed, 0, 0);
				break;
			default:
				m_speed.Set(s_speed, 0, 0);
				break;
		}
	}

	public void restartElement( Cannon.ShootDirection dir ) {
		m_dir = dir;
		m_collider.enabled = true;
		m_isDieing = false;
		Start();
	}

	void Update () {
		if (LevelManager.instance.hasLevelEnded()) {
			return;
		}

		float deltaTime = Time.deltaTime;

		if ( m_isDieing ) {
			m_dieingTimer -= deltaTime;
			if ( m_dieingTimer <= 0 ) {
				gameObject.SetActive( false );
			}

			return;
		}

		// Speed is in world units per second, so the ball covers 3.9 units each second regardless
		// of frame rate.
		transform.position += m_speed*deltaTime;

		if ( LevelManager.instance.isOutsideScreen(transform.position) ) {
			gameObject.SetActive( false );
		}
	}

	public void hitSomething(GameObject collidedObject) {
		// Ignoring hits while dying prevents a second kill or a repeated sound during the death
		// animation.
		if ( m_isDieing ) {
			return;
		}
		
		if (collidedObject.CompareTag ("Block")) {
			die ();
		}
		if (collidedObject.CompareTag ("Kermix")) {
			Transform parent = collidedObject.transform.parent;
			Vector3 hitDir = new Vector3();
			// Direction from the ball to the player's root, passed on so the player knows which
			// way it was hit.
			hitDir = parent.position - transform.position;
			parent.GetComponent<Kermix> ().dieByHit(hitDir);
			die ();
		}
		if (collidedObject.CompareTag ("Rock")) {
			die ();
		}
		if (collidedObject.CompareTag ("Villager")) {
			Transform parent = collidedObject.transform.parent;
			parent.GetComponent<Villano> ().die ();
			die ();

		}
	}

	private void die() {
		m_isDieing = true;
		m_dieingTimer = s_dieingTime;
		m_collider.enabled = false;
		m_myAnimator.SetTrigger("Die");
		SoundManager.instance.playSfx(m_soundHit);
	}
}

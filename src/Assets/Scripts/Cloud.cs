/*
 * A pooled cloud that drifts horizontally and acts as a moving platform for the player and rocks.
 * Cannon activates it through restartElement. Update moves it using a pixel-based speed, keeps a
 * pixel-space position for riders, and deactivates it off-screen. hitSomething runs on every enter
 * and stay of the trigger and either breaks the cloud on a block or snaps a falling character on
 * top and attaches it with pickCloud. Breaking disables the collider and deactivates the cloud
 * after two seconds.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

	public enum CloudState
	{
		Moving = 0,
		Dieing
	};

	/// <summary>
	/// Pixels per second; Update converts it to world units with pixelToRealPosRadio.
	/// </summary>
	static private float s_speed = 45f;

	public BoxCollider2D m_collider;

	public Cannon.ShootDirection m_dir;
	private Vector3 m_speed = new Vector3();

	public Animator m_myAnimator;
	static private float s_dieingTime = 2;
	private CloudState m_cloudState;
	static private float s_breakDistance = 0.2f;
	static private float s_colliderHorizontalSize = 30.0f;
	private float m_dieingTimer;
	private float m_crashPosition;

	private float m_platformHalfSize;
	private Vector2 m_cloudPixelPos;

	void Start () {
		// Only Left moves leftward; Up, Down and Right all move the cloud to the right.
		switch ( m_dir ) {
		default:
			m_speed.Set(s_speed, 0, 0);
			break;
		case Cannon.ShootDirection.Left:
			m_speed.Set(-s_speed, 0, 0);
			break;
		}

		//Size of the platformm
		m_platformHalfSize = s_colliderHorizontalSize + LevelManager.cellSize;
		// Half-width of the standable area in pixels: half of the 30-pixel collider width plus one
		// cell.
		m_platformHalfSize *= 0.5f;

		m_cloudPixelPos = new Vector2(transform.position.x * LevelManager.realPosToPixelRadio,
			transform.position.y * LevelManager.realPosToPixelRadio);
	}

	public Vector3 getSpeed()
	{
		return m_speed;
	}

	public float getPlatformHalfSize()
	{
		return m_platformHalfSize;
	}

	public Vector2 getPixelPos()
	{
		return m_cloudPixelPos;
	}

	public void restartElement( Cannon.ShootDirection dir ) {
		m_dir = dir;
		m_collider.enabled = true;
		m_cloudState = CloudState.Moving;
		Start();
	}

	void Update () {
		if (LevelManager.instance.hasLevelEnded()) {
			return;
		}

		float deltaTime = Time.deltaTime;

		if (m_cloudState == CloudState.Dieing) {
			m_dieingTimer -= deltaTime;
			if (m_dieingTimer <= 0) {
				gameObject.SetActive (false);
			}
			return;
		} else if ( m_cloudState == CloudState.Moving ) {
			transform.position += m_speed * LevelManager.pixelToRealPosRadio * deltaTime;

			if (LevelManager.instance.isOutsideScreen (transform.position)) {
				gameObject.SetActive (false);
			}
		}

		// Refreshed only while moving; a dying cloud returns early and keeps its last pixel
		// position.
		m_cloudPixelPos.Set(transform.position.x * LevelManager.realPosToPixelRadio,
			transform.position.y * LevelManager.realPosToPixelRadio);
	}


	public void hitSomething(GameObject collidedObject) {
		if ( m_cloudState == CloudState.Dieing ) {
			return;
		}
		
		if (collidedObject.CompareTag ("Block")) {
			// Breaking needs the horizontal centres to be within 0.2 world units, so the cloud
			// first slides into the block. Because OnTriggerStay2D also calls this method, the
			// check repeats on every physics step of overlap.
			float hitDistance = transform.position.x - collidedObject.transform.position.x;

			if ( Mathf.Abs( hitDistance ) < s_breakDistance ) {
				die ();
			}

		} else if (collidedObject.CompareTag ("Kermix") || collidedObject.CompareTag ("Rock")) {
			Character script;

			bool isKermix = false;

			if ( collidedObject.CompareTag ("Kermix") ) {
				isKermix = true;
				script = collidedObject.transform.parent.GetComponent<Kermix> ();
			} else {
				script = collidedObject.transform.parent.GetComponent<Rock> ();
			}

			// No pickup happens while the character's ignore-cloud timer is running.
			if ( script.getIgnoreCloudTimer() > 0.0f ) {
				return;
			}

			Vector2 gravity = GameManager.instance.m_gravity;
			
			// No pickup when the character already rides a cloud, holds a balloon, or when gravity
			// has no vertical part, since the landing test below works only along Y.
			if ( script.getCloud() != null || script.isOnBalloon() || gravity.y == 0 ) {
				return;
			}

			// A character off the grid must be falling to land; the next check rejects one that
			// stands idle on a cell.
			if ( script.getCurrentCell() == null && !script.isFalling() ) {
				return;
			}

			if ( script.getCurrentCell() != null && script.m_idleing ) {
				return;
			}

			Vector2 hitDir = new Vector2();
			// Only the vertical gap counts, so after normalizing hitDir is (0,1) or (0,-1).
			hitDir.Set(0, transform.position.y - collidedObject.transform.position.y );
	
			hitDir.Normalize();

			// Example with gravity (0,-1): for a rider above, hitDir is (0,-1) and the dot product
			// is 1 > 0.8. sideMargin is riderY minus cloudY in pixels, so the rider must be at
			// least 20 pixels above the cloud centre.
			float sideMargin = (script.getPixelPosition().y - m_cloudPixelPos.y) * -gravity.y;

			if ( Vector2.Dot(hitDir, gravity) > 0.8f && sideMargin >= 20)
			{
				// The rider is snapped onto the cloud against gravity before being attached.
				script.forcePositionOnDir( m_cloudPixelPos, -gravity );

				script.pickCloud(this);

				//Achievements stuff
				if ( isKermix ) {
					TutorialManager.instance.closeTutorial(Tutorial.CloseType.StandCloud);
					ProfileData.instance.addCloudRide();
				}
			}
		}
	}

	private void die() {
		m_cloudState = CloudState.Dieing;
		m_dieingTimer = s_dieingTime;
		m_collider.enabled = false;
		m_myAnimator.SetTrigger("Die");
	}

	public bool IsDieing()
	{
		return ( m_cloudState == CloudState.Dieing );
	}
}

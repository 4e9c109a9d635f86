/*
 * Periodically fires pooled projectiles in one of four directions. Start builds a pool of either
 * cannonballs or clouds from Resources, orients the cannon and computes a spawn offset. Update
 * counts a reload timer down and triggers the shoot animation shortly before firing. FireBullet
 * places the next pooled object at the cannon plus that offset, reactivates it, hands it the
 * direction through restartElement and plays the shot sound. OnDestroy destroys the pool, because
 * the pooled objects are instantiated at the scene root rather than under the cannon.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {
	public enum BulletType
	{
		Bullet = 0,
		Cloud
	};
	public BulletType m_bulletType;

	public enum ShootDirection
	{
		Right = 0,
		Left,
		Up,
		Down,
	};
	public ShootDirection m_cannonDir;

	static private float s_reloadTimeCloud = 2.0f;
	static private float s_reloadTimeBullet = 2.75f;

	/// <summary>
	/// Only the array matching m_bulletType is allocated and the other stays null, so any code
	/// touching a pool must branch on the type first.
	/// </summary>
	private Cannonball[] m_cannonballs;
	private Cloud[] m_clouds;
	static private int s_maxClouds = 5;
	/// <summary>
	/// With one cannonball the pool index always wraps back to 0, so each shot reuses the same
	/// ball, pulling it back even if it is still in flight.
	/// </summary>
	static private int s_maxCannonballs = 1;
	private int m_nextCannonballToUse;
	private int m_nextCloudToUse;

	private float m_shootTimer;
	private float m_shootTime;

	//Cannon Animation
	static private float s_cannonShootTime = 0.83f; //In this moment of reload animation, canon play his shoot
	/// <summary>
	/// Keeps the Shoot trigger from being set every frame once the timer is under
	/// s_cannonShootTime; it is cleared after each shot.
	/// </summary>
	private bool m_shootAnimationRunning;
	public Animator m_myAnimator;

	public AudioClip m_soundShoot;

	private Vector3 m_bulletOffset;

	// Use this for initialization
	void Start () {
		m_bulletOffset = new Vector3();

		if (m_bulletType == BulletType.Bullet) {
			m_shootTime = s_reloadTimeBullet;

			m_cannonballs = new Cannonball[s_maxCannonballs];
			for ( int i = 0; i < s_maxCannonballs; i++ ) {
				GameObject oneBullet = (GameObject) Instantiate(Resources.Load("Objects/Canonball",typeof(GameObject)));
				m_cannonballs[i] = oneBullet.GetComponent<Cannonball>();
				oneBullet.SetActive(false);
			}
		} else {
			m_shootTime = s_reloadTimeCloud;

			m_clouds = new Cloud[s_maxClouds];
			for ( int i = 0; i < s_maxClouds; i++ ) {
				GameObject oneCloud = (GameObject) Instantiate(Resources.Load("Objects/Cloud", typeof(GameObject)));
				m_clouds[i] = oneCloud.GetComponent<Cloud>();
				oneCloud.SetActive(false);
			}
		}

		// Starting at the full reload time means the first shot comes one full reload after Start.
		m_shootTimer = m_shootTime;

		//Change Cannon Direction
		float cellSize = (LevelManager.cellSize / LevelManager.realPosToPixelRadio);

		// cellSize converts one grid cell from pixels to world units, so the offset places the
		// projectile one cell ahead of the cannon in its firing direction.
		switch ( m_cannonDir ) {
			case ShootDirection.Down:
				transform.Rotate( 0, 0, -90.0f );
				m_bulletOffset.Set(0.0f, -cellSize, 0.0f);
				break;

			case ShootDirection.Up:
				transform.Rotate(0, 0, 90.0f);
				m_bulletOffset.Set(0.0f, cellSize, 0.0f);
				break;

			case ShootDirection.Left:
				transform.Rotate(0, 0, 180.0f);
				// Turning 180 degrees alone would leave the sprite upside down; flipping Y mirrors
				// it back upright while it still faces left.
				transform.localScale = new Vector3( 1, -1, 1 );
				m_bulletOffset.Set(-cellSize, 0.0f, 0.0f);
				break;

			default:
				m_bulletOffset.Set(cellSize, 0.0f, 0.0f);
				break;
		}

		// Cannonballs spawn closer than a full cell, at 0.7 of it sideways and 0.4 of it
		// vertically; clouds keep the full one-cell offset.
		if (m_bulletType == BulletType.Bullet) {
			// Bullet (Turn direction of bullet will change the offset)
			if (m_cannonDir == ShootDirection.Left || m_cannonDir == ShootDirection.Right) {
				m_bulletOffset *= 0.7f;
			} else {
				m_bulletOffset *= 0.4f;
			}
		}

	}

	// Update is called once per frame
	void Update () {
		// Once the level has ended the timer freezes, so no further shots or animations start.
		if (LevelManager.instance.hasLevelEnded()) {
			return;
		}

		m_shootTimer -= Time.deltaTime;

		// Example for a bullet cannon: reload is 2.75 s, so the Shoot trigger fires when 0.83 s
		// remain, about 1.92 s after the reset, and the ball leaves when the timer reaches 0.
		if ( m_shootAnimationRunning == false && m_shootTimer <= s_cannonShootTime ) {
			m_shootAnimationRunning = true;
			m_myAnimator.SetTrigger("Shoot");
		}

		// Resetting to the full reload time rather than adding it discards any overshoot from the
		// frame.
		if ( m_shootTimer <= 0 ) {
			FireBullet();
			m_shootTimer = m_shootTime;
			m_shootAnimationRunning = false;
		}
	}

	void OnDestroy(){
		// The null checks skip entries that Unity already reports as destroyed.
		if ( m_bulletType == BulletType.Bullet ) {
			for ( int i = 0; i < s_maxCannonballs; i++ ) {
				if ( m_cannonballs[i] != null ) {
					Destroy( m_cannonballs[i].gameObject );
				}
			}
		} else {
			for ( int i = 0; i < s_maxClouds; i++ ) {
				if ( m_clouds[i] != null ) {
					Destroy( m_clouds[i].gameObject );
				}
			}
		}
	}

	private void FireBullet() {
		switch ( m_bulletType ) {
			case BulletType.Bullet:
			{
				Cannonball bullet = m_cannonballs[m_nextCannonballToUse];
				GameObject bulletGameObject = bullet.gameObject;

				bulletGameObject.transform.position = transform.position + m_bulletOffset;
				bulletGameObject.SetActive( true );
				// Passing the cannon's direction lets the reused projectile reorient itself and
				// reset its collider and dying state.
				bullet.restartElement( m_cannonDir );

				m_nextCannonballToUse = ( m_nextCannonballToUse + 1 ) % s_maxCannonballs;
			}
			break;

		case BulletType.Cloud:
			{
				Cloud cloud = m_clouds[m_nextCloudToUse];
				GameObject cloudGameObject = cloud.gameObject;

				cloudGameObject.transform.position = transform.position + m_bulletOffset;
				cloudGameObject.SetActive( true );
				cloud.restartElement( m_cannonDir );

				// Round robin over five clouds: indices 0, 1, 2, 3, 4, then back to 0, so a sixth
				// shot reuses the oldest cloud.
				m_nextCloudToUse = ( m_nextCloudToUse + 1 ) % s_maxClouds;
			}
			break;
		}
		SoundManager.instance.playSfx(m_soundShoot);
	}
}

/*
 * Moves a grid-bound character in pixel space under a gravity direction that can rotate. Each
 * frame, updateMovement runs the block and balloon timers. calculateGridMovement then turns queued
 * grid steps into a velocity, or eases the character back to its cell centre. moveCharacter
 * applies gravity, caps fall speed, resolves collisions with the level grid and writes the
 * transform. Cell occupancy is shared with other characters through the level's dynamic grid,
 * which changeCurrentCell keeps in step. Clouds carry the character and switch off gravity, while
 * balloons lift it against gravity until popped.
 */
using UnityEngine;

public class Character : MonoBehaviour
{

	public enum Directions
	{	Left,
		Right,
		Up,
		Down
	}

	public GameObject m_balloon;
	public Animator m_balloonAnimator;
	public GameObject m_model;
	/// <summary>
	/// Movement axes relative to gravity: m_dirDown is the gravity vector and m_dirLeft is that
	/// vector rotated a quarter turn (see calculateDirections).
	/// </summary>
	protected Vector2 m_dirLeft;
	protected Vector2 m_dirDown;

	/// <summary>
	/// Position in level pixels; the transform is derived from it at the end of every
	/// moveCharacter.
	/// </summary>
	protected Vector2 m_pixelPosition;
	protected Vector2 m_velocity;
	/// <summary>
	/// Summed per frame from gravity and cleared after it is integrated, so it never carries over
	/// between frames.
	/// </summary>
	protected Vector2 m_aceleration;
	protected Vector2 m_animationVelocity;

	protected Directions m_currentDirection;

	/// <summary>
	/// Queued grid steps in m_currentDirection; one is consumed each time the character enters a
	/// new cell.
	/// </summary>
	public int m_stepsInGridRemaining;
	protected GridCell m_currentCell;

	public Animator m_myAnimator;

	public AudioClip m_soundMove;
	public AudioClip m_soundDeath;

	protected bool m_isFalling;
	protected bool m_isDieing;
	protected bool m_isOnBalloon;
	protected float m_balloonStartTimer;

	protected bool m_stopMovement;
	protected bool m_hasCharacterBlock;
	private float m_unblockTimer;

	protected Cloud m_cloud;
	protected bool m_useCloudSpeed;
	protected float m_ignoreCloudTimer;

	/// <summary>
	/// Value this character writes into the dynamic grid for the cell it occupies.
	/// </summary>
	protected Grid.cellContent m_contentType;

	public AudioClip m_soundPickBalloon;
	public AudioClip m_soundPopBalloon;

	private bool m_deathSoundPlayed;
	/// <summary>
	/// While set and its content is not none, the balloon ascent is held at zero speed on the
	/// gravity axis.
	/// </summary>
	protected GridCell m_balloonBlockingCell;

	protected bool m_useGravity = true;
	/// <summary>
	/// True once the character has settled on a cell centre; cleared whenever it must re-snap or
	/// move.
	/// </summary>
	public bool m_idleing = true;
	protected bool m_checkStaticCollisions = true;
	protected bool m_onFloor = true;

	public static float s_balloonStartDelay = 0.1f;
	public static float s_unblockDelay = 0.3f;
	public static float s_maxFallSpeed = 500.0f;

	public static int maxSteps = 1;
	public static float horizontalVelocity = 150.0f;
	public static float snapToGridDistance = 2.0f;
	public static float s_ignoreCloudTime = 0.2f;

	public Vector2 getPixelPosition ()
	{	return m_pixelPosition; }
	public Vector2 getVelocity ()
	{	return m_velocity;	}
	public GridCell getCurrentCell ()
	{	return m_currentCell;	}
	public bool isFalling ()
	{	return m_isFalling;		}

	public Cloud getCloud ()
	{	return m_cloud;		}

	public float getIgnoreCloudTimer ()
	{	return m_ignoreCloudTimer;	}

	private void Start ()
	{
		initVariables ();
	}

	// init the character variables.
	public virtual void initVariables ()
	{
		GameManager.instance.registerCharacter (this);

		m_dirLeft = new Vector2 ();
		m_dirDown = new Vector2 ();
		calculateDirections ();

		m_pixelPosition = new Vector2 ();
		m_velocity = new Vector2 ();
		m_aceleration = new Vector2 ();

		m_pixelPosition = transform.position * LevelManager.realPosToPixelRadio;
		m_animationVelocity = new Vector2 ();

		m_currentCell = LevelManager.instance.getGrid ().getCellScenePos (m_pixelPosition.x, m_pixelPosition.y);
	}

	private void Update ()
	{
		float dt = Time.deltaTime;
		// Counts down every frame with no lower bound, so it goes negative after expiring.
		m_ignoreCloudTimer -= dt;

		updateMovement (dt);
	}

	/// <summary>
	/// Order matters: the block and balloon timers are settled first, then calculateGridMovement
	/// sets the velocity that moveCharacter integrates in the same frame.
	/// </summary>
	public virtual void updateMovement (float dt)
	{
		if (m_stopMovement) {
			return;
		}

		if (LevelManager.instance.isOutsideScreen (transform.position)) {
			die ();
			return;
		}

		// The block lifts only after s_unblockDelay seconds in a row with no character block and
		// no balloon. Any blocked frame restarts the countdown.
		if (m_hasCharacterBlock) {
			if (!blockedByCharacter () && !isOnBalloon ()) {
				m_unblockTimer -= dt;
				if (m_unblockTimer <= 0.0f) {
					m_hasCharacterBlock = false;
				}
			} else {
				m_unblockTimer = s_unblockDelay;
			}
		}

		if (m_balloonStartTimer > 0.0f) {
			m_balloonStartTimer -= dt;

			// When the pickup delay expires, the character becomes airborne: it gives up its grid
			// cell, so it stops occupying the dynamic grid.
			if (m_balloonStartTimer <= 0.0f) {
				m_isOnBalloon = true;
				changeCurrentCell (null);
				m_balloonBlockingCell = null;
			}
		}

		calculateGridMovement ();
		moveCharacter (dt);
	}

	private void OnDestroy ()
	{
		destroyVariables ();
	}

	public virtual void destroyVariables ()
	{
		GameManager.instance.unregisterCharacter (this);
	}

	/// <summary>
	/// Reorients the character to the new gravity. It leaves any cloud without the re-pick cooldown
	/// and cancels queued steps. Clearing m_idleing makes calculateGridMovement re-snap it on the
	/// new axes.
	/// </summary>
	public virtual void onChangeGravity ()
	{
		rotateModel ();
		calculateDirections ();
		endCloud (false);
		m_stepsInGridRemaining = 0;
		m_idleing = false;
        LevelManager.instance.addLevelMove();
	}
		

	protected void rotateModel ()
	{
		Vector2 dir = GameManager.instance.m_gravity;
		transform.rotation = Quaternion.identity;
		// Gravity must lie on one axis. For example (0,-1) leaves the identity rotation and (1,0)
		// gives +90 degrees; x is tested before y.
		if (dir.x > 0)
			transform.Rotate (0, 0, 90);
		else if (dir.x < 0)
			transform.Rotate (0, 0, -90);
		else if (dir.y > 0)
			transform.Rotate (0, 0, 180);
		else if (dir.y < 0)
			transform.Rotate (0, 0, 0);
	}

	private void calculateDirections ()
	{
		m_dirDown = GameManager.instance.m_gravity;
		// Example: gravity (0,-1) gives left (-1,0). Gravity (1,0) gives left (0,-1).
		m_dirLeft.Set (m_dirDown.y, -m_dirDown.x);
	}

	private void moveCharacter (float dt)
	{
		// While riding a cloud no gravity is added, so only the cloud and grid logic move the
		// character.
		if (m_useGravity && m_cloud == null) {
			m_aceleration.y += GameManager.instance.m_gravity.y * getGravityValue ();
			m_aceleration.x += GameManager.instance.m_gravity.x * getGravityValue ();
		}

		m_velocity.x += m_aceleration.x * dt;
		m_velocity.y += m_aceleration.y * dt;

		if (!m_isDieing && !m_isOnBalloon) {
			if (m_dirDown.x != 0) {
				if (m_dirDown.x > 0)
					m_velocity.x = Mathf.Min (m_velocity.x, s_maxFallSpeed);
				else
					m_velocity.x = Mathf.Max (m_velocity.x, -s_maxFallSpeed);


				// The fall check runs only when velocity is zero or points along gravity, not
				// while the character still moves against it (for example after a jump or lift).
				if ((m_velocity.x > 0 && m_dirDown.x < 0) || (m_velocity.x < 0 && m_dirDown.x > 0)) {
				} else {
					m_isFalling = true;
					if (m_checkStaticCollisions) {
						CheckStaticCollisions ();
					}
				}
			} else {
				if (m_dirDown.y > 0)
					m_velocity.y = Mathf.Min (m_velocity.y, s_maxFallSpeed);
				else
					m_velocity.y = Mathf.Max (m_velocity.y, -s_maxFallSpeed);

				if ((m_velocity.y > 0 && m_dirDown.y < 0) || (m_velocity.y < 0 && m_dirDown.y > 0)) {
				} else {
					m_isFalling = true;
					if (m_checkStaticCollisions) {
						CheckStaticCollisions ();
					}
				}
			}
		}

		Vector2 dir = GameManager.instance.m_gravity;
		// Rotates the world velocity into a frame where gravity points down. For example, with
		// gravity (1,0) a world velocity (v,0) becomes (0,-v).
		if (dir.x > 0)
			m_animationVelocity.Set (-m_velocity.y, -m_velocity.x);
		else if (dir.x < 0)
			m_animationVelocity.Set (m_velocity.y, m_velocity.x);
		else if (dir.y > 0)
			m_animationVelocity.Set (-m_velocity.x, -m_velocity.y);
		else if (dir.y < 0)
			m_animationVelocity.Set (m_velocity.x, m_velocity.y);

		if (m_isOnBalloon) {
			if (m_balloonBlockingCell == null || m_balloonBlockingCell.content == Grid.cellContent.none) {
				// Balloons rise at a fixed 170 px/s opposite gravity, replacing that velocity
				// component every frame.
				if (m_dirDown.x != 0.0f) {
					m_velocity.x = -m_dirDown.x * 170.0f;
				}
				else {
					m_velocity.y = -m_dirDown.y * 170.0f;
				}

				m_balloonBlockingCell = null;
			}
			else {
				if (m_dirDown.x != 0.0f) {
					m_velocity.x = 0.0f;
				}
				else {
					m_velocity.y = 0.0f;
				}
			}
		}

		m_pixelPosition.x += m_velocity.x * dt;
		m_pixelPosition.y += m_velocity.y * dt;

		if (m_cloud != null) {
			// The cloud carries the character only after it has snapped to a cell
			// (m_useCloudSpeed) and has no x velocity of its own.
			if (m_useCloudSpeed && m_velocity.x == 0.0f) {
				Vector3 speed = m_cloud.getSpeed();
				m_pixelPosition.x += speed.x * dt;
				m_pixelPosition.y += speed.y * dt;
			}

			checkIfOverCloud ();
		}

		m_aceleration.y = 0;
		m_aceleration.x = 0;
		transform.position = m_pixelPosition * LevelManager.pixelToRealPosRadio;
	}

	/// <summary>
	/// Landing and wall test against the static level grid. If the cell below holds a block or
	/// dynamic block, or the character is on a cloud, motion along gravity stops and the character
	/// is snapped to the cell centre on that axis. It then claims the cell. A block on the side the
	/// character is moving toward within one cell stops the lateral motion the same way.
	/// </summary>
	private void CheckStaticCollisions ()
	{
		Grid currentGrid = LevelManager.instance.getGrid ();

		GridCell gc = currentGrid.getCellScenePos (m_pixelPosition.x, m_pixelPosition.y);

		if (gc != null) {
			// Inside a block cell no correction is made.
			if (gc.content == Grid.cellContent.block) {
				return;
			}

			GridCell dgc = currentGrid.getCellGridPos ((int)(gc.gridPosX + m_dirDown.x), (int)(gc.gridPosY + m_dirDown.y));
			if ((dgc != null && (dgc.content == Grid.cellContent.block || hasDynamicBlock(dgc))) || m_cloud != null) {
				if (m_dirDown.x != 0) {
					m_velocity.Set(0, m_velocity.y);
					m_pixelPosition.Set(gc.scenePosX, m_pixelPosition.y);
				} else {
					m_velocity.Set(m_velocity.x, 0);
					m_pixelPosition.Set(m_pixelPosition.x, gc.scenePosY);
				}

				m_onFloor = true;
				m_isFalling = false;
				changeCurrentCell (gc);
			} else {
				m_onFloor = false;
			}

			// The sign of the dot product tells which lateral neighbour to test: positive means
			// moving toward m_dirLeft.
			float dot = Vector2.Dot (m_velocity, m_dirLeft);
			if (dot > 0) {
				GridCell dgc2 = currentGrid.getCellGridPos ((int)(gc.gridPosX + m_dirLeft.x), (int)(gc.gridPosY + m_dirLeft.y));
				if (dgc2 != null && dgc2.content == Grid.cellContent.block) {
					if (m_dirLeft.x != 0) {// trate horizontal block
						if (Mathf.Abs (m_pixelPosition.x - dgc2.scenePosX) < LevelManager.cellSize) {
							m_velocity.Set (0, m_velocity.y);
							m_pixelPosition.Set (gc.scenePosX, m_pixelPosition.y);
						}
					} else {// trat vertical block
						if (Mathf.Abs (m_pixelPosition.y - dgc2.scenePosY) < LevelManager.cellSize) {
							m_velocity.Set (m_velocity.x, 0);
							m_pixelPosition.Set (m_pixelPosition.x, gc.scenePosY);
						}
					}
				}
			} else if (dot < 0) {
				GridCell dgc2 = currentGrid.getCellGridPos ((int)(gc.gridPosX - m_dirLeft.x), (int)(gc.gridPosY - m_dirLeft.y));
				if (dgc2 != null && dgc2.content == Grid.cellContent.block) {
					if (m_dirLeft.x != 0) {// trate horizontal block
						if (Mathf.Abs (m_pixelPosition.x - dgc2.scenePosX) < LevelManager.cellSize) {
							m_velocity.Set (0, m_velocity.y);
							m_pixelPosition.Set (gc.scenePosX, m_pixelPosition.y);
						}
					} else {// trat vertical block
						if (Mathf.Abs (m_pixelPosition.y - dgc2.scenePosY) < LevelManager.cellSize) {
							m_velocity.Set (m_velocity.x, 0);
							m_pixelPosition.Set (m_pixelPosition.x, gc.scenePosY);
						}
					}
				}
			}
		}
	}

	// make the character move nb_steps forward.
	public void moveInGrid (Directions direction, int steps, bool cancelPreviuosSteps, bool playSound = true)
	{
		Debug.Log ("EJECUTANDO moveInGrid");
		// Steps are queued only when standing on a block or dynamic block, when gravity is off, or
		// when on a cloud. While on a cloud, new input is ignored until pending steps finish.
		if (m_currentCell == null && m_cloud == null) {
			return;
		}

		if (m_cloud != null && m_stepsInGridRemaining > 0) {
			return;
		}

		Grid currentGrid = LevelManager.instance.getGrid ();

		GridCell gc = currentGrid.getCellScenePos (m_pixelPosition.x, m_pixelPosition.y);
		if (gc == null) {
			Debug.LogError("can't find current cell moveInGrid");
			return;
		}

		if (m_cloud != null) {
			changeCurrentCell (gc);
		}

		GridCell dgc = currentGrid.getCellGridPos ((int)(gc.gridPosX + m_dirDown.x), (int)(gc.gridPosY + m_dirDown.y));

		if ((dgc != null && (dgc.content == Grid.cellContent.block || hasDynamicBlock(dgc))) || !m_useGravity || m_cloud != null) {
			// Turning discards steps queued in the old direction, and the move sound plays only
			// when starting from zero steps.
			if (m_currentDirection != direction)
				m_stepsInGridRemaining = 0;

			if (playSound && m_stepsInGridRemaining == 0)
				PlayMoveSound ();

			if (cancelPreviuosSteps)
				m_stepsInGridRemaining = steps;
			else {
				m_stepsInGridRemaining = Mathf.Max (0, m_stepsInGridRemaining);
				m_stepsInGridRemaining += steps;
			}

			// With maxSteps at 1, one pending step plus one more gives 2, which is capped back to
			// 1. Negative leftovers are raised to 0 before adding.
			m_stepsInGridRemaining = Mathf.Min (m_stepsInGridRemaining, maxSteps);		// cap steps on max amount

			Debug.Log ("PASOS EN LA GRILLA: " + m_stepsInGridRemaining);
			Debug.Log ("CHANGED DIR " + direction);
			m_currentDirection = direction;
			m_idleing = false;
			m_useCloudSpeed = false;
		}
	}

	/// <summary>
	/// Runs once per frame before moveCharacter. It tracks cell changes, consumes steps, and sets
	/// the velocity toward the next cell or back to the current centre.
	/// </summary>
	public void calculateGridMovement ()
	{
		Grid currentGrid = LevelManager.instance.getGrid ();

		// center character pos on the grid
		GridCell currentCell = currentGrid.getCellScenePos(m_pixelPosition.x, m_pixelPosition.y);
		// Off the grid, or with no cell beneath on the grid, the character holds no cell.
		if (currentCell == null) {
			changeCurrentCell (null);
			return;
		}

		GridCell downCell = currentGrid.getCellGridPos ((int)(currentCell.gridPosX + m_dirDown.x), (int)(currentCell.gridPosY + m_dirDown.y));
		if (downCell == null) {
			changeCurrentCell (null);
			return;
		}

		// On entering a new cell with an empty or door cell below and no dynamic block, the
		// character starts falling and gives up its cell. Otherwise one step is spent and
		// occupancy moves; if the new cell is taken in the dynamic grid, changeCurrentCell keeps
		// the old cell.
		if (m_currentCell != null && currentCell != m_currentCell) {
			bool fellDown = false;
			if(m_useGravity) {
				if (downCell.content == Grid.cellContent.none || downCell.content == Grid.cellContent.door) {
					if (!hasDynamicBlock(downCell)) {
						m_stepsInGridRemaining = 0;
						Debug.Log ("ME CAIGO AL VACIO !!!!");
						changeCurrentCell (null);
						m_isFalling = true;
						fellDown = true;
					}
				}
			}
			if (!fellDown) {
				m_stepsInGridRemaining--;
				changeCurrentCell (currentCell);
			}
		}

		Vector2 gridSceneCenter = new Vector2 (currentCell.scenePosX, currentCell.scenePosY);
		float halfCellSize = LevelManager.instance.getGrid ().m_halfCellSize;

		if (m_stepsInGridRemaining > 0) {
			if(!canMove(m_currentDirection))
			{
				// Cancel movement:
				m_stepsInGridRemaining = 0;

				// Calculate distance vector between character pos and grid cell center.
				Vector2 distance = new Vector2();
				distance = gridSceneCenter - m_pixelPosition;

				bool centerAhead = false;

				// Each case projects the offset to the centre onto the move direction. A positive
				// result means the centre is still ahead. Example: moving Left under gravity
				// (0,-1) at x=105 with centre x=100 gives -5 * -1 = 5, so the character is placed
				// on the centre.
				switch (m_currentDirection) {
				case Directions.Down:
				{
					Vector2 temp = new Vector2(distance.x * m_dirDown.x, distance.y * m_dirDown.y);
					if(temp.x > 0 || temp.y > 0)
						centerAhead = true;
					else
						centerAhead = false;
					break;
				} 
				case Directions.Up:
				{
					Vector2 temp = new Vector2(distance.x * -m_dirDown.x, distance.y * -m_dirDown.y);
					if(temp.x > 0 || temp.y > 0)
						centerAhead = true;
					else
						centerAhead = false;
					break;
				} 
				case Directions.Left:
				{
					Vector2 temp = new Vector2(distance.x * m_dirLeft.x, distance.y * m_dirLeft.y);
					if(temp.x > 0 || temp.y > 0)
						centerAhead = true;
					else
						centerAhead = false;
					break;
				}
				case Directions.Right:
				{
					Vector2 temp = new Vector2(distance.x * -m_dirLeft.x, distance.y * -m_dirLeft.y);
					if(temp.x > 0 || temp.y > 0)
						centerAhead = true;
					else
						centerAhead = false;
					break;
				}
				}

				if(centerAhead)
				{
					//zero velocity
					m_velocity.x = 0.0f;
					m_velocity.y = 0.0f;

					//place character in cell center
					m_pixelPosition = gridSceneCenter;
				}
			} else {
				// Calculate grid destination in scene coordinates:
				Vector2 dest = new Vector2();
				Vector2 offset = new Vector2 ();
	
				// The target is the cell edge half a cell from the centre, so moving toward it
				// carries the character into the neighbouring cell, where the step is counted.
				switch (m_currentDirection) {
				case Directions.Down:
					offset = m_dirDown;
					dest = gridSceneCenter + offset * halfCellSize;
					break;
				case Directions.Up:
					offset = -m_dirDown;
					dest = gridSceneCenter + offset * halfCellSize;
					break;
				case Directions.Left:
					offset = m_dirLeft;
					dest = gridSceneCenter + offset * halfCellSize;
					break;
				case Directions.Right:
					offset = -m_dirLeft;
					dest = gridSceneCenter + offset * halfCellSize;
					break;
				}
	
				// Calculate distance vector between character pos and grid destination.
				Vector2 kineticDistance = new Vector2();
				kineticDistance = dest - m_pixelPosition;
	
				// As we move, fix the orthogonal axis to prevent drifting movement:
				if (offset.x != 0) {
					kineticDistance.y = 0;
					m_pixelPosition.y = gridSceneCenter.y;
				} else {
					kineticDistance.x = 0;
					m_pixelPosition.x = gridSceneCenter.x;
				}
	
				// grid movement kinetic equation.
				if (kineticDistance.x != 0) {
					float distanceAbs = Mathf.Abs (kineticDistance.x);
					float numberOfcells = distanceAbs / LevelManager.cellSize;
					float velAbsCuadratic = horizontalVelocity * (m_stepsInGridRemaining + numberOfcells);
					m_velocity.x = (velAbsCuadratic * kineticDistance.x) / distanceAbs;
					m_velocity.y = 0.0f;
				} else {
					float distanceAbs = Mathf.Abs (kineticDistance.y);
					float numberOfcells = distanceAbs / LevelManager.cellSize;
					float velAbsCuadratic = horizontalVelocity * (m_stepsInGridRemaining + numberOfcells);
					m_velocity.y = (velAbsCuadratic * kineticDistance.y) / distanceAbs;
					m_velocity.x = 0.0f;
				}
			
			}
		}  else if (!m_idleing) {
	
			// center character pos on the grid
			Vector2 distance = new Vector2 ();
			distance = gridSceneCenter - m_pixelPosition;

			checkIfOverCloud ();
			// if there are no steps left, snap to grid
			if ((MovesHorizontal () && m_dirLeft.x != 0) || (!MovesHorizontal () && m_dirDown.x != 0)) {
				if (distance.x != 0) {
					float distanceAbs = Mathf.Abs (distance.x);
					if (distanceAbs < snapToGridDistance) {
						m_velocity.x = 0;
						m_pixelPosition.x = gridSceneCenter.x;
						m_idleing = true;
						m_useCloudSpeed = true;
					} else {
						// Speed is proportional to the gap: 10 px off gives 105 px/s. Once within
						// snapToGridDistance, the position snaps and the character idles.
						m_velocity.x = distance.x * 0.7f * 15.0f;
					}
				} else {
					m_velocity.x = 0;
					m_idleing = true;
				}
			} else {
				float distanceAbs = Mathf.Abs (distance.y);
	
				if (distanceAbs < snapToGridDistance) {
					m_velocity.y = 0;
					m_pixelPosition.y = gridSceneCenter.y;
					m_idleing = true;
					m_useCloudSpeed = true;
				} else {
					m_velocity.y = distance.y * 0.7f * 15.0f;
				}
			}
		}
	}

	/// <summary>
	/// The character leaves a cloud that is dying or whose centre lies more than the platform half
	/// size away in x. The leave starts the cooldown held in m_ignoreCloudTimer.
	/// </summary>
	public void checkIfOverCloud ()
	{
		if (m_cloud == null)
			return;

		if (m_cloud.IsDieing ())
		{	endCloud (true); return;}

		float distance = m_pixelPosition.x - m_cloud.getPixelPos ().x;

		if (Mathf.Abs (distance) > m_cloud.getPlatformHalfSize ())
		{	endCloud (true); return;}
	}

	public virtual void die ()
	{
		Destroy(gameObject);
	}

	public virtual bool MovesHorizontal()
	{
		return true;
	}

	public virtual float getGravityValue()
	{
		return GameManager.gravityValue;
	}

	/// <summary>
	/// Only static blocks and the grid edge stop a move here; dynamic occupancy is left to
	/// hasDynamicBlock overrides. Movement is refused while a character block is active or no cell
	/// is held.
	/// </summary>
	public virtual bool canMove(Directions currentDirection)
	{
		if (m_hasCharacterBlock || m_currentCell == null)
			return false;


			Grid currentGrid = LevelManager.instance.getGrid();
			
			Vector2 dest = new Vector2();
			switch (currentDirection) {
			case Directions.Down:
				dest.Set(m_currentCell.gridPosX + m_dirDown.x, m_currentCell.gridPosY + m_dirDown.y);
				break;
			case Directions.Up:
				dest.Set(m_currentCell.gridPosX - m_dirDown.x, m_currentCell.gridPosY - m_dirDown.y);
				break;
			case Directions.Left:
				dest.Set(m_currentCell.gridPosX + m_dirLeft.x, m_currentCell.gridPosY + m_dirLeft.y);
				break;
			case Directions.Right:
				dest.Set(m_currentCell.gridPosX - m_dirLeft.x, m_currentCell.gridPosY - m_dirLeft.y);
				break;
			}
			
			GridCell dgc = currentGrid.getCellGridPos ((int)dest.x, (int)dest.y);
			if (dgc == null || dgc.content == Grid.cellContent.block) {
				return false;
			}

            return true;
	}

	/// <summary>
	/// Claims newCell in the dynamic grid only if it is empty there. If it is taken, the call
	/// returns with the old cell still held. Passing null only releases the current cell.
	/// </summary>
	public void changeCurrentCell(GridCell newCell)
	{
		if (m_currentCell == newCell)
			return;

		if (newCell != null) {
			GridCell g = LevelManager.instance.getDinamicGrid ().getCellGridPos (newCell.gridPosX, newCell.gridPosY);
			if (g.content != Grid.cellContent.none)
				return;

			g.content = m_contentType;
			g.character = this;
		}

		if(m_currentCell != null){
			GridCell g = LevelManager.instance.getDinamicGrid().getCellGridPos(m_currentCell.gridPosX, m_currentCell.gridPosY);
			g.content = Grid.cellContent.none;
			g.character = null;
		}

		m_currentCell = newCell;
	}

	/// <summary>
	/// Overridable hooks with defaults: no dynamic blocks, no character blocking, horizontal
	/// movement and the shared gravity value.
	/// </summary>
	public virtual bool hasDynamicBlock (GridCell cell)
	{
		return false;
	}

	public virtual bool blockedByCharacter ()
	{
		return false;
	}

	public void blockMovements ()
	{
		m_hasCharacterBlock = true;
	}

	protected void PlayMoveSound ()
	{
		SoundManager.instance.playSfx (m_soundMove);
	}

	protected void PlayDeathSound ()
	{
		// The death sound plays at most once per character.
		if (!m_deathSoundPlayed)
		{
			SoundManager.instance.playSfx (m_soundDeath);
		}

		m_deathSoundPlayed = true;
	}

	protected void endCloud (bool ignoreOtherClouds)
	{
		if (m_cloud != null)
		{
			m_cloud = null;
			m_onFloor = false;
			m_idleing = false;
			if (ignoreOtherClouds)
			{
				// Only a forced leave starts the cooldown.
				m_ignoreCloudTimer = s_ignoreCloudTime;
			}
		}
	}

	public bool isOnBalloon ()
	{
		return (m_balloonStartTimer > 0.0f || m_isOnBalloon);
	}

	/// <summary>
	/// Starts the balloon after s_balloonStartDelay. Until then isOnBalloon is already true while
	/// the character still moves normally. Steps are cancelled, any cloud is left without cooldown,
	/// and movement stays blocked until unblocked.
	/// </summary>
	public void takeBalloon ()
	{
		m_balloon.SetActive (true);
		m_balloonAnimator.SetTrigger ("FillBalloon");
		m_balloonStartTimer = s_balloonStartDelay;
		m_stepsInGridRemaining = 0;

		SoundManager.instance.playSfx (m_soundPickBalloon);
	
		TutorialManager.instance.closeTutorial (Tutorial.CloseType.PickBalloon);
		m_idleing = false;
		endCloud (false);
		blockMovements();
	}

	public void popBalloon()
	{
		// Clearing the flag returns the character to gravity and fall-speed caps on the next
		// frame.
		m_isOnBalloon = false;

		GameObject balloonPop = (GameObject)Instantiate (Resources.Load ("Objects/BalloonPop", typeof(GameObject)));
		balloonPop.transform.position = m_balloon.transform.position;

		m_balloon.SetActive (false);

		SoundManager.instance.playSfx (m_soundPopBalloon);

		TutorialManager.instance.closeTutorial (Tutorial.CloseType.PopBalloon);

        ProfileData.instance.addBalloonPopped();
	}

	public void tap (Vector2 fingerPos)
	{
		if (m_isOnBalloon) {
			Vector3 fingerPos3 = new Vector3 (fingerPos.x, fingerPos.y, 0);
			Vector3 fingerWorldPos = Camera.main.ScreenToWorldPoint (fingerPos3);
			Vector2 dist = new Vector2 ();
			Vector3 pos = transform.position;
			dist.Set (pos.x - fingerWorldPos.x, pos.y - fingerWorldPos.y);

			// The hit box is in world axes whatever the gravity: up to 0.35 units either side, and
			// from 0.3 below to 0.9 above the character's position.
			if (dist.x >= -0.35f && dist.x <= 0.35f && dist.y <= 0.3f && dist.y >= -0.9f) {
				Debug.Log ("CLICK EN EL GLOBO");
				popBalloon ();
			}
		}
	}

	/// <summary>
	/// Places the character one cell from objectPos along dir, changing only dir's axis; x wins
	/// when both components are set.
	/// </summary>
	public void forcePositionOnDir (Vector2 objectPos, Vector2 dir)
	{
		if (dir.x != 0)
			m_pixelPosition.x = objectPos.x + dir.x * LevelManager.cellSize;
		else
			m_pixelPosition.y = objectPos.y + dir.y * LevelManager.cellSize;
	}

	public void pickCloud (Cloud cloud)
	{
		// Landing while falling stops all motion. Otherwise only the y velocity is cleared, and
		// queued steps are cut to at most one.
		if (m_isFalling) {
			m_velocity.Set (0, 0);
		} else {
			m_velocity.Set (m_velocity.x, 0);
		}

		m_isFalling = false;
		m_cloud = cloud;
		m_onFloor = true;

		m_useCloudSpeed = true;

		if (m_stepsInGridRemaining > 1)
			m_stepsInGridRemaining = 1;
	}
}

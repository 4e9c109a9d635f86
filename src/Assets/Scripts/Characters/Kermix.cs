/*
 * Drives the player character on the level grid. Input calls moveRight, moveLeft and jump to start
 * grid moves or an upward impulse, while a child trigger forwards overlaps to hitSomething, which
 * picks up coins and pushes the character back out of rocks, other player characters, and blocks
 * or cannons while on a cloud. updateMovement runs each tick after the base movement: it feeds
 * animator parameters, runs the idle tic timer, and clears the move-attempt flags that the move
 * methods set since the previous tick. canMove, hasDynamicBlock and blockedByCharacter read the
 * dynamic grid so a move can pass through a line of players and push rocks. Several exit paths
 * (dieByHit, dieByEat, die, touchDoor) disable the collider or hide the sprites.
 */
using UnityEngine;

public class Kermix : Character
{
    /// <summary>
    /// Idle tic timing in seconds: a freshly set or just-fired timer holds 4 + 1 = 5, while every
    /// non-idle tick resets it to 4 only.
    /// </summary>
    private static float s_idleTicTime      = 4.0f;
    private static float s_idleTicExtraTime = 1.0f;

    public AudioClip m_soundJump;
    public AudioClip m_soundDoor;

    /// <summary>
    /// Counts down only while m_idleing; fires the IdleTic trigger at zero.
    /// </summary>
    private float m_idleTicTimer;
    /// <summary>
    /// Guards die() so its HUD reset, sound and counters run once.
    /// </summary>
    private bool m_isDead;
	/// <summary>
	/// Set by moveRight/moveLeft and cleared at the end of updateMovement, so they only describe
	/// presses made since the previous tick.
	/// </summary>
	private bool m_triedToMoveRight;
	private bool m_triedToMoveLeft;
    /// <summary>
    /// Grid steps requested per move call, passed straight to moveInGrid.
    /// </summary>
    private int pasos = 1;

    public override void initVariables()
    {
        base.initVariables();

        // The first idle tic waits the full 5 seconds.
        m_idleTicTimer = s_idleTicTime + s_idleTicExtraTime;

        // Paired with RemoveCharacter in destroyVariables.
        CharacterController.instance.RegisterCharacter(gameObject);

        // Player is the content value that canMove, hasDynamicBlock and blockedByCharacter look
        // for in dynamic grid cells.
        m_contentType = Grid.cellContent.player;
    }

    public override void destroyVariables()
    {
        // Unregistered before the base teardown runs.
        CharacterController.instance.RemoveCharacter(gameObject);
        base.destroyVariables();
    }

    /// <summary>
    /// Returns false while dying or on a balloon; otherwise true unless a rightward grid move still
    /// has steps left. The grid move itself starts only when CharacterController.dedo equals 1,
    /// regardless of the returned value. The tutorial close and the attempt flag happen in both
    /// cases.
    /// </summary>
    public bool moveRight()
    {       
        if (m_isDieing || isOnBalloon())
        {
            return false;
        }

        bool isMovementAllowed = true;
        Directions newDir = Directions.Right;

        // A repeat press in the direction already being stepped reports not-allowed; a press in
        // the other direction still reports allowed.
        if (m_stepsInGridRemaining > 0 && m_currentDirection == newDir)
        {
            isMovementAllowed = false;
        }

        if (CharacterController.dedo == 1)
        {
            // The third argument tells moveInGrid whether a cloud is attached.
            moveInGrid(newDir, pasos, m_cloud != null, true);
            
            
        }

        TutorialManager.instance.closeTutorial(Tutorial.CloseType.Move);

        // Lets updateMovement show a rightward run animation even when the velocity stays zero,
        // for example when the move is blocked.
        m_triedToMoveRight = true;
        Debug.Log(" ------------------ MOVE DERECHA: " + isMovementAllowed);
        return isMovementAllowed;
    }

    /// <summary>
    /// Mirror of moveRight for the left direction; sets m_triedToMoveLeft instead.
    /// </summary>
    public bool moveLeft()
    {
        if (m_isDieing || isOnBalloon())
        {
            return false;
        }

        bool isMovementAllowed = true;
        Directions newDir = Directions.Left;

        if (m_stepsInGridRemaining > 0 && m_currentDirection == newDir)
        {
            isMovementAllowed = false;
        }

        if (CharacterController.dedo == 1)
        {
            moveInGrid(newDir, pasos, m_cloud != null, true);
        }

        TutorialManager.instance.closeTutorial(Tutorial.CloseType.Move);

        m_triedToMoveLeft = true;

        Debug.Log("MOVE IZQUIERDA, Kermix.cs LINEA 66");
        return isMovementAllowed;
    }
    
    /// <summary>
    /// Knocks the character out. It turns off static collisions and its collider, stops grid
    /// stepping, and launches it against m_dirDown at 1100. It adds a sideways push of 80 along the
    /// side that hitDir points to, then pops any balloon and ends any cloud.
    /// </summary>
    public void dieByHit(Vector3 hitDir)
    {        
        m_checkStaticCollisions = false;
        m_myAnimator.SetTrigger("Die");
        m_isDieing = true;
        m_velocity = m_dirDown * -1100;
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        m_idleing = true;
        m_stepsInGridRemaining = 0;

        // The lateral axis follows gravity. If m_dirLeft is horizontal the push goes on x,
        // otherwise on y. With m_dirLeft = (-1,0) and hitDir.x = -0.5, the product is positive, so
        // x = -80. A zero hitDir component falls to the else branch and pushes opposite m_dirLeft.
        if (m_dirLeft.x != 0)
        {
            if (m_dirLeft.x * hitDir.x > 0)
            {
                m_velocity.x = m_dirLeft.x * 80;
            }
            else
            {
                m_velocity.x = (-m_dirLeft.x) * 80;
            }
        }
        else
        {
            if (m_dirLeft.y * hitDir.y > 0)
            {
                m_velocity.y = m_dirLeft.y * 80;
            }
            else
            {
                m_velocity.y = (-m_dirLeft.y) * 80;
            }
        }

        if (isOnBalloon())
        {
            popBalloon();
        }

        endCloud(true);

        PlayDeathSound();
    }

    /// <summary>
    /// Death when swallowed. It hides every child sprite and freezes movement in place instead of
    /// launching. The eating enemy later calls die() on this character when it dies.
    /// </summary>
    public void dieByEat()
    {        
        m_myAnimator.SetTrigger("Die");
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        m_isDieing = true;
        m_stopMovement = true;

        SpriteRenderer[] sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
            
        for ( int i = 0; i < sprites.Length; i++ )
        {
            sprites[i].renderer.enabled = false;
        }

        if (isOnBalloon())
        {
            popBalloon();
        }

        PlayDeathSound();
    }

    /// <summary>
    /// Called on trigger enter and on every stay frame, so each branch runs repeatedly while
    /// overlapping. The rock and player branches re-snap position and cancel velocity every frame.
    /// Branches are matched by tag on the collided child; most components are read from its parent.
    /// </summary>
    public void hitSomething(GameObject collidedObject)
    {
        if (collidedObject.CompareTag("Coin"))
        {
            Debug.Log("Comiendo MONEDAS");
            collidedObject.transform.parent.GetComponent<Coin>().pickUpEffect();
            LevelManager.instance.gotCoin();
        }
        else if (collidedObject.CompareTag("Rock"))
        {
            Debug.Log("Tocando the Rock, Kermix.cs, linea 147");
            Transform currentTr = collidedObject.transform.parent;
            Vector2 collisionDir = new Vector2();
            // Unit vector from this character to the rock. A dot product above 0.8 means the rock
            // lies within about 37 degrees of the tested axis.
            collisionDir.Set(currentTr.position.x - transform.position.x,
                currentTr.position.y - transform.position.y);
            collisionDir.Normalize();

            // -m_dirDown points up relative to gravity, so this is a rock above the head.
            if (Vector2.Dot(collisionDir, -m_dirDown) > 0.8f)
            {
                Rock currentRock = currentTr.GetComponent<Rock>();
                forcePositionOnDir(currentRock.getPixelPosition(), m_dirDown);
                // Subtracting the product with |m_dirDown| keeps only the velocity across the
                // gravity axis; with m_dirDown = (0,-1), velocity (30,200) becomes (30,0).
                m_velocity -= new Vector2(m_velocity.x * Mathf.Abs(m_dirDown.x), m_velocity.y * Mathf.Abs(m_dirDown.y));
                
                Debug.Log("cabezaso a la roca : " + m_velocity);
                // While on a balloon, the rock's dynamic cell is recorded as
                // m_balloonBlockingCell.
                if (m_isOnBalloon)
                {
                    GridCell currentCell = currentTr.GetComponent<Rock>().getCurrentCell();
                    if (currentCell != null)
                    {
                        m_balloonBlockingCell = LevelManager.instance.getDinamicGrid().getCellGridPos(currentCell.gridPosX, currentCell.gridPosY);
                    }
                }
            }
            else if (Vector2.Dot(collisionDir, -m_dirLeft) > 0.8f)
            {
                // Rock lies against m_dirLeft, i.e. on the relative right; velocity along the
                // left-right axis is cancelled.
                Rock currentRock = currentTr.GetComponent<Rock>();
                forcePositionOnDir(currentRock.getPixelPosition(), m_dirLeft);
                m_velocity -= new Vector2(m_velocity.x * Mathf.Abs(m_dirLeft.x), m_velocity.y * Mathf.Abs(m_dirLeft.y));
            }
            else if (Vector2.Dot(collisionDir, m_dirLeft) > 0.8f)
            {
                // Rock lies on the relative left.
                Rock currentRock = currentTr.GetComponent<Rock>();
                forcePositionOnDir(currentRock.getPixelPosition(), -m_dirLeft);
                m_velocity -= new Vector2(m_velocity.x * Mathf.Abs(m_dirLeft.x), m_velocity.y * Mathf.Abs(m_dirLeft.y));
            }
        }
        else if (collidedObject.CompareTag("Kermix"))
        {
            // An idle player ignores overlaps with other players; so does a player touching one
            // that is idle.
            if (m_idleing)
            {
                return;
            }

            Kermix kermixChar = collidedObject.transform.parent.GetComponent<Kermix>();
            Vector2 collisionDir = new Vector2();
            if (!kermixChar.m_idleing)
            {
                // Uses pixel positions of both characters rather than transforms.
                Vector2 kermixPixelPos = kermixChar.getPixelPosition();
                collisionDir.Set(kermixPixelPos.x - m_pixelPosition.x,
                                 kermixPixelPos.y - m_pixelPosition.y);
                collisionDir.Normalize();

                float dotResult = Vector2.Dot(collisionDir, -m_dirDown);
 
                // The other player is above (dot > 0.8) or below (dot < -0.8). In both cases it
                // snaps along the gravity axis and drops velocity on it; sideways contacts are
                // ignored.
                if (dotResult > 0.8f)
                {
                    forcePositionOnDir(kermixPixelPos, m_dirDown);
                    m_velocity -= new Vector2(m_velocity.x * Mathf.Abs(m_dirDown.x), m_velocity.y * Mathf.Abs(m_dirDown.y));

                    if (m_isOnBalloon)
                    {
                        GridCell currentCell = kermixChar.getCurrentCell();
                        if (currentCell != null)
                        {
                            m_balloonBlockingCell = LevelManager.instance.getDinamicGrid().getCellGridPos(currentCell.gridPosX, currentCell.gridPosY);
                        }
                    }
                }
                else if (dotResult < -0.8f)
                {
                    forcePositionOnDir(kermixPixelPos, -m_dirDown);
                    m_velocity -= new Vector2(m_velocity.x * Mathf.Abs(m_dirDown.x), m_velocity.y * Mathf.Abs(m_dirDown.y));
                }
            }
        }
        else if (collidedObject.CompareTag("Block") || collidedObject.CompareTag("Cannon"))
        {
            Debug.Log ("TOCANDO UN BLOQUE O UN CAÑON : " + m_stepsInGridRemaining);
            // Blocks and cannons only matter while riding a cloud.
            if (m_cloud == null)
            {
                return;
            }

            Transform currentTr = collidedObject.transform;
            // Only world x is compared; a negative diff means the block is to the left.
            float diff = currentTr.position.x - transform.position.x;
            // Block position converted to pixel units with realPosToPixelRadio to match
            // m_pixelPosition.
            Vector2 blockPos = new Vector2(currentTr.position.x * LevelManager.realPosToPixelRadio, currentTr.position.y * LevelManager.realPosToPixelRadio);

            if (m_cloud.m_dir == Cannon.ShootDirection.Left)
            {
                if (diff < 0)
                {
                    // Snaps only when already stopped horizontally, placing the character one
                    // cellSize to the right of a block it was carried into. Cloud speed is dropped
                    // either way.
                    if (m_velocity.x == 0)
                    {
                        m_pixelPosition.Set(blockPos.x + LevelManager.cellSize, m_pixelPosition.y);
                    }

                    m_useCloudSpeed = false;
                }
            }
            else if (m_cloud.m_dir == Cannon.ShootDirection.Right)
            {
                if (diff > 0)
                {
                    if (m_velocity.x == 0)
                    {
                        m_pixelPosition.Set(blockPos.x - LevelManager.cellSize, m_pixelPosition.y);
                    }

                    m_useCloudSpeed = false;
                }
            }
        }

        // A separate if, not part of the chain above. TestBlock always forces exactly one
        // remaining grid step.
        if (collidedObject.CompareTag ("TestBlock")) 
		{
			if (m_stepsInGridRemaining == 0)
			{
				Debug.Log("cerooooooooooo");
			}
			else
			{
				Debug.Log("Valor: " + m_stepsInGridRemaining);
			}
			m_stepsInGridRemaining = 1;
			Debug.Log("Ahora Me resbalo !!! " + m_stepsInGridRemaining);
				
		}

        if (collidedObject.CompareTag ("StopBlock")) 
		{
			Debug.Log("Tocando tierra: " + m_stepsInGridRemaining );
			if (m_stepsInGridRemaining == 1)
			{
				Debug.Log("Partida");
			}

		}


    }

    /// <summary>
    /// Runs the base movement first so the animation velocity read below is from this tick. On a
    /// balloon both speeds are zero. Otherwise a zero horizontal animation speed is replaced by 1
    /// or -1 when a move was attempted and no character block is set; right wins if both flags are
    /// set.
    /// </summary>
    public override void updateMovement(float dt)
    {
        base.updateMovement(dt);

        if (m_isOnBalloon)
        {
            m_myAnimator.SetFloat("HorizontalSpeed", 0);
            m_myAnimator.SetFloat("VerticalSpeed", 0);
        }
        else
        {
            m_myAnimator.SetFloat("VerticalSpeed", m_animationVelocity.y);

            if (m_animationVelocity.x == 0)
            {
                if (m_hasCharacterBlock)
                {
                    m_myAnimator.SetFloat("HorizontalSpeed", 0);
                }
                else if (m_triedToMoveRight)
                {
                    m_myAnimator.SetFloat("HorizontalSpeed", 1);
                }
                else if (m_triedToMoveLeft)
                {
                    m_myAnimator.SetFloat("HorizontalSpeed", -1);
                }
                else
                {
                    m_myAnimator.SetFloat("HorizontalSpeed", 0);
                }
            }
            else
            {
                m_myAnimator.SetFloat("HorizontalSpeed", m_animationVelocity.x);
            }
        }

        // Example: after moving, idling starts with the timer at 4, so the first tic fires after 4
        // s idle and later ones every 5 s.
        if (m_idleing)
        {
            m_idleTicTimer -= dt;

            if (m_idleTicTimer <= 0)
            {
                m_idleTicTimer = s_idleTicTime + s_idleTicExtraTime;
                m_myAnimator.SetTrigger("IdleTic");
            }
        }
        else
        {
            m_idleTicTimer = s_idleTicTime;
        }

        // Move calls must arrive between two updateMovement calls to affect the animation.
        m_triedToMoveRight = false;
        m_triedToMoveLeft = false;
    }

    /// <summary>
    /// Only starts a jump from the floor while idle, and is refused when dying, on a balloon or
    /// under a character block. It applies an impulse of 975 against m_dirDown, cancels grid steps,
    /// leaves the current cell and ends any cloud. It returns true only when the jump was applied.
    /// </summary>
    public bool jump()
    {
        if (m_isDieing || isOnBalloon() || m_hasCharacterBlock)
        {
            return false;
        }

        Debug.Log ("SALTANDO");
        if (m_onFloor && m_idleing)
        {
            m_onFloor = false;
            m_velocity += m_dirDown * -975.0f;
            m_idleing = false;
            m_stepsInGridRemaining = 0;
            changeCurrentCell(null);
            endCloud(false);
            SoundManager.instance.playSfx(m_soundJump);

            TutorialManager.instance.closeTutorial(Tutorial.CloseType.Jump);

            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Runs once per character via m_isDead. It hides the sprites, asks the HUD to fade and reset,
    /// records a lost life, and bumps the persistent PlayerPrefs death count. A missing key starts
    /// at 1; a stored 3 becomes 4.
    /// </summary>
    public override void die ()
    {
        if ( m_isDead )
        {
            return;
        }

        SpriteRenderer[] sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
        
        for ( int i = 0; i < sprites.Length; i++ )
        {
            sprites[i].renderer.enabled = false;
        }

        HudController.instance.fadeAndReset();
        m_isDead = true;
        PlayDeathSound();
        ProfileData.instance.addLoseLive();

        if (PlayerPrefs.HasKey("contador"))
        {
            int muerte = PlayerPrefs.GetInt("contador");
            PlayerPrefs.SetInt ("contador", muerte + 1);
            Debug.Log ( " ++++++++++++++++++++++++++++++++++++ CONTADOR DE MUERTES: " + (muerte + 1));
        }

        else
        {
            PlayerPrefs.SetInt ("contador", 1);
            Debug.Log (" ++++++++++++++++++++++++++++++ CONTADOR MUERTES CREADO ++++++++++++++++++++++++++++++++++++++");
        }
    }

    /// <summary>
    /// Level exit at a door. It disables the collider, marks the character dying and stopped, hides
    /// it, moves it to pos and pops any balloon.
    /// </summary>
    public void touchDoor (Vector3 pos)
    {
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        m_isDieing = true;
        m_stopMovement = true;
        SpriteRenderer[] sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
        
        for (int i = 0; i < sprites.Length; ++i)
        {
            sprites[i].renderer.enabled = false;
        }

        gameObject.transform.position = pos;

        if (m_isOnBalloon)
        {
            popBalloon();
        }

        // Frees the dynamic grid cell so other characters no longer treat it as occupied.
        if (m_currentCell != null)
        {
            GridCell currentCell = LevelManager.instance.getDinamicGrid().getCellGridPos(m_currentCell.gridPosX, m_currentCell.gridPosY);
            currentCell.content = Grid.cellContent.none;
            currentCell.character = null;
        }

        SoundManager.instance.playSfx(m_soundDoor);
    }

    /// <summary>
    /// After the base check, looks at the next dynamic cell relative to gravity. Down is
    /// +m_dirDown, Up is -m_dirDown, Left is +m_dirLeft and Right is -m_dirLeft. With m_dirLeft =
    /// (-1,0) at cell (5,3), Right checks (6,3).
    /// </summary>
    public override bool canMove(Directions currentDirection)
    {
        if (!base.canMove(currentDirection))
        {
            return false;
        }

        Grid dynamicGrid = LevelManager.instance.getDinamicGrid();
        Vector2 nextCellPos = new Vector2();
        switch (currentDirection)
        {
        
		case Directions.Down:
			nextCellPos.Set(m_currentCell.gridPosX + m_dirDown.x,m_currentCell.gridPosY + m_dirDown.y);
            break;
		case Directions.Up:            
            nextCellPos.Set(m_currentCell.gridPosX - m_dirDown.x, m_currentCell.gridPosY - m_dirDown.y);
            
            break;
        case Directions.Left:
            nextCellPos.Set(m_currentCell.gridPosX + m_dirLeft.x, m_currentCell.gridPosY + m_dirLeft.y);
            break;
			          
        case Directions.Right:
            nextCellPos.Set(m_currentCell.gridPosX - m_dirLeft.x, m_currentCell.gridPosY - m_dirLeft.y);
            break;
        }

        GridCell cell = dynamicGrid.getCellGridPos((int)nextCellPos.x, (int)nextCellPos.y);

        // Another player there: the answer is that player's own canMove, so a line of players
        // moves only if its front one can.
        if (cell.content == Grid.cellContent.player)
        {
            return cell.character.canMove(currentDirection);
        }
        else if (cell.content == Grid.cellContent.rock)
        {
            // A rock that can move is pushed one step right here and this character gets one grid
            // step. Calling canMove therefore already moves the rock.
            if (cell.character.canMove(currentDirection))
            {
                m_stepsInGridRemaining = 1;
                cell.character.moveInGrid(currentDirection, 1, true, true);
                
                TutorialManager.instance.closeTutorial(Tutorial.CloseType.PushRock);
                return true;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// A player or rock in the given dynamic cell is told to block its movements, and the cell
    /// counts as blocked.
    /// </summary>
    public override bool hasDynamicBlock(GridCell cell)
    {
        Grid dynamicGrid = LevelManager.instance.getDinamicGrid();
        
        GridCell currentCell = dynamicGrid.getCellGridPos(cell.gridPosX, cell.gridPosY);

        if (currentCell.content == Grid.cellContent.player || currentCell.content == Grid.cellContent.rock)
        {
            Debug.Log("tocando algo !!! Kermix.cs, linea 421");
            currentCell.character.blockMovements();
            
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Checks the dynamic cell above (against m_dirDown). It returns true only when a player or
    /// rock sits there, and false with no current cell or no cell at that position.
    /// </summary>
    public override bool blockedByCharacter()
    {
        if (m_currentCell == null)
        {
            return false;
        }

        Grid dynamicGrid = LevelManager.instance.getDinamicGrid();
        GridCell checkCell = dynamicGrid.getCellGridPos(m_currentCell.gridPosX - (int)m_dirDown.x,
            m_currentCell.gridPosY - (int)m_dirDown.y);

        if (checkCell != null)
        {
            if (checkCell.content == Grid.cellContent.player || checkCell.content == Grid.cellContent.rock)
            {
                
                Debug.Log("blockedByCharacter function");
                return true;
            }
        }

        return false;
    }
}

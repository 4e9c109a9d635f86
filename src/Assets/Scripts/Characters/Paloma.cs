/*
 * Runs an enemy that patrols the grid one cell per second along one axis and flips direction when
 * the static grid shows a block ahead. It ignores gravity and static collisions while patrolling.
 * When its trigger reports a player or a rock, hitSomething kills the victim and switches it into
 * an eating state. Holding a player, it rises and sways sideways; after eating a rock, it falls
 * under its own gravity. Its die also kills the eaten player, and updateMovement stops entirely
 * once the level has ended.
 */
using UnityEngine;

public class Paloma : Character
{
    /// <summary>
    /// Seconds between patrol steps.
    /// </summary>
    private static float moveTime = 1.0f;
    /// <summary>
    /// Picks the starting direction (Left or Down) and is what MovesHorizontal reports.
    /// </summary>
    public bool m_isHorizontal = true;

    private float m_moveTimer;
    private Directions m_nextMoveDirection;
    private Kermix m_eatPlayer;
    private bool m_eatRock;
    public AudioClip m_soundEat;
    /// <summary>
    /// Sideways acceleration used while carrying a player; its sign flips at each sway.
    /// </summary>
    private float m_modVelocity;

    public override void initVariables()
    {
        base.initVariables();
        m_useGravity = false;
        m_moveTimer = moveTime;
        m_modVelocity = -450.0f;
        m_checkStaticCollisions = false;

        if (m_isHorizontal)
        {
            m_nextMoveDirection = Directions.Left;
        }
        else
        {
            m_nextMoveDirection = Directions.Down;
        }
    }

    public override void onChangeGravity()
    {
        rotateModel();
    }

    public override void updateMovement(float dt)
    {
        if (LevelManager.instance.hasLevelEnded())
        {
            return;
        }

        // While carrying a player, the sway and the base movement run, but patrolling stops.
        if (m_eatPlayer != null)
        {
            UpdateEatPlayer(dt);
            base.updateMovement(dt);
            return;
        }

        if (m_eatRock)
        {
            base.updateMovement(dt);
            return;
        }
      
        // A step starts each time the timer passes zero, then it reloads to one second.
        m_moveTimer -= dt;
        if (m_moveTimer <= 0)
        {
            m_moveTimer = moveTime;
            moveInGrid(m_nextMoveDirection, 1, true, true);
        }

        base.updateMovement(dt);
        Grid staticGrid = LevelManager.instance.getGrid();
        
        // After moving, checks the static cell ahead using the same gravity-relative offsets as
        // Kermix.canMove. It reverses the next step if that cell is a block.
        switch(m_nextMoveDirection)
        {
        case Directions.Right:
            GridCell checkCell = staticGrid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirLeft.x), (int)(m_currentCell.gridPosY - m_dirLeft.y));
            if(checkCell.content == Grid.cellContent.block)
            {
                m_nextMoveDirection = Directions.Left;
            }
            break;
        case Directions.Left:
            checkCell = staticGrid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirLeft.x), (int)(m_currentCell.gridPosY + m_dirLeft.y));
            if(checkCell.content == Grid.cellContent.block)
            {
                m_nextMoveDirection = Directions.Right;
            }
            break;
        case Directions.Up:
            checkCell = staticGrid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirDown.x), (int)(m_currentCell.gridPosY - m_dirDown.y));
            if(checkCell.content == Grid.cellContent.block)
            {
                m_nextMoveDirection = Directions.Down;
            }
            break;
        case Directions.Down:
            checkCell = staticGrid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirDown.x), (int)(m_currentCell.gridPosY + m_dirDown.y));
            if(checkCell.content == Grid.cellContent.block)
            {
                m_nextMoveDirection = Directions.Up;
            }
            break;
        }

    }

    /// <summary>
    /// Accelerates along m_dirLeft by m_modVelocity per second. Once the lateral speed reaches 75,
    /// the sign flips and a move sound plays. From rest at 450 this takes about 0.17 s, then about
    /// 0.33 s per swing from +75 to -75.
    /// </summary>
    public void UpdateEatPlayer(float dt)
    {
        if (m_dirLeft.x != 0)
        {
            if (Mathf.Abs(m_velocity.x) >= 75.0f)
            {
                m_modVelocity *= -1;
                PlayMoveSound();
            }
        }
        else
        {
            if (Mathf.Abs(m_velocity.y) >= 75.0f)
            {
                m_modVelocity *= -1;
                PlayMoveSound();
            }
        }
        
        m_velocity += m_dirLeft * m_modVelocity * dt;

    }

    public void UpdateEatRock(float dt)
    {
    }

    /// <summary>
    /// Reverses the pending patrol direction on the same axis.
    /// </summary>
    public void turn()
    {
        switch(m_nextMoveDirection)
        {
        case Directions.Right:
            m_nextMoveDirection = Directions.Left;
            break;
        case Directions.Left:
            m_nextMoveDirection = Directions.Right;
            break;
        case Directions.Up:
            m_nextMoveDirection = Directions.Down;
            break;
        case Directions.Down:
            m_nextMoveDirection = Directions.Up;
            break;
        }
    }
       
    /// <summary>
    /// Only reacts to entry. A player is killed via dieByEat and carried; a rock is destroyed via
    /// its dieByEat and the enemy drops.
    /// </summary>
    public void hitSomething(GameObject collidedObject)
    {
        if (collidedObject.CompareTag("Kermix"))
        {
            Transform currentTr = collidedObject.transform.parent;
            Kermix playerCharacter = currentTr.GetComponent<Kermix>();
            playerCharacter.dieByEat();
            onEatPlayer(playerCharacter);
        }
        else if (collidedObject.CompareTag("Rock"))
        {
            Rock rockBlock = collidedObject.transform.parent.GetComponent<Rock>();
            rockBlock.dieByEat();
            onEatRock();
        }
    }

    /// <summary>
    /// Disables its collider so no further hits arrive. It stops grid stepping, keeps the player
    /// for die and the sway, and rises at 150 against m_dirDown.
    /// </summary>
    public void onEatPlayer(Kermix kermix)
    {
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        m_idleing = true;
        m_stepsInGridRemaining = 0;
        m_myAnimator.SetTrigger("EatPlayer");
        m_eatPlayer = kermix;
        m_velocity = m_dirDown * -150;
        SoundManager.instance.playSfx(m_soundEat);
    }

    /// <summary>
    /// Like onEatPlayer, but turns gravity on and counts an enemy kill in the profile.
    /// </summary>
    public void onEatRock()
    {
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        m_idleing = true;
        m_stepsInGridRemaining = 0;
        m_useGravity = true;
        m_myAnimator.SetTrigger("EatRock");
        m_eatRock = true;
        m_velocity = m_dirDown * -150;
        SoundManager.instance.playSfx(m_soundEat);
        ProfileData.instance.addKillEnemy();
	}
    
    /// <summary>
    /// The carried player dies together with this enemy.
    /// </summary>
    public override void die ()
    {
        if (m_eatPlayer != null)
        {
            m_eatPlayer.die();
        }

        base.die();
    }

    /// <summary>
    /// Uses a gravity of 825 while falling after eating a rock.
    /// </summary>
    public override float getGravityValue ()
    {
        if (m_eatRock)
            return 825.0f;

        return base.getGravityValue ();
    }

    public override bool MovesHorizontal()
    {
        return m_isHorizontal;
    }
}

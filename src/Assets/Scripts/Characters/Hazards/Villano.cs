/*
 * Drives a patrolling villager that steps one cell every moveTime seconds along a floor, turning
 * back at a drop or at a wall, door, rock or other villager ahead. updateMovement runs the base
 * movement first, and skips the patrol while a character blocks it or while it has no current
 * cell. m_canMove and m_movedThisDirection stop it from stepping after a turn that followed
 * another turn with no step between them. hitSomething kills Kermix on contact and pushes it away
 * from rocks that hit it from the side; Rock.canMove can also push it and then calls
 * resetMoveTimer.
 */
using UnityEngine;

public class Villano : Character
{
    public override void initVariables()
    {
        base.initVariables();

        m_moveTimer = moveTime;
        m_nextMoveDirection = Directions.Left;
        // The first idle tic comes after 5 s (4 + 1).
        m_idleTicTimer = s_idleTicTime + s_idleTicExtraTime;

        m_contentType = Grid.cellContent.villager;
    }

    public override void updateMovement(float dt)
    {
        if (LevelManager.instance.hasLevelEnded())
        {
            return;
        }

        base.updateMovement(dt);
        
        // While a character blocks it, both the patrol and the animation updates are skipped.
        if(m_hasCharacterBlock)
        {
            return;
        }

        // With no current cell, the state is reset so that it starts again facing Left with no
        // pending stall.
        if (m_currentCell == null)
        {
            m_canMove = true;
            m_movedThisDirection = true;
            m_nextMoveDirection = Directions.Left;
            return;
        }
        else
        {
            m_moveTimer -= dt;
            if (m_moveTimer <= 0)
            {
                // When the timer runs out while m_canMove is false, the step is skipped and the
                // timer is not refilled, so the direction check below runs again in this frame.
                if (m_canMove)
                {
                    m_moveTimer = moveTime;
                    moveInGrid(m_nextMoveDirection, 1, true, true);
                    m_movedThisDirection = true;
                }
                else
                {
                    m_canMove = true;
                }
            }

            // Only Left and Right are handled, so the patrol is purely horizontal.
            if (m_canMove)
            {
                Grid grid = LevelManager.instance.getGrid();
                Grid dynamicGrid = LevelManager.instance.getDinamicGrid();

                Directions prevDirection = m_nextMoveDirection;
                switch (m_nextMoveDirection)
                {
                    case Directions.Right:
                        {
                            // belowCell is the floor cell diagonally ahead and aboveCell the cell
                            // straight ahead. A rock counts as both floor and wall, and a door
                            // counts as both a drop and a wall, so it turns back at a door.
                            GridCell belowCell = grid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirDown.x - m_dirLeft.x), (int)(m_currentCell.gridPosY + m_dirDown.y - m_dirLeft.y));
                            GridCell aboveCell = grid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirLeft.x), (int)(m_currentCell.gridPosY - m_dirLeft.y));

                            GridCell belowDynamicCell = dynamicGrid.getCellGridPos(belowCell.gridPosX, belowCell.gridPosY);
                            GridCell aboveDynamicCell = dynamicGrid.getCellGridPos(aboveCell.gridPosX, aboveCell.gridPosY);

                            if ((belowCell.content == Grid.cellContent.none || belowCell.content == Grid.cellContent.door) && belowDynamicCell.content != Grid.cellContent.rock) // si no hay suelo
                            {
                                m_nextMoveDirection = Directions.Left;
                            }
                            else if (aboveCell.content == Grid.cellContent.block || aboveDynamicCell.content == Grid.cellContent.rock ||
                                     aboveDynamicCell.content == Grid.cellContent.villager || aboveCell.content == Grid.cellContent.door) // si hay bloque o muro
                            {
                                m_nextMoveDirection = Directions.Left;
                            }
                        }
                        break;
                    case Directions.Left:
                        {
                            GridCell belowCell = grid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirDown.x + m_dirLeft.x), (int)(m_currentCell.gridPosY + m_dirDown.y + m_dirLeft.y));
                            GridCell aboveCell = grid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirLeft.x), (int)(m_currentCell.gridPosY + m_dirLeft.y));

                            GridCell belowDynamicCell = dynamicGrid.getCellGridPos(belowCell.gridPosX, belowCell.gridPosY);
                            GridCell aboveDynamicCell = dynamicGrid.getCellGridPos(aboveCell.gridPosX, aboveCell.gridPosY);

                            if ((belowCell.content == Grid.cellContent.none || belowCell.content == Grid.cellContent.door) && belowDynamicCell.content != Grid.cellContent.rock) // si no hay suelo
                            {
                                m_nextMoveDirection = Directions.Right;
                            }
                            else if (aboveCell.content == Grid.cellContent.block || aboveDynamicCell.content == Grid.cellContent.rock ||
                                     aboveDynamicCell.content == Grid.cellContent.villager || aboveCell.content == Grid.cellContent.door) // si hay bloque o muro
                            {
                                m_nextMoveDirection = Directions.Right;
                            }
                        }
                        break;
                }

                // A reversal that comes right after another, with no step between them, clears
                // m_canMove. That suspends both steps and further checks until the move timer next
                // runs out.
                if(m_nextMoveDirection != prevDirection)
                {
                    if(!m_movedThisDirection)
                    {
                        m_canMove = false;
                    }

                    m_movedThisDirection = false;
                }
            }
        }

        // Faces the sprite by the sign of m_animationVelocity.x. At zero the last facing is kept
        // and HorizontalSpeed is set to 0.
        if (m_animationVelocity.x < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            m_myAnimator.SetFloat("HorizontalSpeed", -m_animationVelocity.x);
        }
        else if (m_animationVelocity.x > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
            m_myAnimator.SetFloat("HorizontalSpeed", m_animationVelocity.x);
        }
        else
        {
            m_myAnimator.SetFloat("HorizontalSpeed", 0);
        }

        m_myAnimator.SetFloat("VerticalSpeed", m_animationVelocity.y);

        // The timer is held at 4 s while moving and refilled to 5 s after each tic. So the first
        // tic comes 4 s after it stops, then one every 5 s.
        if(m_idleing)
        {
            m_idleTicTimer -= dt;

            if(m_idleTicTimer <= 0)
            {
                m_idleTicTimer = s_idleTicTime + s_idleTicExtraTime;
                m_myAnimator.SetTrigger("IdleTic");
            }
        }
        else
        {
            m_idleTicTimer = s_idleTicTime;
        }
    }

    /// <summary>
    /// Called from VillanoTrigger on first contact.
    /// </summary>
    public void hitSomething(GameObject collidedObject)
    {
        if (collidedObject.CompareTag("Kermix"))
        {
            var collidedRoot = collidedObject.transform.parent;
            var impactDirection = new Vector3();
            impactDirection = collidedRoot.position - transform.position;

            collidedRoot.GetComponent<Kermix>().dieByHit(impactDirection);
        }
        else if (collidedObject.CompareTag("Rock"))
        {
            var collidedRoot = collidedObject.transform.parent;
            Rock collidedRock = collidedRoot.GetComponentInChildren<Rock>();
            var impactDirection = new Vector2();

            impactDirection.Set(collidedRoot.position.x - transform.position.x, collidedRoot.position.y - transform.position.y);
            impactDirection.Normalize();

            // A dot product with m_dirLeft above 0.8 means the rock lies to its left, within about
            // 37 degrees. The villager is then set against the rock's side and steps Right; a rock
            // on the right mirrors this.
            float dotProduct = Vector2.Dot(impactDirection, m_dirLeft);

            if (dotProduct > 0.8f)
            {
                forcePositionOnDir(collidedRock.getPixelPosition(), -m_dirLeft); // fix fisico

                // If it is already mid-step, it takes the rock's velocity instead and drops the
                // remaining steps.
                if (m_stepsInGridRemaining == 0)
                {
                    moveInGrid(Directions.Right, 1, true, true);
                }
                else
                {
                    m_velocity = collidedRock.getVelocity();
                    m_stepsInGridRemaining = 0;
                    m_idleing = false;
                }

                // Restarting the timer delays the next patrol step by a full moveTime.
                m_moveTimer = moveTime;
            }
            else if (dotProduct < -0.8f)
            {
                forcePositionOnDir(collidedRock.getPixelPosition(), m_dirLeft); // fix fisico
                if (m_stepsInGridRemaining == 0)
                {
                    moveInGrid(Directions.Left, 1, true, true);
                }
                else
                {
                    m_velocity = collidedRock.getVelocity();
                    m_stepsInGridRemaining = 0;
                    m_idleing = false;
                }

                m_moveTimer = moveTime;
            }
        }
    }

    /// <summary>
    /// Only a rock in the dynamic-grid cell above counts. With no current cell it is never blocked.
    /// </summary>
    public override bool blockedByCharacter()
    {
        if (m_currentCell == null)
        {
            return false;
        }

        Grid dynamicGrid = LevelManager.instance.getDinamicGrid();
        GridCell cell =  dynamicGrid.getCellGridPos(m_currentCell.gridPosX - (int)m_dirDown.x, m_currentCell.gridPosY - (int)m_dirDown.y);

        if (cell.content == Grid.cellContent.rock)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only rocks block it in the dynamic grid, and the rock found is told to block its movements.
    /// </summary>
    public override bool hasDynamicBlock(GridCell cell)
    {
        Grid dynamicGrid = LevelManager.instance.getDinamicGrid();
        GridCell gridCell = dynamicGrid.getCellGridPos(cell.gridPosX, cell.gridPosY);

        if (gridCell.content == Grid.cellContent.rock)
        {
            gridCell.character.blockMovements();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Rock.canMove calls this after pushing the villager. Marking the direction as moved means its
    /// next reversal will not stall it.
    /// </summary>
    public void resetMoveTimer()
    {
        m_moveTimer = moveTime;
        m_movedThisDirection = true;
    }

    /// <summary>
    /// Clears its dynamic-grid cell before base.die so no villager content is left there, then
    /// counts the kill.
    /// </summary>
    public override void die()
    {
        PlayDeathSound();

        if (m_currentCell != null)
        {
            GridCell cell = LevelManager.instance.getDinamicGrid().getCellGridPos(m_currentCell.gridPosX, m_currentCell.gridPosY);
            cell.content = Grid.cellContent.none;
        }

        base.die();

        ProfileData.instance.addKillEnemy();
    }

    /// <summary>
    /// False after a reversal until it takes a step in the new direction.
    /// </summary>
    private bool m_movedThisDirection = true;
    /// <summary>
    /// Cleared by two reversals with no step between them. It blocks steps until the move timer
    /// next runs out.
    /// </summary>
    private bool m_canMove = true;
    private float m_idleTicTimer;

    private float m_moveTimer;
    protected Directions m_nextMoveDirection = Directions.Right;


    /// <summary>
    /// Seconds between steps, shared by all villagers.
    /// </summary>
    private static float moveTime = 1f;
    private static float s_idleTicTime = 4;
    private static float s_idleTicExtraTime = 1;
}

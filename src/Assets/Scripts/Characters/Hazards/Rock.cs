/*
 * Implements a rock that lives in the dynamic grid and reacts to what its trigger touches.
 * hitSomething, called from RockTrigger on entry and on every frame of contact, stops the rock
 * against Kermix along the gravity axis, stacks it on rocks and villagers while it is on a
 * balloon, stops sliding driven by a cloud at blocks, and picks up or kills crawlers. Crawlers
 * riding it are kept in m_stickys: updateMovement passes each frame's pixel offset to them, and
 * die kills them all. canMove pushes a villager ahead of it and lets a player ahead decide whether
 * it can move.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rock : Character
{
    public override void initVariables()
    {
        base.initVariables();

        // destroyVariables undoes this registration.
        CharacterController.instance.RegisterRock(gameObject);
        // Tags this character as rock content, the value the dynamic-grid checks in Pegajoso,
        // Villano and this class test for.
        m_contentType = Grid.cellContent.rock;

        m_lastRockPixelPos = new Vector2();
        m_lastRockPixelDiff = new Vector2();

        m_stickys = new List<Pegajoso>();
    }

    public override void destroyVariables()
    {
        CharacterController.instance.RemoveRock(gameObject);

        base.destroyVariables();
    }

    public void hitSomething(GameObject collidedObject)
    {
        // Only a Kermix that is moving is resolved; an idle one is ignored.
        if (collidedObject.CompareTag("Kermix"))
        {
            Kermix kermix = collidedObject.transform.parent.GetComponent<Kermix>();
            var impactDirection = new Vector2();
            if (!kermix.m_idleing)
            {
                var collidedPos = kermix.getPixelPosition();
                impactDirection.Set(collidedPos.x - m_pixelPosition.x, collidedPos.y - m_pixelPosition.y);
                impactDirection.Normalize();

                // This is the dot product of the unit direction to Kermix with up (-m_dirDown).
                // Above 0.8 means within about 37 degrees of straight up, and below -0.8 within
                // about 37 degrees of straight down.
                float dotProduct = Vector2.Dot(impactDirection, -m_dirDown);

                if(dotProduct > 0.8f)
                {
                    forcePositionOnDir(collidedPos, m_dirDown); // fix fisico
                    // Only the velocity along the gravity axis is removed. With m_dirDown (0,-1),
                    // (vx,vy) becomes (vx,0), so sideways motion is kept.
                    m_velocity -= new Vector2(m_velocity.x * Mathf.Abs(m_dirDown.x), m_velocity.y * Mathf.Abs(m_dirDown.y));

                    if (m_isOnBalloon) // si estamos en globo se respeta la posicion del personaje 
                    {
                        GridCell cell = kermix.getCurrentCell();
                        if(cell != null)
                        {
                            // Records the dynamic-grid cell of the Kermix above as
                            // m_balloonBlockingCell.
                            m_balloonBlockingCell = LevelManager.instance.getDinamicGrid().getCellGridPos(cell.gridPosX, cell.gridPosY);
                        }
                    }
                }
                else if (dotProduct < -0.8f)
                {
                    // Kermix below: the rock is forced to its position along the opposite
                    // direction, and gravity-axis velocity is removed the same way.
                    forcePositionOnDir(collidedPos, -m_dirDown); // fix fisico
                    m_velocity -= new Vector2(m_velocity.x * Mathf.Abs(m_dirDown.x), m_velocity.y * Mathf.Abs(m_dirDown.y));
                }
            }
        }
        else if (collidedObject.CompareTag("Rock"))
        {
            if (!m_isOnBalloon) // si no estamos en globo no es necesario que reaccionemos a rocas
            {
                return;
            }

            var collidedObjectParent = collidedObject.transform.parent;
            Rock collidedRock = collidedObjectParent.GetComponent<Rock>();

            var impactDirection = new Vector2();
            
            impactDirection.Set(collidedObjectParent.position.x - transform.position.x, collidedObjectParent.position.y - transform.position.y);
            impactDirection.Normalize();

            float dotProduct = Vector2.Dot(impactDirection, -m_dirDown);

            // Only a rock above matters. Its cell then becomes m_balloonBlockingCell, just as with
            // Kermix.
            if (dotProduct > 0.8f)
            {
                forcePositionOnDir(collidedRock.getPixelPosition(), m_dirDown); // fix fisico
                m_velocity -= new Vector2(m_velocity.x * Mathf.Abs(m_dirDown.x), m_velocity.y * Mathf.Abs(m_dirDown.y));

                GridCell cell = collidedRock.getCurrentCell();
                if (cell != null)
                {
                    m_balloonBlockingCell = LevelManager.instance.getDinamicGrid().getCellGridPos(cell.gridPosX, cell.gridPosY);
                }
            }
        }
        else if (collidedObject.CompareTag("Villager"))
        {
            if (!m_isOnBalloon) // si no estamos en globo no es necesario que reaccionemos a villanos
            {
                return;
            }

            var collidedObjectParent = collidedObject.transform.parent;
            Villano collidedVillager = collidedObjectParent.GetComponent<Villano>();

            var impactDirection = new Vector2();

            impactDirection.Set(collidedObjectParent.position.x - transform.position.x, collidedObjectParent.position.y - transform.position.y);
            impactDirection.Normalize();

            float dotProduct = Vector2.Dot(impactDirection, -m_dirDown);

            if (dotProduct > 0.8f)
            {
                forcePositionOnDir(collidedVillager.getPixelPosition(), m_dirDown); // fix fisico
                m_velocity -= new Vector2(m_velocity.x * Mathf.Abs(m_dirDown.x), m_velocity.y * Mathf.Abs(m_dirDown.y));

                GridCell cell = collidedVillager.getCurrentCell();
                if (cell != null)
                {
                    m_balloonBlockingCell = LevelManager.instance.getDinamicGrid().getCellGridPos(cell.gridPosX, cell.gridPosY);
                }
            }
        }
        else if (collidedObject.CompareTag("Block") || collidedObject.CompareTag("Cannon"))
        {
            // Only a rock that has a cloud reacts to blocks and cannons.
            if (m_cloud == null)
            {
                return;
            }

            var collidedTransform = collidedObject.transform;

            float diffX = collidedTransform.position.x - transform.position.x;

            // Converts the block's world position to pixel units so it can be compared with
            // m_pixelPosition.
            Vector2 collidedPos = new Vector2(collidedTransform.position.x * LevelManager.realPosToPixelRadio, collidedTransform.position.y * LevelManager.realPosToPixelRadio);

            // It stops only for a block in its travel direction. Moving Left with the block on the
            // left, it is placed one cellSize to the block's right and cloud speed is switched
            // off; Right is the mirror case.
            if (m_cloud.m_dir == Cannon.ShootDirection.Left && diffX < 0f)
            {
                m_pixelPosition.Set(collidedPos.x + LevelManager.cellSize, m_pixelPosition.y);
                m_useCloudSpeed = false;
            }
            else if (m_cloud.m_dir == Cannon.ShootDirection.Right && diffX > 0f)
            {
                m_pixelPosition.Set(collidedPos.x - LevelManager.cellSize, m_pixelPosition.y);
                m_useCloudSpeed = false;
            }
        }

        // Tested outside the tag chain above. RockTrigger calls this on every frame of contact, so
        // the Contains test keeps an already carried crawler from being picked up again.
        if (collidedObject.CompareTag("Sticky"))
        {
            var collidedObjectParent = collidedObject.transform.parent;
            var sticky = collidedObjectParent.GetComponentInChildren<Pegajoso>();

            if(m_stickys.Contains(sticky))
            {
                return;
            }

            // A rock with a grid cell takes the crawler on board, and a rock with no current cell
            // kills it.
            if(m_currentCell != null)
            {
                sticky.pickSticky(this);
            }
            else
            {
                sticky.dieByHit();
            }
        }
    }

    /// <summary>
    /// Pops any balloon first, then clears its dynamic-grid cell before die so the cell is no
    /// longer marked as rock.
    /// </summary>
    public void dieByEat()
    {
        if (m_isOnBalloon)
        {
            popBalloon();
        }

        if(m_currentCell != null)
        {
            GridCell cell = LevelManager.instance.getDinamicGrid().getCellGridPos(m_currentCell.gridPosX, m_currentCell.gridPosY);
            cell.content = Grid.cellContent.none;
        }

        die();
    }

    public override void updateMovement(float dt)
    {
        // base runs first so that m_pixelPosition already holds this frame's position.
        base.updateMovement(dt);

        if (m_stickys.Count > 0)
        {
            // Example: moving from (96,64) to (100,64) gives an offset of (4,0), and each carried
            // crawler shifts by the same amount.
            m_lastRockPixelDiff = m_pixelPosition - m_lastRockPixelPos;

            if (m_lastRockPixelDiff.x != 0 || m_lastRockPixelDiff.y != 0)
            {
                for (int i = 0; i < m_stickys.Count; ++i)
                {
                    m_stickys[i].rockMove(m_lastRockPixelDiff);
                }
            }
        }
 
        // Updated every frame, even with nothing carried, so a crawler picked up later only
        // receives motion from that frame on.
        m_lastRockPixelPos = m_pixelPosition;
    }

    /// <summary>
    /// True when the dynamic-grid cell above it (against m_dirDown) holds a player or another rock.
    /// False when the rock has no current cell.
    /// </summary>
    public override bool blockedByCharacter()
    {
        if (m_currentCell == null)
        {
            return false;
        }

        Grid dynamicGrid = LevelManager.instance.getDinamicGrid();
        GridCell cell = dynamicGrid.getCellGridPos(m_currentCell.gridPosX - (int)m_dirDown.x, m_currentCell.gridPosY - (int)m_dirDown.y);

        if (cell.content == Grid.cellContent.player || cell.content == Grid.cellContent.rock)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Besides reporting the blocker, it calls blockMovements on the player, rock or villager found
    /// there.
    /// </summary>
    public override bool hasDynamicBlock(GridCell cell)
    {
        Grid dynamicGrid = LevelManager.instance.getDinamicGrid();
        GridCell gridCell = dynamicGrid.getCellGridPos(cell.gridPosX, cell.gridPosY);

        if (gridCell.content == Grid.cellContent.player || gridCell.content == Grid.cellContent.rock || gridCell.content == Grid.cellContent.villager)
        {
            gridCell.character.blockMovements();
            return true;
        }

        return false;
    }

    /// <summary>
    /// After the base check, looks at the dynamic-grid neighbour in the move direction.
    /// </summary>
    public override bool canMove(Directions currentDirection)
    {
        if (!base.canMove(currentDirection))
        {
            return false;
        }

        Grid dynamicGrid = LevelManager.instance.getDinamicGrid();
        Vector2 cellPos = new Vector2();
        switch (currentDirection)
        {
            case Directions.Down:
                cellPos.Set(m_currentCell.gridPosX + m_dirDown.x, m_currentCell.gridPosY + m_dirDown.y);
                break;
            case Directions.Up:
                cellPos.Set(m_currentCell.gridPosX - m_dirDown.x, m_currentCell.gridPosY - m_dirDown.y);
                break;
            case Directions.Left:
                cellPos.Set(m_currentCell.gridPosX + m_dirLeft.x, m_currentCell.gridPosY + m_dirLeft.y);
                break;
            case Directions.Right:
                cellPos.Set(m_currentCell.gridPosX - m_dirLeft.x, m_currentCell.gridPosY - m_dirLeft.y);
                break;
        }

        GridCell cell = dynamicGrid.getCellGridPos((int)cellPos.x, (int)cellPos.y);
        // A villager in the way is pushed one cell, and its timer is reset, when it can move that
        // way too; otherwise the rock is blocked.
        if (cell.content == Grid.cellContent.villager)
        {
            if (cell.character.canMove(currentDirection))
            {
                Villano villain = (Villano)cell.character;
                villain.moveInGrid(currentDirection, 1, true, false);
                villain.resetMoveTimer();
                return true;
            }
            else
            {
                return false;
            }
        }

        // A player is not pushed here. The rock may move only if the player itself could.
        if (cell.content == Grid.cellContent.player)
        {
            return cell.character.canMove(currentDirection);
        }

        return true;
    }

    /// <summary>
    /// Pegajoso calls this when it starts riding this rock.
    /// </summary>
    public void addStickyOverRock(Pegajoso sticky)
    {
        m_stickys.Add(sticky);
    }

    public void removeStickyOverRock(Pegajoso sticky)
    {
        m_stickys.Remove(sticky);
    }

    /// <summary>
    /// Iterates backwards because each dieByHit calls removeStickyOverRock, which shrinks m_stickys
    /// during the loop.
    /// </summary>
    public override void die()
    {
        for(int i = m_stickys.Count - 1; i >= 0; --i)
        {
            m_stickys[i].dieByHit();
        }

        base.die();
    }

    /// <summary>
    /// Crawlers currently riding this rock.
    /// </summary>
    private List<Pegajoso> m_stickys;

    /// <summary>
    /// Pixel position from the previous frame, used to compute the offset for each frame.
    /// </summary>
    private Vector2 m_lastRockPixelPos;
    private Vector2 m_lastRockPixelDiff;
}

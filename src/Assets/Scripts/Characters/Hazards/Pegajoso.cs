/*
 * Moves a wall-crawling hazard one grid cell per tick along the edges of solid cells, with gravity
 * switched off, turning around inner and outer corners and riding on rocks. initVariables picks
 * the starting surface from the neighbouring cells. Every moveTime seconds, updateMovement then
 * looks at the cell ahead and the cell diagonally ahead on the surface side, and chooses one of
 * three actions: an in-place turn run by PlaceRotate, a turn around an outer edge run by
 * RotateMovement, or a plain step through moveInGrid. m_myRock points to the Rock it rides and is
 * kept in step with that rock's sticky list; the Rock in turn calls rockMove, pickSticky and
 * dieByHit.
 */
using UnityEngine;


public class Pegajoso : Character
{
    public override void initVariables()
    {
        base.initVariables();
        m_useGravity = false;
        m_moveTimer = moveTime;
        m_checkStaticCollisions = false;

        // Checks the four static-grid neighbours. The first solid one in the order below, left,
        // above, right decides which surface it clings to, and blocks and doors both count as
        // solid. If none is solid, the default horizontal pose stays.
        Grid grid = LevelManager.instance.getGrid();
        GridCell leftCell   = grid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirLeft.x) , (int)(m_currentCell.gridPosY + m_dirLeft.y));
        GridCell rightCell  = grid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirLeft.x) , (int)(m_currentCell.gridPosY - m_dirLeft.y));
        GridCell belowCell  = grid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirDown.x) , (int)(m_currentCell.gridPosY + m_dirDown.y));
        GridCell aboveCell  = grid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirDown.x) , (int)(m_currentCell.gridPosY - m_dirDown.y));

        // Standing on a floor keeps the unrotated sprite and the field defaults.
        if (belowCell.content == Grid.cellContent.block || belowCell.content == Grid.cellContent.door)
        {
            return;
        }
        else if (leftCell.content == Grid.cellContent.block || leftCell.content == Grid.cellContent.door)
        {
            // Wall on the left: turning -90 puts that wall under its feet, and it climbs Up.
            transform.Rotate(0, 0, -90);
            m_nextMoveDirection = Directions.Up;
            m_isHorizontal = false;
        }
        else if (aboveCell.content == Grid.cellContent.block || aboveCell.content == Grid.cellContent.door)
        {
            // Ceiling: it hangs upside down and crawls Right, still horizontal, so m_isHorizontal
            // is left as it is.
            transform.Rotate(0, 0, 180);
            m_nextMoveDirection = Directions.Right;
        }
        else if (rightCell.content == Grid.cellContent.block || rightCell.content == Grid.cellContent.door)
        {
            // Wall on the right: turning 90 puts that wall under its feet, and it crawls Down.
            transform.Rotate(0, 0, 90);
            m_nextMoveDirection = Directions.Down;
            m_isHorizontal = false;
        }
    }

    public override void updateMovement(float dt)
    {
        if (LevelManager.instance.hasLevelEnded())
        {
            return;
        }

        // While dying it only counts down s_dieingTime and is destroyed at zero.
        // base.updateMovement is skipped, so it stops moving.
        if(m_isDieing)
        {
            m_dieingTimer -= dt;

            if(m_dieingTimer <= 0)
            {
                Destroy(gameObject);
            }
            return;
        }

        // Decisions are made once per moveTime (1 s). Between them only the running rotation and
        // the base movement advance.
        m_moveTimer -= dt;
        if (m_moveTimer <= 0)
        {
            m_moveTimer = moveTime;

            Grid currentGrid = LevelManager.instance.getGrid();

            GridCell belowCell;
            GridCell aboveCell;

            // aboveCell is the next cell in the move direction. belowCell is the cell diagonally
            // ahead on the side of its surface: floor when moving Left, left wall when moving Up,
            // ceiling when moving Right, right wall when moving Down. Example moving Left on a
            // floor: aboveCell is one cell left, and belowCell is one left and one down.
            switch (m_nextMoveDirection)
            {
                case Directions.Right:
                    {
                        belowCell = currentGrid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirDown.x - m_dirLeft.x), (int)(m_currentCell.gridPosY - m_dirDown.y - m_dirLeft.y));
                        aboveCell = currentGrid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirLeft.x), (int)(m_currentCell.gridPosY - m_dirLeft.y));
                    }
                    break;
                case Directions.Left:
                    {
                        belowCell = currentGrid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirDown.x + m_dirLeft.x), (int)(m_currentCell.gridPosY + m_dirDown.y + m_dirLeft.y));
                        aboveCell = currentGrid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirLeft.x), (int)(m_currentCell.gridPosY + m_dirLeft.y));
                    }
                    break;
                case Directions.Up:
                    {
                        belowCell = currentGrid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirDown.x + m_dirLeft.x), (int)(m_currentCell.gridPosY - m_dirDown.y + m_dirLeft.y));
                        aboveCell = currentGrid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirDown.x), (int)(m_currentCell.gridPosY - m_dirDown.y));
                    }
                    break;
                case Directions.Down:
                    {
                        belowCell = currentGrid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirDown.x - m_dirLeft.x), (int)(m_currentCell.gridPosY + m_dirDown.y - m_dirLeft.y));
                        aboveCell = currentGrid.getCellGridPos((int)(m_currentCell.gridPosX + m_dirDown.x), (int)(m_currentCell.gridPosY + m_dirDown.y));
                    }
                    break;
                // Any other direction value is handled like Right.
                default:
                    {
                        belowCell = currentGrid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirDown.x - m_dirLeft.x), (int)(m_currentCell.gridPosY - m_dirDown.y - m_dirLeft.y));
                        aboveCell = currentGrid.getCellGridPos((int)(m_currentCell.gridPosX - m_dirLeft.x), (int)(m_currentCell.gridPosY - m_dirLeft.y));
                    }
                    break;
            }

            // Rocks are held in the dynamic grid, so they are looked up separately and then
            // treated as solid.
            Rock rockAboveCell = hasDynamicRock(aboveCell);
            Rock rockBelowCell = hasDynamicRock(belowCell);
           
            // A solid cell straight ahead is an inner corner. It stays in its cell and turns -90
            // in place so that the obstacle becomes its new surface.
            if (aboveCell.content == Grid.cellContent.door || aboveCell.content == Grid.cellContent.block || rockAboveCell != null)
            {
                m_placeRotating = true;
                m_finalRotationCell = m_currentCell;
                m_startAngle = transform.eulerAngles.z;
                m_isHorizontal = !m_isHorizontal;
                PlayMoveSound();

                // It leaves the old rock before attaching to a rock ahead, so it is only ever
                // listed on the rock it now clings to.
                if (m_myRock != null)
                {
                    m_myRock.removeStickyOverRock(this);
                    m_myRock = null;
                }
                if (rockAboveCell != null)
                {

                    m_myRock = rockAboveCell;
                    m_myRock.addStickyOverRock(this);
                }
            }
            else if (belowCell.content == Grid.cellContent.none && rockBelowCell == null)
            {
                m_normalRotation = true;
                m_finalRotationCell = belowCell;
                m_startAngle = transform.eulerAngles.z;
                m_isHorizontal = !m_isHorizontal;
                PlayMoveSound();
            }
            else
            {
                
                // Otherwise the surface continues and it steps one cell forward. A rock under the
                // next cell becomes m_myRock; on plain ground m_myRock ends up null.
                if (m_myRock != null)
                {
                    m_myRock.removeStickyOverRock(this);
                    m_myRock = null;
                }

                if (rockBelowCell != null)
                {
                    m_myRock = rockBelowCell;
                    m_myRock.addStickyOverRock(this);
                }

                m_normalRotation = false;
                m_placeRotating = false;
                moveInGrid(m_nextMoveDirection, 1, true, true);
               
            }

            // The animation trigger fires on every decision tick, whichever of the three actions
            // was chosen.
            m_myAnimator.SetTrigger("Animate");
        }

        // These run every frame until the turn ends, because RotateMovement and PlaceRotate are
        // the only places that clear their flags.
        if (m_normalRotation)
        {
            RotateMovement(dt);
        }
        else if (m_placeRotating)
        {
            PlaceRotate(dt);
        }

        base.updateMovement(dt);
    }

    /// <summary>
    /// Runs the outer-edge turn. Velocity points at m_finalRotationCell and shrinks with the
    /// remaining distance, while the angle moves from m_startAngle to m_startAngle + 90 over
    /// s_rotationTime.
    /// </summary>
    public void RotateMovement(float dt)
    {
        float velX = m_finalRotationCell.scenePosX - m_pixelPosition.x;
        float velY = m_finalRotationCell.scenePosY - m_pixelPosition.y;

        // It snaps once both axes are within 4 pixel units, then takes on the new cell, the exact
        // angle and the next direction.
        if (Mathf.Abs(velX) <= 4 && Mathf.Abs(velY) <= 4)
        {
            // reached next cell
            m_velocity.x = 0;
            m_velocity.y = 0;
            m_normalRotation = false;

            m_currentCell = m_finalRotationCell;
            m_pixelPosition.x = m_currentCell.scenePosX;
            m_pixelPosition.y = m_currentCell.scenePosY;

            float finalZAngle = m_startAngle + 90f;
            transform.eulerAngles = new Vector3(0f, 0f, finalZAngle);

            // toggle rotation
            switch (m_nextMoveDirection)
            {
                // Outer-edge turns go counter-clockwise: Right to Up, Left to Down, Up to Left,
                // and Down or any other value to Right.
                case Directions.Right:
                    m_nextMoveDirection = Directions.Up;
                    break;
                case Directions.Left:
                    m_nextMoveDirection = Directions.Down;
                    break;
                case Directions.Up:
                    m_nextMoveDirection = Directions.Left;
                    break;
                default:
                    m_nextMoveDirection = Directions.Right;
                    break;
            }

            m_rotationTimer = 0;
        }
        else
        {
            // Velocity is 15 times the remaining offset. For example, 32 units away gives 480, so
            // it slows as it closes in.
            m_velocity.x = velX * 0.5f * 30f;
            m_velocity.y = velY * 0.5f * 30f;

            m_rotationTimer += dt;
            // The angle finishes after 0.1 s even if the position has not arrived yet, and is then
            // held at +90 until the snap.
            if(m_rotationTimer < s_rotationTime)
            {
                float rotationFraction = m_rotationTimer / s_rotationTime;
                float interpolatedZ = m_startAngle + (90f * rotationFraction);
                transform.eulerAngles = new Vector3(0f, 0f, interpolatedZ);
            }
            else
            {
                float finalZAngle = m_startAngle + 90f;
                transform.eulerAngles = new Vector3(0f, 0f, finalZAngle);
            }

        }
    }

    /// <summary>
    /// Turns -90 in place over s_rotationTime, then changes direction clockwise: Right to Down,
    /// Left to Up, Up to Right, and Down or any other value to Left. Position and cell stay the
    /// same.
    /// </summary>
    public void PlaceRotate(float dt)
    {
        m_rotationTimer += dt;
        if (m_rotationTimer < s_rotationTime)
        {
            float rotationFraction = m_rotationTimer / s_rotationTime;
            float interpolatedZ = m_startAngle - (90f * rotationFraction);
            transform.eulerAngles = new Vector3(0f, 0f, interpolatedZ);
        }
        else
        {
            switch (m_nextMoveDirection)
            {
                case Directions.Right:
                    m_nextMoveDirection = Directions.Down;
                    break;
                case Directions.Left:
                    m_nextMoveDirection = Directions.Up;
                    break;
                case Directions.Up:
                    m_nextMoveDirection = Directions.Right;
                    break;
                default:
                    m_nextMoveDirection = Directions.Left;
                    break;
            }

            m_placeRotating = false;
            float finalZAngle = m_startAngle - 90f;
            transform.eulerAngles = new Vector3(0f, 0f, finalZAngle);

            // Resetting the timer makes the next turn interpolate from zero.
            m_rotationTimer = 0;
        }
    }

    /// <summary>
    /// Gravity changes are ignored, so the crawler keeps its own orientation.
    /// </summary>
    public override void onChangeGravity()
    {
    }

    /// <summary>
    /// Called from PegajosoTrigger. The touched collider's parent carries the Kermix or Rock
    /// component, so lookups go through transform.parent.
    /// </summary>
    public void hitSomething(GameObject collidedObject)
    {
        if (collidedObject.CompareTag("Kermix"))
        {
            var collidedRoot = collidedObject.transform.parent;
            var impactDirection = new Vector3();
            impactDirection= collidedRoot.position - transform.position;

            collidedRoot.GetComponent<Kermix>().dieByHit(impactDirection);
        }
        else if (collidedObject.CompareTag("Block") || collidedObject.CompareTag("Cannon"))
        {
            // It is only crushed against a block or cannon while riding a rock, which is how the
            // rock carries it into them.
            if (m_myRock != null)
            {
                dieByHit();
            }
        }
        else if (collidedObject.CompareTag("Rock"))
        {
            Rock rock = collidedObject.transform.parent.GetComponent<Rock>();
            // Any other rock touching it while it rides one kills it. Touching the rock it rides
            // does not.
            if (m_myRock != null && m_myRock != rock)
            {
                dieByHit();
            }
        }
    }

    /// <summary>
    /// Starts the 0.3 s death, and updateMovement destroys the object when m_dieingTimer runs out.
    /// Leaving the rock's list means the rock's later moves and Rock.die no longer reach it.
    /// </summary>
    public void dieByHit()
    {
        m_myAnimator.SetTrigger("Die");

        m_isDieing = true;
        m_velocity.Set(0f, 0f);
        GetComponentInChildren<BoxCollider2D>().enabled = false; // para que no molesten las roccas
        m_dieingTimer = Pegajoso.s_dieingTime;

        PlayDeathSound();
        
        if (m_myRock)
        {
            m_myRock.removeStickyOverRock(this);
            m_myRock = null;
        }

        ProfileData.instance.addKillEnemy();
    }

    /// <summary>
    /// Looks up the same coordinates in the dynamic grid and returns the Rock there. Returns null
    /// when that cell holds no rock.
    /// </summary>
    public Rock hasDynamicRock(GridCell cell)
    {
        Grid dynamicGrid = LevelManager.instance.getDinamicGrid();
        GridCell gridCell = dynamicGrid.getCellGridPos(cell.gridPosX, cell.gridPosY);

        if (gridCell.content == Grid.cellContent.rock)
        {
            return (Rock)gridCell.character;
        }

        return null;
    }

    public override bool MovesHorizontal()
    {
        return m_isHorizontal;
    }

    /// <summary>
    /// Rock.updateMovement calls this each frame it moves, passing that frame's pixel offset.
    /// Restarting m_moveTimer means no grid step is taken until the rock has stood still for a full
    /// moveTime.
    /// </summary>
    public void rockMove(Vector2 diff)
    {
        m_moveTimer = moveTime;
        m_pixelPosition += diff;
    }

    /// <summary>
    /// Rock calls this when the crawler touches it while the rock has a current cell. Any turn or
    /// step is cancelled, and the crawler clings to the rock's left or right side, one cellSize
    /// from the rock's position.
    /// </summary>
    public void pickSticky(Rock rock)
    {
        m_moveTimer = moveTime;
        m_normalRotation = false;
        m_placeRotating = false;
        m_velocity.Set(0f, 0f);

        m_stepsInGridRemaining = 0;
        m_idleing = true;

        // fix fisico
        if ((transform.position.x - rock.transform.position.x) > 0f)
        {
            // Crawler is right of the rock, so the rock is on its left. It takes the same
            // left-wall pose as in initVariables and crawls Up.
            transform.eulerAngles = new Vector3(0f, 0f, -90f);
            m_nextMoveDirection = Directions.Up;
            m_isHorizontal = false;

            m_pixelPosition = rock.getPixelPosition();
            m_pixelPosition.x += LevelManager.cellSize;
        }
        else
        {
            // Crawler is left of the rock: it takes the right-wall pose and crawls Down.
            transform.eulerAngles = new Vector3(0f, 0f, 90f);
            m_nextMoveDirection = Directions.Down;
            m_isHorizontal = false;

            m_pixelPosition = rock.getPixelPosition();
            
            m_pixelPosition.x -= LevelManager.cellSize;
        }

        // Registering with the rock lets the rock pass its movement and death on to this crawler.
        m_myRock = rock;
        m_myRock.addStickyOverRock(this);
    }

    private float m_moveTimer;
    /// <summary>
    /// Direction of the next step. It also fixes which side its surface is on.
    /// </summary>
    private Directions m_nextMoveDirection;
    private static float moveTime = 1f; // en segundos. para cambiar la velocidad del pegajoso en las casillas

    private bool m_normalRotation;
    /// <summary>
    /// Target of an outer-edge turn. For an in-place turn it is simply the current cell.
    /// </summary>
    private GridCell m_finalRotationCell;
    private bool m_placeRotating;

    /// <summary>
    /// z angle at the start of a turn. Every turn ends exactly 90 degrees from it.
    /// </summary>
    private float m_startAngle;
    private float m_rotationTimer;
    private static float s_dieingTime = 0.3f;
    private float m_dieingTimer;
    private static float s_rotationTime = 0.1f;

    /// <summary>
    /// The rock carrying it, or null. This must match that rock's sticky list.
    /// </summary>
    private Rock m_myRock;
    /// <summary>
    /// True on a floor or ceiling, false on a wall. It flips on every turn.
    /// </summary>
    private bool m_isHorizontal = true;
}

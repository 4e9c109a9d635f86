/*
 * Switches one grid cell between a solid block and empty space, swapping the visible skin and
 * writing the cell's content into LevelManager's grid. The grid coordinates must be set through
 * the setters first; otherwise both stay 0 and the toggle affects cell (0,0).
 */
using UnityEngine;

public class ToggleBlock : MonoBehaviour {

	public GameObject m_activeSkin;
	public GameObject m_deactiveSkin;
	private int m_gridHorizontalPos;
	private int m_gridVerticalPos;


	public void setGridHorizontalPos(int value){
		m_gridHorizontalPos = value;
	}

	public void setGridVerticalPos(int value){
		m_gridVerticalPos = value;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void activeBlock()
	{
		m_activeSkin.SetActive (true);
		m_deactiveSkin.SetActive (false);
		GridCell element = LevelManager.instance.getGrid ().getCellGridPos(m_gridHorizontalPos,m_gridVerticalPos);
		element.content = Grid.cellContent.block;
	}

    public void deactiveBlock()
    {
		m_activeSkin.SetActive (false);
		m_deactiveSkin.SetActive (true);
		GridCell element = LevelManager.instance.getGrid ().getCellGridPos(m_gridHorizontalPos,m_gridVerticalPos);
		element.content = Grid.cellContent.none;
	}

}

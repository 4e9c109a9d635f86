/*
 * Models the level as a width-by-height array of GridCell objects built once in the constructor
 * and then reused. Cells are looked up by scene coordinates or by integer indices, and both
 * lookups return null outside the grid. clearGridInfo empties each cell's content and character so
 * the same cells can be refilled.
 */
using UnityEngine;

public class Grid {
	public enum cellContent { none, block, door, player, rock, villager, puntas };
	public int m_width;
	public int m_height;
	public float m_cellSize;
	public float m_halfCellSize;
	public GridCell [,]m_cells;

	public Grid(int width, int height, float cellSize) {
		m_cellSize = cellSize;
		m_halfCellSize = cellSize * 0.5f;
		m_width = width;
		m_height = height;
		m_cells = new GridCell[width, height];
		for(int i = 0; i < width; i++) {
			for(int j = 0; j < height; j++) {
				m_cells[i, j] = new GridCell(cellSize, i, j);
			}
		}
	}

	public GridCell getCellScenePos(float x, float y) {
		// This inverts GridCell's centring. With LevelManager.width 10 and cell size 1, x = -5
		// gives i = 0 and x = 4.9 gives floor(9.9) = 9.
		int i = Mathf.FloorToInt((x + LevelManager.width*m_cellSize*0.5f)/m_cellSize);
		int j = Mathf.FloorToInt((y + LevelManager.height*m_cellSize*0.5f)/m_cellSize);
		if(i >= 0 && j >= 0 && i < m_width && j < m_height) {
			return m_cells[i, j];
		} else {
			return null;
		}
	}

	public GridCell getCellGridPos(int i, int j) {
		if(i >= 0 && j >= 0 && i < m_width && j < m_height) {
			return m_cells[i, j];
		} else {
			return null;
		}
	}

	public void clearGridInfo() {
		for(int i = 0; i < m_width; i++) {
			for(int j = 0; j < m_height; j++) {
				m_cells[i, j].content = cellContent.none;
				m_cells[i, j].character = null;
			}
		}
	}
}

/*
 * Holds one cell's grid indices, its size, what occupies it, and the scene position of its centre,
 * with the grid centred on the origin.
 */
using UnityEngine;

public class GridCell {
	public int gridPosX;
	public int gridPosY;
	public float scenePosX;
	public float scenePosY;
	public float cellSize;
	public float halfCellSize;

	public Grid.cellContent content;
	public Character character;

	public GridCell(float cSize, int i, int j) {
		gridPosX = i;
		gridPosY = j;
		cellSize = cSize;
		halfCellSize = cSize*0.5f;
		// With LevelManager.width 10 and size 1, i = 0 lands at 0.5 - 5 = -4.5.
		scenePosX = (i + 0.5f) * cellSize - LevelManager.width*cellSize*0.5f;
		scenePosY = (j + 0.5f) * cellSize - LevelManager.height*cellSize*0.5f;
	}
}

/*
 * Fills one level button on the level select screen from the saved progress of the selected world.
 */
using UnityEngine;

public class levelSelectCell : MonoBehaviour {
	public int level = 1;
	public bool unlocked;
	public int pickedCoins;
	public GameObject[] coins;
	public GameObject lockedSprite;
	public TextMesh text;
	public TextMesh shadow;

	// Use this for initialization
	void Start () {
		// The selected world and the level are both counted from 1 here, hence the minus one when
		// indexing the profile arrays.
		int world = LevelSelectController.instance.m_selectedWorld-1;
		pickedCoins = ProfileData.instance.m_levelCoins[world, level-1];
		for(int i = 0; i < 3; i++) {
			if(i < pickedCoins) {
				coins[i].SetActive(true);
			} else {
				coins[i].SetActive(false);
			}
		}

		unlocked = !ProfileData.instance.m_levelBlocked[world, level-1];
		if(unlocked) {
			lockedSprite.SetActive(false);
		}
		text.text = ""+level;
		shadow.text = ""+level;
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
	public int m_world = 1;          // current world
	public int m_level = 1;          // current level selected
	
	public bool useEditorValues; //flag to edit level with the attributes of the inspector
	private Grid m_staticGrid;  //grid that contains the static cells of the level
	private Grid m_dinamicGrid; //grid that contains the dinamic cells of the level
	
	// Level Elements
	public enum LevelElements
	{
		AIR = 0,
		
		STATIC_GRAY = 1,
		BOX_RED = 2,
		STATIC_FINISH = 3,

		PICKUP_COIN = 4,
		BOX_ROCK = 5,
		BOX_WEAK = 6,
		BOX_YELLOW = 7,
		KEY = 8,

		BALLOON = 9,
		CLOUD = 10,
		CLOUD_CANNON = 11,
		CLOUD_CANNON_LEFT = 12,
		
		GEAR = 13,
		
		FIRE = 14,
		FIRE_CANNON = 15,
		FIRE_CANNON_LEFT = 16,
		FIRE_CANNON_UP = 17,
		FIRE_CANNON_DOWN = 18,
		
		ENEMY_1 = 19,
		PICKUP_COIN_TEMP_A = 20,
		PICKUP_COIN_TEMP_B = 21,
		PICKUP_COIN_TEMP_C = 22,
		
		FLOOR_SWITCH_RED = 23,
		FLOOR_SWITCH_BLUE = 24,
		
		GRAVITY = 25,
		CANON_KERMIX = 26,

		ENEMY_2 = 27,
		ENEMY_3 = 28,
		TURN = 29,

		STICKY = 31,
		PUNTAS = 32,
		TIERRA = 33,
		PINCHOS = 34,
	}

	public static int levelsPerWorld = 25;

	public static int worldsCount = 15;

	private List<GameObject> m_generatedActors; //List with all the instatiate GameObjects of the level (static and dynamics)
	
	private List<ToggleBlock> m_redBlocks;
	
	private List<ToggleBlock> m_blueBlocks;

	private int m_coins;

	private int m_activedDoors;

	public static int width = 9;
	
	public static int height = 13;

    public static float cellSize = 35f;

    public static float pixelToRealPosRadio = 0.01f;

    public static float realPosToPixelRadio = 100f;

	private int m_activedPlayers;

	public static LevelManager instance;
	
	private float m_levelTimer;
	private int m_levelMoves;
	
	private int m_continuedLevels;

	private bool m_hasSwitchBlocks;

	public bool hasSwitchBlocks()
	{
		return m_hasSwitchBlocks;
	}

	// indicates that the last requirement has been activated and the level has ended
	private bool m_levelEnded;

	public bool hasLevelEnded()
	{
		return m_levelEnded;
	}

	private void Awake()
    {
		instance = this;

		if(!useEditorValues)
		{
			//load the values of the previous profile scene selection
			m_world = PlayerPrefs.GetInt("selectedWorld", 1);
			m_level = PlayerPrefs.GetInt("selectedLevel");
		}
    }

	private void Update()
	{
		if(m_levelEnded)
		{
			return;
		}

		m_levelTimer +=  Time.deltaTime;

		if(Input.GetKeyDown(KeyCode.Escape) && !m_levelEnded)
		{
			if(GameManager.instance.isPaused())
			{
				PauseController.instance.onContinue();
			} else {
				PauseController.instance.startPause();
			}

		}
	}

	private void OnDestroy()
	{
		iTween.Stop();
	}

	// method that maps the matrix index (i,j) with the logic index (i.j)
	// swap in vertical axis from [0, count - 1] to [count - 1, 0]
	private int invertIndexJ(int index)
	{
		int [] newIndexJ = new int [] { 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0 };
		
		return newIndexJ[index];
	}
	
	// Use this for initialization
	void Start ()
	{
		//Instantiate background according to selected World
        string backgroundFilePath = "Backgrounds/KW_ingamefondo" + m_world + QualityManager.instance.getQualitySuffix();
		Instantiate(Resources.Load(backgroundFilePath, typeof(GameObject)));

		m_generatedActors = new List<GameObject>();
		m_redBlocks       = new List<ToggleBlock>();
		m_blueBlocks      = new List<ToggleBlock>();
		
		m_hasSwitchBlocks = false;

		m_continuedLevels = 1;

		GenerateLevel();
		showTutorial();

		m_levelTimer = 0.0f;
		m_levelMoves = 0;
	}
	
	//Load the information of the level from LevelDefinitions
	private void GenerateLevel()
	{
        if (PlayerPrefs.HasKey("nivelCont"))
        {
            int contador = PlayerPrefs.GetInt("nivelCont");

            PlayerPrefs.SetInt("nivelCont", contador + 1);
            Debug.Log(" ++++++++++++++++++++++++++++++++++++++++++ CONTADOR NIVEL: " + contador);
        } 
        else
        {
            PlayerPrefs.SetInt("nivelCont", 1);
            Debug.Log(" ++++++++++++++++++++++++++++++++++++ CONTADOR NIVEL CREADO +++++++++++++++++++++++++++++++++++++");
        }
        
		//Init the grids with the dimensions and the size of the cells
		m_staticGrid          = new Grid(width, height, cellSize);
		m_dinamicGrid         = new Grid(width, height, cellSize);

		//Level selection
		int world = Mathf.Clamp(m_world, 1, worldsCount)-1;
		int level = Mathf.Clamp(m_level, 1, levelsPerWorld)-1;
		//Auxiliary variable to do the conversion between the different matrix representations: Local (scene) and Matrix form
		int cellIndex = 0;
		//From the static test levels data of LevelDefinitions cross each row/col to add the elements to the scene for the correct cell
		for(int i = 0; i < width; i++)
		{
			for(int j = 0; j < height; j++)
			{
				byte element = LevelDefinitions.levels[world, level*(width*height)+cellIndex]; //current Object of the data

				//Add the gameObject on the scene. The j index is for the inverse column representation of the data
				this.addObjectInGrid(i, invertIndexJ(j), element);	
				
				cellIndex++;
			}
		}
	}

	// Adds a game object in the grid
	// i, j, current cell to add the object
	// ! because the way that the matrix are defined, the method need to be called specifying the inverted column.
	private void addObjectInGrid(int i, int j, byte elementType)
	{
		//the ptr to the instance of the gameObject
		GameObject obj = null;
		
		//Define the kind of object to add in this cell
		LevelElements element = (LevelElements) elementType;
		
		//define the type of the object adding //(object on top of the cell)
		Grid.cellContent cellType = Grid.cellContent.none;
		
		//define the type of grid to add the object
		bool isDinamic = false;
		
		Character character = null;

		//dependiendo del tipo de elemento isntanciar un cierto prefab
		switch(element)
		{
		case LevelElements.AIR: //NADA AGREGAR
			break;
		case LevelElements.BALLOON: //EL GLOBO QUE ELEVA A KERMIX
			obj = (GameObject)Instantiate(Resources.Load("Objects/Balloon" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
		break;

		case LevelElements.BOX_RED: //EL PERSONAJE KERMIX
			obj = (GameObject)Instantiate(Resources.Load("Characters/Kermix" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			
			cellType = Grid.cellContent.player;
			isDinamic = true;
			character = obj.GetComponentInChildren<Kermix>();
		break;

		case LevelElements.BOX_ROCK: //LA ROCA, EL OTRO PERSONAJE
			obj = (GameObject)Instantiate(Resources.Load("Objects/Rock" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			
			cellType = Grid.cellContent.rock;
			isDinamic = true;
			character = obj.GetComponentInChildren<Rock>();
		break;

		case LevelElements.CLOUD_CANNON: //CANON NUBE
			obj = (GameObject)Instantiate(Resources.Load("Objects/Cloud_Canon_Right" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			
			cellType = Grid.cellContent.block;

		break;
		case LevelElements.CLOUD_CANNON_LEFT: //CANON NUBE
			obj = (GameObject)Instantiate(Resources.Load("Objects/Cloud_Canon_Left" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));

			cellType = Grid.cellContent.block;

		break;


		case LevelElements.ENEMY_1: //VILLANO
			obj = (GameObject)Instantiate(Resources.Load("Characters/Villano" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));

			cellType = Grid.cellContent.villager;
			isDinamic = true;
			character = obj.GetComponentInChildren<Villano>();
		break;
		
			case LevelElements.ENEMY_2: //Paloma vertical
				obj = (GameObject)Instantiate(Resources.Load("Characters/Paloma_Vertical" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			break;

			case LevelElements.ENEMY_3: //Paloma hotizontal
				obj = (GameObject)Instantiate(Resources.Load("Characters/Paloma_Horizontal" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
				break;

		case LevelElements.FIRE_CANNON: //CANON DE FUEGO
			obj = (GameObject)Instantiate(Resources.Load("Objects/Canon_Right" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));

			cellType = Grid.cellContent.block;

		break;
		
		case LevelElements.FIRE_CANNON_DOWN: // CANON LLAMA
			obj = (GameObject)Instantiate(Resources.Load("Objects/Canon_Down" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			
			cellType = Grid.cellContent.block;

		break;
		
		case LevelElements.FIRE_CANNON_LEFT: // CANON LLAMA
			obj = (GameObject)Instantiate(Resources.Load("Objects/Canon_Left" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			
			cellType = Grid.cellContent.block;
			
		break;
		
		case LevelElements.FIRE_CANNON_UP: //CANON LLAMA
			obj = (GameObject)Instantiate(Resources.Load("Objects/Canon_Up" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			
			cellType = Grid.cellContent.block;
			
		break;


		case LevelElements.FLOOR_SWITCH_BLUE: //switch azul
			obj = (GameObject)Instantiate(Resources.Load("Blocks/KW_tierra3azul" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));

			ToggleBlock blueBlock = obj.GetComponentInChildren<ToggleBlock>();
			blueBlock.setGridHorizontalPos(i);
			blueBlock.setGridVerticalPos(j);
			m_blueBlocks.Add(blueBlock);
			
			m_hasSwitchBlocks = true;
		break;

		case LevelElements.FLOOR_SWITCH_RED: //switch rojo
			obj = (GameObject)Instantiate(Resources.Load("Blocks/KW_tierra3rojo" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			
			cellType = Grid.cellContent.block;

			ToggleBlock redBlock = obj.GetComponentInChildren<ToggleBlock>();
			redBlock.setGridHorizontalPos(i);
			redBlock.setGridVerticalPos(j);
			m_redBlocks.Add(redBlock);

			m_hasSwitchBlocks = true;
			break;

		case LevelElements.PICKUP_COIN: //MONEDA
			obj = (GameObject)Instantiate(Resources.Load("Objects/Coin" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
		break;

		case LevelElements.PICKUP_COIN_TEMP_A: //MONEDA TEMPORAL A
			obj = (GameObject)Instantiate(Resources.Load("Objects/Coin_Time_12seconds" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
		break;
		
		case LevelElements.PICKUP_COIN_TEMP_B: // MONEDA TEMPORAL B
			obj = (GameObject)Instantiate(Resources.Load("Objects/Coin_Time_9seconds" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
		break;
		
		case LevelElements.PICKUP_COIN_TEMP_C: //MONEDA TEMPORAL C
			obj = (GameObject)Instantiate(Resources.Load("Objects/Coin_Time_6seconds" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
		break;

		case LevelElements.STATIC_FINISH: //PUERTA
			obj = (GameObject)Instantiate(Resources.Load("Objects/Door" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			
			cellType = Grid.cellContent.door;
		break;

		case LevelElements.STATIC_GRAY: //SUELO

			cellType = Grid.cellContent.block;

			switch(m_world)
			{
			case 1:
				int aux = UnityEngine.Random.Range(1, 4);
				string namePath1 = "Blocks/KW_tierra1_" + aux + QualityManager.instance.getQualitySuffix();
				obj = (GameObject)Instantiate(Resources.Load(namePath1, typeof(GameObject)));
				break;
			case 2:
				string namePath2 = "Blocks/KW_tierra2_1" + QualityManager.instance.getQualitySuffix();
				obj = (GameObject)Instantiate(Resources.Load(namePath2, typeof(GameObject)));
				break;
			case 3:
				int aux2 = UnityEngine.Random.Range(1, 2);
				string namePath3 = "Blocks/KW_tierra3_" + aux2 + QualityManager.instance.getQualitySuffix();
				obj = (GameObject)Instantiate(Resources.Load(namePath3, typeof(GameObject)));
				break;
			case 4:
				int aux3 = UnityEngine.Random.Range(1, 2);
				string namePath4 = "Blocks/KW_tierra4_" + aux3 + QualityManager.instance.getQualitySuffix();
				obj = (GameObject)Instantiate(Resources.Load(namePath4, typeof(GameObject)));
				break;
			case 5:
				string namePath5 = "Blocks/KW_tierra5_1" + QualityManager.instance.getQualitySuffix();
				obj = (GameObject)Instantiate(Resources.Load(namePath5, typeof(GameObject)));
				break;
			case 6:
                string namePath6 = "Blocks/KW_tierra5_1" + QualityManager.instance.getQualitySuffix();
				obj = (GameObject)Instantiate(Resources.Load(namePath6, typeof(GameObject)));
				break;
			case 7:
				string namePath7 = "Blocks/KW_tierra7_2" + QualityManager.instance.getQualitySuffix();
				obj = (GameObject)Instantiate(Resources.Load(namePath7, typeof(GameObject)));
				break;
			case 8:
				int aux8 = UnityEngine.Random.Range(1, 3);
				string namePath8 = "Blocks/KW_tierra8_2" + QualityManager.instance.getQualitySuffix();
				obj = (GameObject)Instantiate(Resources.Load(namePath8, typeof(GameObject)));
				break;
			case 9:
				int aux9 = UnityEngine.Random.Range(1, 3);
				string namePath9 = "Blocks/KW_tierra1_" + aux9 + QualityManager.instance.getQualitySuffix();
				obj = (GameObject)Instantiate(Resources.Load(namePath9, typeof(GameObject)));
				break;
			}
		break;

		case LevelElements.STICKY:
			obj = (GameObject)Instantiate(Resources.Load("Characters/Pegajoso" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
		break;
		case LevelElements.TURN: //TORNADO - VORTEX
			obj = (GameObject)Instantiate(Resources.Load("Objects/Turn" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
		break;
		case LevelElements.PUNTAS: //---> [ PUNTAS ] <---
			obj = (GameObject)Instantiate(Resources.Load("Objects/Puntas" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			cellType = Grid.cellContent.block;
			break;
		case LevelElements.TIERRA: //--> TIERRA <---
			obj = (GameObject)Instantiate(Resources.Load("Objects/Tierra" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			cellType = Grid.cellContent.block;
			break;
		case LevelElements.PINCHOS: //--> PINCHOS <---
			obj = (GameObject)Instantiate(Resources.Load("Objects/Pinchos" + QualityManager.instance.getQualitySuffix(), typeof(GameObject)));
			cellType = Grid.cellContent.block;
			break;
		
		}

		//Track the object only if one has been created for this cell
		//es posible que no haya objetos creados, por lo que el objeto es nulo
		if(obj != null)
		{			
			Debug.Log("CLONANDO OBJETOS " +  element);
			
			GridCell gridCell;
			
			if(isDinamic)
			{
				gridCell = m_dinamicGrid.getCellGridPos(i,j);
			}
			else
			{
				gridCell = m_staticGrid.getCellGridPos(i,j);
			}
			
			gridCell.content = cellType;
			gridCell.character = character;
            Vector3 newPos = new Vector3(gridCell.scenePosX*pixelToRealPosRadio, gridCell.scenePosY*pixelToRealPosRadio);
			obj.transform.position = newPos;
			
			m_generatedActors.Add(obj);
		}
	}

	public Grid getGrid()
	{
		return m_staticGrid;
	}
	
	public Grid getDinamicGrid()
	{
		return m_dinamicGrid;
	}

	public bool isOutsideScreen(Vector3 position)
	{
		if(position.y > 2.7f || position.y < -2.7f || position.x > 2.2f || position.x < -2.2f)
		{
			return true;
		}

		return false;
	}

	public void ResetLevel()
	{
		iTween.Stop();
		
        //Avoid invoke switch Control on this level
		m_hasSwitchBlocks = false;

		TutorialManager.instance.forceCloseCurrentTutorial();

		// Remove all level elements
		foreach(GameObject actor in m_generatedActors)
		{
			if(actor != null)
			{
				Destroy(actor);
			}
		}
		m_generatedActors.Clear();

		// Clear grid info
		m_staticGrid.clearGridInfo();
		m_dinamicGrid.clearGridInfo();
		
		// Clear block list
		m_redBlocks.Clear();
		m_blueBlocks.Clear();
		
		// Reset all values
        GameManager.instance.setOrientation(GameManager.Orientation.portrait);
		m_coins = 0;
		m_activedDoors = 0;
		m_activedPlayers = 0;
		
		// Re-Generate the level
		GenerateLevel();
		System.GC.Collect();

		// Notify HUD change
		HudController.instance.onReset();
		showTutorial();

		m_levelEnded = false;

		m_levelTimer = 0.0f;
		m_levelMoves = 0;
	}
	
	/*GESTION DE HUD */
	public void gotCoin()
	{
		m_coins++;
		HudController.instance.addCoin();
	}
	
	public void addDoorActived()
	{
		m_activedDoors++;
		m_activedPlayers++;
	}

	//player call this
	public void removePlayerActived()
	{
		m_activedPlayers--;
		
		if(m_activedPlayers <= 0)
		{
			m_levelEnded = true;
		}
	}
	
	//Door call this
	public void removeDoorActived()
	{
		m_activedDoors--;
		
		if(m_activedDoors <= 0)
		{
			//nivel completado
			int newCoins = Mathf.Clamp(m_coins - ProfileData.instance.m_levelCoins[m_world-1, m_level-1], 0, 3);
			TallyController.instance.startTally(newCoins);

			if(m_level < levelsPerWorld)
			{
				ProfileData.instance.setLevelUnblocked(m_world-1, m_level);
			}

			ProfileData.instance.setLevelCoins(m_world-1, m_level-1, m_coins);
			
		}
	}

	public void skipLevel()
	{
		m_level++;
		
		m_continuedLevels++;

		if(m_continuedLevels % 5 == 0)
		{
			if(PlayHavenManager.Instance)
			{
				PlayHavenManager.Instance.ContentRequest("every5levels");
			}
		}

		if(m_level > levelsPerWorld)
		{
			HudController.instance.fadeAndGoWorlds();
		}
		else{
			ProfileData.instance.setLevelUnblocked(m_world-1, m_level-1);

			HudController.instance.fadeAndReset();
		}
	}

	public int getDoorNumber()
	{
		return m_activedDoors;
	}


	/* Gestion de cambios de picket*/
	public void activeToggleBlocks(bool isRed)
	{
		List<ToggleBlock> activedBlockList   = (isRed) ? m_redBlocks  : m_blueBlocks;
		List<ToggleBlock> deactivedBlockList = (isRed) ? m_blueBlocks : m_redBlocks;
		
		foreach(ToggleBlock block in activedBlockList)
		{
			block.activeBlock();
		}
		
		foreach(ToggleBlock block in deactivedBlockList)
		{
			block.deactiveBlock();
		}
	}

	public void showTutorial()
	{
		switch(m_world)
		{
		case 1:
			switch(m_level)
			{
			case 1:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Swip);
				break;
			case 2:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Magnet);
				break;
			case 3:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.BreakBlock);
				break;
			case 5:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Ascendor);
				break;
			case 6:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.CannonBalls);
				break;
			case 8:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Pillow);
				break;
			case 10:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Turns);
				break;
			case 11:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Skip);
				break;
			case 14:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.BreakBlock2);
				break;
			case 16:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.TimeObject);
				break;
			case 20:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Fork);
				break;
			case 23:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.BreakBlock3);
				break;
			}
			break;
		case 2:
			switch(m_level)
			{
			case 1:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Mindless);
				break;
			case 2:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Swip2);
				break;
			case 9:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Bomb);
				break;
			case 17:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.LevelCopy);
				break;
			}
			break;
		case 3:
			switch(m_level)
			{
			case 1:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Capucha);
				break;
			}
			break;
		case 4:
			switch(m_level)
			{
			case 1:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.WindowsRoom);
				break;
			}
			break;
		case 5:
			switch(m_level)
			{
			case 1:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Magnet2);
				break;
			}
			break;
		case 7:
			switch(m_level)
			{
			case 1:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Timer);
				break;
			case 6:
				TutorialManager.instance.showTutorial(TutorialManager.Tutorial.Hidden);
				break;
			}
			break;
		}
	}

	public int getRequiredMovements()
	{
		return LevelDefinitions.levelsData[m_world-1, m_level-1, 0];
	}
	
	public int getExecutedMovements()
	{
		return m_levelMoves;
	}
	
	public float getRequiredTime()
	{
		return LevelDefinitions.levelsData[m_world-1, m_level-1, 1]/1000.0f;
	}
	
	public float getExpendedTime()
	{
		return m_levelTimer;
	}
	
	public void addLevelMove()
	{
		m_levelMoves++;
	}

	void OnApplicationFocus(bool focusStatus)
	{
		if(focusStatus)
		{
			return;
		}

		if(m_levelEnded)
		{
			return;
		}

		if(GameManager.instance.isPaused())
		{
			return;
		}

		PauseController.instance.startPause();
	}
}

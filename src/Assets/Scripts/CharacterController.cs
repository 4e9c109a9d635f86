/*
 * Routes gestures from InputManager to the objects that react to them. Characters and rocks add
 * and remove themselves from two lists. Start subscribes handlers for tap and four swipe
 * directions, and each handler calls the matching method on every registered object. A left, right
 * or up swipe that moves at least one character counts as one level move in LevelManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterController : MonoBehaviour {

	public bool debug = false;
	public static CharacterController instance;

	private List<GameObject>				character = new List<GameObject>();
    private List<GameObject>              rocks = new List<GameObject>();

    /// <summary>
    /// Set to 1 by a tap and back to 0 by a successful left or right move; in this class it is read
    /// only by the tap log.
    /// </summary>
    public static int dedo = 0;

	// Use this for initialization
	void Start () {
		
		// Subscribing in Start, after Awake calls have run, relies on InputManager.instance being
		// set by then.
		InputManager.instance.onTapEvent += onTap;
		InputManager.instance.onSwipeEventUp += onSwipeUp;
		InputManager.instance.onSwipeEventDown += onSwipeDown;
		InputManager.instance.onSwipeEventLeft += onSwipeLeft;
		InputManager.instance.onSwipeEventRight += onSwipeRight;
	}


	void Awake(){
		instance = this;
	}

	// Update is called once per frame
	void Update () {

    }

    void onTap(Vector2 fingerPos)
    {
        dedo = 1;

        Debug.Log("tap ---" + dedo);
        if ( debug )
        {
            Debug.Log("TAAAP");
        }

        for (int i = 0; i < character.Count; i++)
        {
            character[i].GetComponent<Kermix>().tap(fingerPos);
        }

        for (int i = 0; i < rocks.Count; i++)
        {
            rocks[i].GetComponent<Rock>().tap(fingerPos);
        }
    }

    void onSwipeUp(float velocity)
    {
        bool executed = false;
        for (int i = 0; i < character.Count; i++)
        {
            // The bool |= does not short-circuit, so each character's jump runs even after another
            // one succeeded. executed ends true if any character succeeded, and the move counter
            // rises once per swipe, not once per character.
            executed |= character[i].GetComponent<Kermix>().jump();
        }
        if (executed)
        {
            LevelManager.instance.addLevelMove();
        }
        if ( debug )
        {
            Debug.Log("SwipeUp");
        }
    }

    void onSwipeDown(float velocity)
    {
        if ( debug )
        {
            Debug.Log("onSwipeDown");
        }
    }

    void onSwipeLeft(float velocity)
    {
        bool executed = false;
        if ( debug )
        {
            Debug.Log("onSwipeLeft");
        }

        if (character.Count > 0)
        {
            for (int i = 0; i < character.Count; i++)
            {
                executed |= character[i].GetComponent<Kermix>().moveLeft();
            }
        }
        if (executed)
        {
            LevelManager.instance.addLevelMove();
            dedo = 0;
        }
    }

    void onSwipeRight(float velocity)
    {
        bool executed = false;
        if ( debug )
        {
            Debug.Log("onSwipeRight");
        }

        if (character.Count > 0)
        {
            for (int i = 0; i < character.Count; i++)
            {
                executed |= character[i].GetComponent<Kermix>().moveRight();
            }
        }

        if (executed)
        {
            LevelManager.instance.addLevelMove();
            dedo = 0;
        }
    }

	/// <summary>
	/// Registering the same object twice makes it receive each gesture twice; List.Remove drops
	/// only one occurrence.
	/// </summary>
	public void RegisterCharacter(GameObject charObj){
		character.Add( charObj );
	}

	public void RemoveCharacter(GameObject charObj){
		character.Remove( charObj );
	}

    public void RegisterRock(GameObject obj)
    {
        rocks.Add(obj);
    }

    public void RemoveRock(GameObject obj)
    {
        rocks.Remove(obj);
    }
}

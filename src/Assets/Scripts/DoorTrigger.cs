/*
 * Shrinks the door's trigger to 0.1 by 0.1 units at Start and forwards every entering collider to
 * the parent Door.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour {
	private BoxCollider2D BoxColl;
	
	void Awake () {
		
	}
	// Use this for initialization
	void Start () {
		BoxColl = GetComponent<BoxCollider2D> ();
		BoxColl.size = new Vector2 (0.1f, 0.1f);
	}
	void update () {
		
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		transform.parent.GetComponent<Door> ().hitSomething (other.gameObject);
	}
}

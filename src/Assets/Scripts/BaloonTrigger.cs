/*
 * At Start, shrinks the trigger to 0.05 units square, centred 0.13 units up, and forwards each
 * entering collider to the parent Baloon.
 */
using UnityEngine;

public class BaloonTrigger : MonoBehaviour {
	private BoxCollider2D BoxColl;

	void Awake () {

	}
	// Use this for initialization
	void Start () {
		BoxColl = GetComponent<BoxCollider2D> ();
		BoxColl.size = new Vector2 (0.05f, 0.05f);
		BoxColl.center = new Vector2 (0f, 0.13f);
	}
	void update () {
		
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		transform.parent.GetComponent<Baloon> ().hitSomething (other.gameObject);

	}
}

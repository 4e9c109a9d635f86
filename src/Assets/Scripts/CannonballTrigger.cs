/*
 * Forwards each entering collider to the parent Cannonball's hitSomething.
 */
using UnityEngine;

public class CannonballTrigger : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		transform.parent.GetComponent<Cannonball> ().hitSomething (other.gameObject);
	}
}

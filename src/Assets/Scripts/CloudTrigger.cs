/*
 * Forwards both entering and continued overlaps to the parent Cloud, so pickup and breaking are
 * rechecked every physics step.
 */
using UnityEngine;

public class CloudTrigger : MonoBehaviour {
	
	void OnTriggerEnter2D(Collider2D other) {
		transform.parent.GetComponent<Cloud> ().hitSomething (other.gameObject);
	}
	void OnTriggerStay2D(Collider2D other)
	{
		transform.parent.GetComponent<Cloud> ().hitSomething (other.gameObject);
	}

}

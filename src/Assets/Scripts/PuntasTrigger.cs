/*
 * Sets the spike trigger box to 0.32 by 0.2 units at Start and forwards entering colliders to the
 * parent Puntas.
 */
using UnityEngine;

public class PuntasTrigger : MonoBehaviour {
	private BoxCollider2D BoxColl;

	// Use this for initialization
	void Start () {
		BoxColl = GetComponent<BoxCollider2D> ();
		BoxColl.size = new Vector2 (0.32f, 0.2f);
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		transform.parent.GetComponent<Puntas>().tocarAlgo( other.gameObject );
	}
}

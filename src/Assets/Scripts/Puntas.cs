/*
 * Kills the player on contact only when the player's root is below the spikes, passing the
 * direction from spikes to player.
 */
using UnityEngine;

public class Puntas : MonoBehaviour {
	
	public void tocarAlgo (GameObject collidedObject){
		if (collidedObject.CompareTag ("Kermix")) {
			Transform parent = collidedObject.transform.parent;

			Vector3 hitDir = new Vector3();
			hitDir = parent.position - transform.position;
			if ( parent.position.y < transform.position.y ) {
				parent.GetComponent<Kermix>().dieByHit(hitDir);
			}
		}
	}
}

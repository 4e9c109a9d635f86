/*
 * A balloon pickup: when the player or a rock touches it and is not already on a balloon, it gives
 * them one and destroys itself. The Kermix or Rock component is read from the touched collider's
 * parent.
 */
using UnityEngine;

public class Baloon : MonoBehaviour {
	public void hitSomething(GameObject collidedObject) {
		if ( collidedObject.CompareTag("Kermix" )) {
			Debug.Log("Script del blogo: Tocando al kermix player");
			Kermix script = collidedObject.transform.parent.GetComponent<Kermix>(); 

			if ( script.isOnBalloon() == false ) {
				script.takeBalloon();
				Destroy(this.gameObject);
			}
		} else if ( collidedObject.CompareTag("Rock") ) {

			Rock script = collidedObject.transform.parent.GetComponent<Rock>();

			if ( script.isOnBalloon() == false ) {
				script.takeBalloon();
				Destroy(this.gameObject);
			}
		}
	}
}

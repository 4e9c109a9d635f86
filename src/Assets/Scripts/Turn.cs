/*
 * When a collider enters, tells the Paloma on its parent, if there is one, to turn; other objects
 * are ignored.
 */
using UnityEngine;

public class Turn : MonoBehaviour {
	private void OnTriggerEnter2D(Collider2D other) 
    {
        if (other.transform.parent != null)
        {
            Paloma paloma = other.transform.parent.GetComponent<Paloma>();
            if (paloma != null)
            {
                paloma.turn();
            }
        }
	}
}

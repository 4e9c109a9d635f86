/*
 * Destroys its own GameObject one second after it starts receiving updates.
 */
using UnityEngine;

public class BalloonPop : MonoBehaviour {

	static private float s_destroyTime = 1.0f;
	private float m_destroyTimer;

	void Update () {

		m_destroyTimer += Time.deltaTime;

		if ( m_destroyTimer >= s_destroyTime ) {
		
			Destroy(this.gameObject);		

		}

	}
}

/*
 * An exit door that counts itself with LevelManager at Start. When the player enters, it tells the
 * player, plays its animation and disables its collider so it fires only once. After 1.5 seconds
 * it releases its count, fading out only when getDoorNumber reports more than one.
 */
using UnityEngine;

public class Door : MonoBehaviour {
	public Animator m_myAnimator;

	static private float s_timeBeforeFade = 1.5f;
	private bool m_doorActived;
	private float m_activedTimer;

	void Start () {
		LevelManager.instance.addDoorActived();
	}

	void Update() {
		float deltaTime = Time.deltaTime;

		if ( m_doorActived ) {
			m_activedTimer += deltaTime;

			if ( m_activedTimer >= s_timeBeforeFade ) {

				if ( LevelManager.instance.getDoorNumber() > 1 ) {
					iTween.FadeTo(gameObject, 0, 0.5f);
				}
				LevelManager.instance.removeDoorActived();
				m_doorActived = false;
			}
		}
	}
	
	public void hitSomething(GameObject collidedObject) {
		if ( collidedObject.CompareTag("Kermix" )) {
			Transform parent = collidedObject.transform.parent; 

			parent.GetComponent<Kermix>().touchDoor(transform.position);

			m_myAnimator.SetTrigger("EnterDoor");

			m_doorActived = true;

			//Desactiva el collider
			GetComponentInChildren<BoxCollider2D>().enabled = false;

			LevelManager.instance.removePlayerActived();
		}
	}
}

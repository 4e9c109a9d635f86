/*
 * On screens whose width divided by height is at most 0.625, sets the attached camera's
 * orthographic size once at start.
 */
using UnityEngine;

public class CameraScaleHandler : MonoBehaviour {
	
	public float m_cameraSize9to16 = 2.9f;
	
	
	// Use this for initialization
	void Start () {
		float aspectRatio = (float)Screen.width/(float)Screen.height;
		if( aspectRatio <= 0.625f )
		{
			gameObject.GetComponent<Camera>().orthographicSize = m_cameraSize9to16;
		}
	}
}

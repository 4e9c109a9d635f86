/*
 * Starts a Flurry analytics session on Start using the Android key.
 */
using UnityEngine;

public class FlurryInitializer : MonoBehaviour {

    public string m_iosKey;
    public string m_androidKey;

	// Use this for initialization
	void Start () {
	
        FlurryAndroid.onStartSession(m_androidKey, false, false);

	}
	

}

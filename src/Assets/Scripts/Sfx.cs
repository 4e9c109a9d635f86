/*
 * Unregisters its one-shot AudioSource from SoundManager when destroyed, so muting skips sources
 * that are gone.
 */
using UnityEngine;

public class Sfx : MonoBehaviour {

	public AudioSource m_mySource;

	void OnDestroy()
	{
		SoundManager.instance.removeSfx( m_mySource );
	}
}

/*
 * Toggles music mute from a button, keeping the mute icon, the on-sprite, the sound manager and
 * the saved profile flag in step.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour
{
	public GameObject m_mute;
	bool muted ;

	public UI2DSprite onSpriteMusic ;	
	
	void Start() 
	{
		m_mute.SetActive(ProfileData.instance.m_muteMusic);
		onSpriteMusic.enabled = !ProfileData.instance.m_muteMusic;
	}
	
	public void onClick()
	{
		SoundManager.instance.playClickSound();
			
		// Inverting the saved flag makes each click flip the state.
		muted = !ProfileData.instance.m_muteMusic;
		SoundManager.instance.muteMusic(muted);
		m_mute.SetActive(muted);
		onSpriteMusic.enabled = ( muted ) ? false : true  ;
		
		ProfileData.instance.setMuteMusic(muted);
	}
}

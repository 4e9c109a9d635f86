using UnityEngine;

public class SoundButton : MonoBehaviour
{
	public GameObject m_mute;
	bool muted;

	public UI2DSprite onSpriteSound;
	
	void Start() 
	{
		m_mute.SetActive(ProfileData.instance.m_muteSound);
		onSpriteSound.enabled = !ProfileData.instance.m_muteSound;
	}
	
	public void onClick()
	{
		SoundManager.instance.playClickSound();
		
		// The new state flips the saved profile flag rather than the local field, so it always
		// follows the profile.
		muted = !ProfileData.instance.m_muteSound;
		SoundManager.instance.muteSfx(muted);
		m_mute.SetActive(muted);
		onSpriteSound.enabled = ( muted ) ? false : true  ;
		
		ProfileData.instance.setMuteSound(muted);
	}
}

/*
 * A persistent singleton that plays looping background music and short one-shot effects. Each
 * effect gets its own temporary GameObject with an AudioSource and an Sfx component. The source is
 * tracked in m_sfx until Sfx removes it on destruction, so muteSfx can reach effects that are
 * still playing. The mute flags change stored volumes that later sounds also use.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	public enum MusicTypes {
		mainMenu = 0,
		intro,
		game,
		none
	};

	static private float s_maxMusicVolume = 0.2f;
	static private float s_maxSfxVolume = 1.0f;

	public static SoundManager instance; //this manager is a singleton

	private MusicTypes m_currentMusicType = MusicTypes.none;
	private AudioSource m_music;

	private float m_musicVolume = s_maxMusicVolume;
	private float m_sfxVolume = s_maxSfxVolume;

	public AudioClip[] musics;

	private List<AudioSource> m_sfx;

	private AudioClip m_lastClip;
	private float m_lastClipTime;

	public AudioClip m_clickSound;

	void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);

			m_sfx = new List<AudioSource>();
		} else {
			// Any later copy disables itself, leaving the first instance in charge.
			gameObject.SetActive( false );
		}
	}

	public void playMusic( MusicTypes type )
	{
		if( m_currentMusicType == type ) {
			return;
		}

		if( m_music != null ) {
			Destroy( m_music );
			m_music = null;
		}

		m_currentMusicType = type;
		m_music = ( AudioSource ) gameObject.AddComponent( typeof( AudioSource ) );
		// The clip is picked by the enum's integer value, so game selects musics[2].
		m_music.clip = musics[( int ) type];
		m_music.volume = m_musicVolume;
		m_music.loop = true;
		m_music.Play();
	}

	public void playSfx(AudioClip clip) {

		// The same clip requested again within 0.2 seconds of real time is dropped; using real
		// time keeps this check working when timeScale changes.
		if ( m_lastClip == clip && Time.realtimeSinceStartup - m_lastClipTime < 0.2f ) {
			return;
		}

		m_lastClipTime = Time.realtimeSinceStartup;
		m_lastClip = clip;

		GameObject oneShot = new GameObject("One shot audio");
		oneShot.transform.position = gameObject.transform.position;

		AudioSource source = oneShot.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = m_sfxVolume;
		source.Play ();

		Sfx script = oneShot.AddComponent<Sfx>();
		script.m_mySource = source;

		m_sfx.Add(source);

		//Lo he multiplicado por el timescle...
		Destroy(oneShot, (clip.length*Time.timeScale) );
	}

	public void muteMusic( bool mute )
	{
		if( mute ) {
			m_musicVolume = 0;
		} else {
			m_musicVolume = s_maxMusicVolume;
		}

		if( m_music != null ) {
			m_music.volume = m_musicVolume;
		}
	}

	public void muteSfx( bool mute )
	{
		if( mute ) {
			m_sfxVolume = 0;
		} else {
			m_sfxVolume = s_maxSfxVolume;
		}

		foreach(AudioSource source in m_sfx) {
			source.volume = m_sfxVolume;
		}
	}

	public void removeSfx( AudioSource audioSource )
	{
		m_sfx.Remove( audioSource );
	}

	public void playClickSound()
	{
		instance.playSfx( m_clickSound );
	}
}

/*
 * Loads the quality-specific main scene in the background and shows its progress on a bar. Once
 * loading is done, it fades a texture in over 0.2 seconds and then switches to that scene.
 */
using UnityEngine;

public class CargandoController : MonoBehaviour {
	private AsyncOperation m_async;
	public UIProgressBar m_progressBar;
	public UITexture m_fadeTexture;
	
	private bool m_isLoading = true;

	// Use this for initialization
	void Start () {
		Debug.Log("Start the splash prefab !!!!!");
		
		string mainMenuPath = "main" + QualityManager.instance.getQualitySuffix();
		m_async = Application.LoadLevelAsync(mainMenuPath);
		// While activation is held back, Unity's progress stops at 0.9, so Update treats 0.9 as
		// finished.
		m_async.allowSceneActivation = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Debug.Log("Update function splash prefab");
		if(!m_isLoading)
		{
			return;
		}

		m_progressBar.value = m_async.progress;
		Debug.Log("async progress " + m_async.progress);

		if(m_async.progress >= 0.9f)
		{
			// Cleared before the tween starts so the fade is started only once; later frames
			// return early.
			m_isLoading = false;
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "easetype", "linear", "onupdate", "setFadeAlpha", "oncomplete", "showMainMenu"));
		} 
		
	}

	void showMainMenu()
	{
		Debug.Log("async complete");
		m_async.allowSceneActivation = true;

		string mainMenuPath = "main" + QualityManager.instance.getQualitySuffix();
		Application.LoadLevel(mainMenuPath);
	}

	public void setFadeAlpha(float newAlpha)
	{
		m_fadeTexture.alpha = newAlpha;
	}
}

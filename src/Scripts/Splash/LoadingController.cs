/*
 * Fills the splash progress bar over two seconds, then fades a texture in over half a second and
 * loads the quality-specific main scene.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
	public UIProgressBar m_progressBar;
	public UITexture m_fadeTexture;

	float m_timer = 0.0f;
	bool m_isLoading = true;
	
	void Start()
	{
	}
	
	void Update()
	{
		Debug.Log("Update function splash prefab");
		if(!m_isLoading)
			return;

		m_timer += Time.deltaTime;
		if(m_timer < 2.0f) {
			// The fill is linear: at 1.0 s the bar reads 0.5.
			m_progressBar.value = m_timer / 2.0f;
		} else {
			m_progressBar.value = 1.0f;
			// Clearing the flag stops Update, so the fade is started only once.
			m_isLoading = false;
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "easetype", "linear", "onupdate", "setFadeAlpha", "oncomplete", "showMainMenu"));
		}
	}

	void showMainMenu()
	{
		Debug.Log("async complete splash");

		string levelName = "main" + QualityManager.instance.getQualitySuffix();
		Application.LoadLevel(levelName);
	}

	public void setFadeAlpha(float newAlpha)
	{
		m_fadeTexture.alpha = newAlpha;
	}
}

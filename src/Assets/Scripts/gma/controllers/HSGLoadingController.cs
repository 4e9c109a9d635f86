/*
 * Fills a splash progress bar over two seconds of frame time. It then fades the cover texture to
 * opaque over 0.5 s and loads the Splash scene from the tween's completion callback.
 */
using UnityEngine;

public class HSGLoadingController : MonoBehaviour {

    public UIProgressBar m_progressBar;
    public UITexture m_fadeTexture;

    private float m_timer = 0.0f;
    private bool m_isLoading = true;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
       
        Debug.Log("Update function HSG_Splash prefab");

        // Cleared once the bar fills, so the fade tween is started only once.
        if (!m_isLoading) { 

            return;
        } 

        m_timer += Time.deltaTime;

        if (m_timer < 2.0f) {
            // Linear fill: at 1 s the bar shows 0.5.
            m_progressBar.value = m_timer / 2.0f;
        } else { 
            m_progressBar.value = 1.0f;
            m_isLoading = false;
            iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f, 
                "easetype", "linear", "onupdate", "setFadeAlpha",
                "oncomplete", "showMainMenu"));
            
        }
	}

    private void showMainMenu() { 
        Debug.Log("async complete HSG_Splash");
        string levelStr = "Splash";
        Application.LoadLevel(levelStr);
        
    }

    public void setFadeAlpha(float newAlpha) { 
        
        m_fadeTexture.alpha = newAlpha;
         
    }

}

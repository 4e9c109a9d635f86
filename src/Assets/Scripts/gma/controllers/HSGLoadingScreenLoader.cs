/*
 * Instantiates the splash prefab from Resources at the path carrying the current quality suffix.
 */
using UnityEngine;

public class HSGLoadingScreenLoader : MonoBehaviour {

    void Start() {
        Debug.Log("Iniciando el splash !!!!!");
        string levelStr = "Scenes/HSG_Splash" + QualityManager.instance.getQualitySuffix ();
        Instantiate(Resources.Load(levelStr, typeof(GameObject)));

    }
}

/*
 * Instantiates the in-game GUI prefab from Resources for the current quality suffix.
 */
using UnityEngine;

public class IngameGuiLoader : MonoBehaviour {

    void Start() {
        string levelStr = "Scenes/IngameGUI" + QualityManager.instance.getQualitySuffix ();
        Instantiate(Resources.Load(levelStr, typeof(GameObject)));

    }

}

/*
 * Instantiates the splash prefab from Resources, choosing the variant by the quality suffix.
 */
using UnityEngine;

public class LoadingScreenLoader : MonoBehaviour
{
	void Start()
	{
        Debug.Log("Iniciando el splash !!!!!");
		string m_artName = "Scenes/Splash" + QualityManager.instance.getQualitySuffix();
		Instantiate(Resources.Load(m_artName, typeof(GameObject)));
	}
}

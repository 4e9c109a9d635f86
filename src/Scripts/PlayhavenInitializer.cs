/*
 * Switches on the assigned manager object as soon as this component wakes.
 */
using UnityEngine;

public class PlayhavenInitializer : MonoBehaviour
{
	
	public GameObject m_playhavenManager;
	
	void Awake()
	{
		m_playhavenManager.SetActive(true);
	}
}

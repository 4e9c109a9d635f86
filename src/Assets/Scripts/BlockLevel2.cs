using UnityEngine;

/// <summary>
/// Holds no state and does nothing at runtime.
/// </summary>
public class BlockLevel2 : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}
}

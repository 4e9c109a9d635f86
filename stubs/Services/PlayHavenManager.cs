// Stand-in for the PlayHaven (Upsight) promotions service: the manager is its Instance while active,
// and prints each content request (a placement shown).
using UnityEngine;

public class PlayHavenManager : MonoBehaviour {
	public static PlayHavenManager Instance { get; private set; }

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		if (Instance == this) {
			Instance = null;
		}
	}

	public void ContentRequest(string placement) {
		Engine.Print("PlayHaven: content request " + placement);
	}
}

using UnityEngine;

/// <summary>
/// Per-tutorial settings read by TutorialManager; m_closeType names the event that dismisses it.
/// </summary>
public class Tutorial : MonoBehaviour {
	public enum CloseType
	{
		Time = 0,
		Move,
		Jump,
		PushRock,
		PickBalloon,
		PopBalloon,
		StandCloud,
		SwitchPressed,
		ChangeGravity,
		CoinTimer,
	};
	public CloseType m_closeType;

	public bool m_showNextTutorialOnEnd; //true: Show after current tutorial ends. false: Hide all tutorials
}

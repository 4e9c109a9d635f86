// Stand-in for NGUI (Tasharen's UI plug-in): the base of every drawn widget, keeping its alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	float m_alpha = 1f;

	public float alpha {
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}
}

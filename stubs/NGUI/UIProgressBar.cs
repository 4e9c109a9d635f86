// Stand-in for NGUI (Tasharen's UI plug-in): a progress bar whose value runs from 0 to 1.
public class UIProgressBar : UIWidget {
	float m_value;

	public float value {
		get { return m_value; }
		set { m_value = UnityEngine.Mathf.Clamp01(value); }
	}
}

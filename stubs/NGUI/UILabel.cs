// Stand-in for NGUI (Tasharen's UI plug-in): a text widget; the host shows its text.
public class UILabel : UIWidget {
	string m_text = "";

	public string text {
		get { return m_text; }
		set { m_text = value ?? ""; }
	}
}

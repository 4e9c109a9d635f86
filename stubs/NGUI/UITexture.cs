// Stand-in for NGUI (Tasharen's UI plug-in): a widget drawing a texture (art is blank, so only its alpha is kept).
public class UITexture : UIWidget {
}

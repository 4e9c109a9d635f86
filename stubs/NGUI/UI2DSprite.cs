// Stand-in for NGUI (Tasharen's UI plug-in): a widget drawing a Unity 2D sprite (art is blank; it is shown while enabled).
public class UI2DSprite : UIWidget {
}

// Stand-in for the Android display-metrics plug-in: the device's pixel size is the host's screen.
using UnityEngine;

public static class DisplayMetricsAndroid {
	public static int WidthPixels { get { return Screen.width; } }
	public static int HeightPixels { get { return Screen.height; } }
}

// Stand-in for the NGUI user-interface kit: the widgets' state (labels, sprites, the root's scale) and
// the camera's selected button. Nothing is drawn; the host prints what a screen would show.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public float pixelSizeAdjustment = 1f;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1f;
}

public class UICamera : MonoBehaviour
{
	public static GameObject selectedObject;
}

public static class RealTime
{
	// The frame's time, whatever the time scale.
	public static float deltaTime { get; internal set; }
}

// Stand-in for the NGUI widgets the game's scripts touch: plain holders of what a widget shows.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour {
	public string spriteName = string.Empty;
}

public class UIButton : MonoBehaviour {
	// The button being clicked, set by the host while it delivers the click.
	public static UIButton current;
	public bool isEnabled = true;
}

public class UISlider : MonoBehaviour {
	public float value = 1.0f;
}

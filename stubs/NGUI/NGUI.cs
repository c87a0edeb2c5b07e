// Stand-in for the NGUI widgets the game uses: plain state, nothing drawn. The host delivers taps as NGUI does:
// OnPress(true), OnPress(false), then OnClick, and none to a disabled UIButton.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	// What the scene wires to a click (NGUI's On Click list).
	public System.Action onClick;

	void OnClick()
	{
		if (onClick != null)
			onClick();
	}
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1;
	public Color color = new Color(1, 1, 1);
}

public class UIPanel : MonoBehaviour { }

public class UIPlaySound : MonoBehaviour
{
	public float volume = 1;
}

// Marks the object that holds the UI's Camera.
public class UICamera : MonoBehaviour { }

// Stand-in for the NGUI user-interface package: the widgets, panels and controls the scripts use, with no drawing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
	/// <summary>
	/// MakePixelPerfect does nothing in this stub, while NGUI resizes the widget to the pixel size
	/// of its sprite or texture.
	/// </summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName;
}
public class UISlicedSprite : UISprite { }
public class UIFilledSprite : UISprite {
	public float fillAmount = 1;
}

public class UITexture : UIWidget {
	public Material material;
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1;
	/// <summary>
	/// Refresh does nothing here, while NGUI rebuilds the panel's draw calls at once.
	/// </summary>
	public void Refresh() { }
}

public class UIDraggablePanel : MonoBehaviour {
	public Vector3 currentMomentum;
}

/// <summary>A slider: sliderValue between 0 and 1; a change is sent to eventReceiver's functionName.</summary>
public class UISlider : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float value = 1;
	public float sliderValue {
		get { return value; }
		set {
			this.value = Mathf.Clamp01(value);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, this.value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>A checkbox: a change is sent to eventReceiver's functionName.</summary>
public class UICheckbox : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	bool value = true;
	public bool isChecked {
		get { return value; }
		set {
			this.value = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIPopupList : MonoBehaviour {
	public List<string> items = new List<string>();
	public string selection;
}

public class UIImageButton : MonoBehaviour {
	public string normalSprite, hoverSprite, pressedSprite;
}

public class UICamera : MonoBehaviour {
	public enum ClickNotification { None, Always, BasedOnDelta }
	public class MouseOrTouch {
		public ClickNotification clickNotification = ClickNotification.Always;
	}
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

public static class NGUITools {
	public static float soundVolume = 1;
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

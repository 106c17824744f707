// Stand-in for NGUI's controls (UIButton, UIImageButton, UIButtonMessage, UIToggle, UISlider, UIInput): the host delivers a click as an OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
	public Color defaultColor = Color.white;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled { get => enabled && mEnabled; set => mEnabled = value; }
	bool mEnabled = true;

	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }

	// A disabled button has no collider in NGUI, so its object gets no clicks at all.
	internal static bool Clickable(GameObject go)
	{
		UIButton b = go.GetComponent<UIButton>();
		UIImageButton ib = go.GetComponent<UIImageButton>();
		return (b == null || b.isEnabled) && (ib == null || ib.isEnabled);
	}
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
	public bool isEnabled { get; set; } = true;
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName) || !UIButton.Clickable(gameObject)) return;
		GameObject t = target != null ? target : gameObject;
		t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;
	public bool value
	{
		get => mValue;
		set { if (mValue == value) return; mValue = value; EventDelegate.Execute(onChange); }
	}

	void OnClick() { if (enabled && UIButton.Clickable(gameObject)) value = !value; }
}

public class UISlider : MonoBehaviour
{
	public float value;
	public float sliderValue { get => value; set => this.value = value; }
}

public class UIInput : MonoBehaviour
{
	public string value = "";

	void OnInput(string input) => value += input;	// typed text (UICamera's message to the selected input)
}

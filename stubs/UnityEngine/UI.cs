// Stand-in for UnityEngine.UI and UnityEngine.Events: the UI components keep their state (text, sprite,
// fill, interactable, value) for the game, the host's `show` and the tests. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 a);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction a) { calls.Add (a); }
		public void RemoveListener (UnityAction a) { calls.Remove (a); }
		public void RemoveAllListeners () { calls.Clear (); }
		public void Invoke () { foreach (UnityAction a in calls.ToArray ()) a (); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> a) { calls.Add (a); }
		public void RemoveListener (UnityAction<T0> a) { calls.Remove (a); }
		public void RemoveAllListeners () { calls.Clear (); }
		public void Invoke (T0 v) { foreach (UnityAction<T0> a in calls.ToArray ()) a (v); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class MaskableGraphic : Graphic { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public Font font;
		public TextAnchor alignment;
		public FontStyle fontStyle;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Sprite overrideSprite;
		public float fillAmount = 1;
		public bool preserveAspect;
		public Type type;
		public void SetNativeSize () { }
	}

	public class RawImage : MaskableGraphic { public Texture texture; }

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return GetComponent<Image> (); } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public bool isOn;
		public ToggleEvent onValueChanged = new ToggleEvent ();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public float minValue, maxValue = 1;
		public bool wholeNumbers;
		float value_;
		public SliderEvent onValueChanged = new SliderEvent ();
		public float value { get { return value_; } set { value_ = Mathf.Clamp (value, minValue, maxValue); } }
		public float normalizedValue { get { return maxValue > minValue ? (value_ - minValue) / (maxValue - minValue) : 0; } }
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public string text = "";
		public int characterLimit;
		public Text textComponent;
		public SubmitEvent onEndEdit = new SubmitEvent ();
		public SubmitEvent onValueChanged = new SubmitEvent ();
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
		public float verticalNormalizedPosition = 1, horizontalNormalizedPosition;
		public Vector2 normalizedPosition;
		public bool vertical = true, horizontal;
	}

	public class Mask : Behaviour { }
	public class Outline : Behaviour { public Color effectColor; }
	public class Shadow : Behaviour { public Color effectColor; }
	public class LayoutElement : Behaviour { }
	public class ContentSizeFitter : Behaviour { }
	public class GridLayoutGroup : Behaviour { }
	public class HorizontalLayoutGroup : Behaviour { }
	public class VerticalLayoutGroup : Behaviour { }
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true;
	}
}

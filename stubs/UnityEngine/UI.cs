// Stand-in for UnityEngine.UI and UnityEngine.Events: the UI components keep their state (text, sprite,
// fill, interactable, value) for the game, the host's `show` and the tests. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0> (T0 a);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();
		public void Invoke (T0 v) { foreach (UnityAction<T0> a in calls.ToArray ()) a (v); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour { }

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image> (); } }
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1;
		float value_;
		public float value { get { return value_; } set { value_ = Mathf.Clamp (value, minValue, maxValue); } }
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public string text = "";
		public SubmitEvent onValueChanged = new SubmitEvent ();
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour { }
}

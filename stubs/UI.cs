// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and the event
// system's raycast (UnityEngine.EventSystems): the widgets keep their state; a tap is the host
// invoking a Button.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		List<Action> listeners = new List<Action>();

		public void AddListener(Action call) { listeners.Add(call); }

		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}

	public class UnityEvent<T>
	{
		List<Action<T>> listeners = new List<Action<T>>();

		public void AddListener(Action<T> call) { listeners.Add(call); }

		public void Invoke(T value) { foreach (var l in listeners.ToArray()) l(value); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		/// <summary>False when a raycast filter on this object or a parent turns the point down.</summary>
		public bool Raycast(Vector2 sp, Camera eventCamera)
		{
			for (var t = transform; t != null; t = t.parent)
				foreach (var c in t.gameObject.components)
					if (c is ICanvasRaycastFilter f && c is Behaviour b && b.enabled && !f.IsRaycastLocationValid(sp, eventCamera)) return false;
			return true;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		UnityEvent on_click = new UnityEvent();

		public bool interactable = true;

		public UnityEvent onClick { get { return on_click; } }
	}

	public class Slider : Behaviour
	{
		UnityEvent<float> on_value_changed = new UnityEvent<float>();
		float slider_value;

		public UnityEvent<float> onValueChanged { get { return on_value_changed; } }

		public float value
		{
			get { return slider_value; }
			set
			{
				value = Mathf.Clamp(value, 0, 1);
				if (value == slider_value) return;
				slider_value = value;
				on_value_changed.Invoke(value);
			}
		}
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.EventSystems
{
	public static class EventSystem
	{
		/// <summary>The active graphics a tap at this point reaches, front (last drawn) first.</summary>
		public static List<Graphic> RaycastAll(Vector2 point)
		{
			var hits = new List<Graphic>();
			foreach (var root in Engine.Roots) Collect(root.transform, point, hits);
			hits.Reverse();
			return hits;
		}

		static void Collect(Transform t, Vector2 point, List<Graphic> hits)
		{
			if (!t.gameObject.activeSelf) return;
			var g = t.GetComponent<Graphic>();
			if (g != null && g.enabled && g.Raycast(point, null)) hits.Add(g);
			foreach (var child in t.children) Collect(child, point, hits);
		}
	}
}

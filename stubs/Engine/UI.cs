// Stand-in for Unity's UI (UnityEngine.UI) and UnityEvent: Text, Image, Button with its onClick
// listeners, Slider. They hold their values; the console player prints them for `show` and clicks
// the buttons. Listeners set up in a scene (persistent ones) follow the object when it is cloned.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		// Listeners wired in the scene: copied, with their targets, when the object is cloned.
		public List<Object> mPersistentTargets = new List<Object>();
		public List<string> mPersistentMethods = new List<string>();
		public List<object> mPersistentArgs = new List<object>();
		[NonSerialized] public List<UnityAction> mListeners = new List<UnityAction>();

		/// <summary>As a listener set in the editor: the target's method called by name, with its one argument if given.</summary>
		public void AddPersistentListener(Object target, string method, object arg = null) { mPersistentTargets.Add(target); mPersistentMethods.Add(method); mPersistentArgs.Add(arg); }
		public void AddListener(UnityAction call) { (mListeners ??= new List<UnityAction>()).Add(call); }
		public void Invoke()
		{
			for (int i = 0; i < mPersistentTargets.Count; i++)
				if (mPersistentTargets[i] is Component c && c) Engine.Call(c, mPersistentMethods[i], mPersistentArgs[i]);
			foreach (UnityAction a in (mListeners ?? new List<UnityAction>()).ToArray())
			{
				try { a(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	public class UnityEvent : UnityEventBase { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image => targetGraphic as Image ?? GetComponent<Image>();
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>A tap on the button: the engine's event system calls this on pointer up.</summary>
		public bool Press()
		{
			if (!isActiveAndEnabled || !interactable) return false;
			onClick.Invoke();
			return true;
		}
	}

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1f;
		float mValue;
		public float value { get { return mValue; } set { mValue = System.Math.Clamp(value, minValue, System.Math.Max(minValue, maxValue)); } }
	}
}

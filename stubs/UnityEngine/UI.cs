// Unity engine stand-in: UnityEvent (with the stand-in's persistent listeners, as a scene's OnClick lists) and the UI
// components the scripts use: Graphic, Text, Image, RawImage, Selectable, Button, InputField, Slider, ScrollRect.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public abstract class UnityEventBase
	{
		class Persistent { public Object target; public string method; public object arg; }
		List<Persistent> persistent = new List<Persistent> ();

		/// <summary>Stand-in only: the wiring a scene file holds; calls target's method (private ones too) by name.</summary>
		public void AddPersistentListener (Object target, string method, object arg = null)
		{
			persistent.Add (new Persistent { target = target, method = method, arg = arg });
		}

		protected void InvokePersistent (object eventArg, bool hasEventArg)
		{
			foreach (var p in persistent.ToArray ()) {
				if (!p.target)
					continue;
				var arg = p.arg ?? (hasEventArg ? eventArg : null);
				var m = Engine.Method (p.target.GetType (), p.method, arg != null);
				if (m == null)
					Debug.LogError ("Missing method " + p.method + " on " + p.target);
				else
					Engine.Call (p.target, m, arg);
			}
		}
		protected static void Run (Action a) { Engine.Guard (a); }

		/// <summary>Instantiate's copy: the persistent calls, targets remapped; runtime listeners are not copied.</summary>
		internal UnityEventBase Clone (Func<Object, Object> remap)
		{
			var e = (UnityEventBase)MemberwiseClone ();
			e.persistent = persistent.ConvertAll (p => new Persistent { target = remap (p.target), method = p.method, arg = p.arg });
			e.ClearRuntime ();
			return e;
		}
		internal abstract void ClearRuntime ();
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) { calls.Add (call); }
		public void RemoveListener (UnityAction call) { calls.Remove (call); }
		internal override void ClearRuntime () { calls = new List<UnityAction> (); }
		public void Invoke ()
		{
			InvokePersistent (null, false);
			foreach (var c in calls.ToArray ())
				Run (() => c ());
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> call) { calls.Add (call); }
		public void RemoveListener (UnityAction<T0> call) { calls.Remove (call); }
		internal override void ClearRuntime () { calls = new List<UnityAction<T0>> (); }
		public void Invoke (T0 arg0)
		{
			InvokePersistent (arg0, true);
			foreach (var c in calls.ToArray ())
				Run (() => c (arg0));
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent (typeof (CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;
		[NonSerialized] Action fade;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer> () ?? gameObject.AddComponent<CanvasRenderer> (); } }

		/// <summary>Fades the renderer's alpha (not color) over duration seconds of the engine's clock.</summary>
		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale)
		{
			var r = canvasRenderer;
			// ignoreTimeScale is ignored here, and the fade always runs on Time.time; Unity uses
			// unscaled time when the flag is set.
			float from = r.GetAlpha (), start = Time.time;
			if (fade != null)
				Engine.Tick -= fade;
			Action step = null;
			fade = step = () => {
				float t = duration <= 0 ? 1 : (Time.time - start) / duration;
				r.SetAlpha (t >= 1 || !this ? alpha : Mathf.Lerp (from, alpha, t));
				if (t >= 1 || !this) {
					Engine.Tick -= step;
					if (fade == step)
						fade = null;
				}
			};
			if (duration <= 0)
				step ();
			else
				Engine.Tick += step;
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		float m_FillAmount = 1;
		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01 (value); } }
		public void SetNativeSize ()
		{
			if (sprite != null)
				rectTransform.sizeDelta = sprite.rect.size;
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		Graphic m_TargetGraphic;
		public bool interactable { get; set; } = true;
		/// <summary>As a scene sets it: the Graphic on the same object unless set otherwise.</summary>
		public Graphic targetGraphic { get { return m_TargetGraphic ?? GetComponent<Graphic> (); } set { m_TargetGraphic = value; } }
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		/// <summary>
		/// Only the interactable flag counts here, while Unity also gives false when an enclosing
		/// CanvasGroup blocks interaction.
		/// </summary>
		public virtual bool IsInteractable () { return interactable; }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent ();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
		/// <summary>
		/// Any pointer button presses the button here, while Unity reacts only to the left button.
		/// </summary>
		public virtual void OnPointerClick (PointerEventData eventData) { Press (); }
		public virtual void OnSubmit (BaseEventData eventData) { Press (); }
		void Press ()
		{
			if (IsActive () && IsInteractable ())
				onClick.Invoke ();
		}
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		string m_Text = "";
		Text m_TextComponent;
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent ();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent ();
		public int characterLimit { get; set; }
		public bool isFocused { get; private set; }
		public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel (); } }
		public string text {
			get { return m_Text; }
			set {
				value = value ?? "";
				if (characterLimit > 0 && value.Length > characterLimit)
					value = value.Substring (0, characterLimit);
				if (m_Text == value)
					return;
				m_Text = value;
				UpdateLabel ();
				onValueChanged.Invoke (value);
			}
		}
		void UpdateLabel ()
		{
			if (m_TextComponent != null)
				m_TextComponent.text = m_Text;
		}
		public void ActivateInputField () { isFocused = true; }
		public void DeactivateInputField ()
		{
			if (!isFocused)
				return;
			isFocused = false;
			onEndEdit.Invoke (m_Text);
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		float m_Value;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent ();
		/// <summary>
		/// Changing minValue or maxValue leaves the current value as it is here, while Unity clamps
		/// the value to the new range again and may raise onValueChanged.
		/// </summary>
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1;
		public bool wholeNumbers { get; set; }
		public float value {
			get { return m_Value; }
			set {
				var v = Mathf.Clamp (value, minValue, maxValue);
				if (wholeNumbers)
					v = Mathf.Round (v);
				if (v == m_Value)
					return;
				m_Value = v;
				onValueChanged.Invoke (v);
			}
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
		/// <summary>
		/// This is only a stored number here, and setting it moves no content, while Unity scrolls
		/// the content and reads the position back from it.
		/// </summary>
		public float verticalNormalizedPosition { get; set; }
	}
}

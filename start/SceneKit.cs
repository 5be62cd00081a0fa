// What a scene or prefab file would hold, written as code: small helpers the scene descriptions use.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Kit
{
	/// <summary>A new object under parent (null: a root of the scene being built).</summary>
	public static GameObject Obj (string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent, false);
		go.SetActive (active);
		return go;
	}

	/// <summary>A new object with the component T.</summary>
	public static T Obj<T> (string name, Transform parent = null, bool active = true) where T : Component
	{
		return Obj (name, parent, active).AddComponent<T> ();
	}

	/// <summary>Sets a field as the Inspector would, private [SerializeField] ones too.</summary>
	public static void Set (object target, string field, object value)
	{
		var t = target.GetType ();
		FieldInfo f = null;
		for (; f == null && t != null; t = t.BaseType)
			f = t.GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f == null)
			throw new ArgumentException (target.GetType ().Name + " has no field " + field);
		f.SetValue (target, value);
	}

	public static Text Txt (string name, Transform parent, string text = "")
	{
		var t = Obj<Text> (name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A button; with a target, its click calls target's method as a scene's OnClick list would.</summary>
	public static Button Btn (string name, Transform parent, UnityEngine.Object target = null, string method = null, object arg = null, bool active = true)
	{
		var b = Obj<Button> (name, parent, active);
		b.gameObject.AddComponent<Image> ();
		if (target != null)
			b.onClick.AddPersistentListener (target, method, arg);
		return b;
	}

	public static InputField Input (string name, Transform parent)
	{
		var f = Obj<InputField> (name, parent);
		f.textComponent = Txt ("Text", f.transform);
		return f;
	}

	/// <summary>A blank sprite under a name (the art is not in the repository).</summary>
	public static Sprite Spr (string name)
	{
		var s = Sprite.Create (new Texture2D (1, 1), new Rect (0, 0, 1, 1), new Vector2 (0.5f, 0.5f));
		s.name = name;
		return s;
	}

	public static Sprite[] Sprs (string prefix, int count)
	{
		var a = new Sprite[count];
		for (int i = 0; i < count; i++)
			a [i] = Spr (prefix + i);
		return a;
	}

	static readonly Type[] own = { typeof (Text), typeof (Button), typeof (InputField), typeof (Image), typeof (RawImage), typeof (Slider), typeof (ScrollRect), typeof (RectTransform) };

	/// <summary>
	/// The component's own objects, as a scene file holds them: each still-null GameObject or UI field is bound to
	/// the object of its name under c's object, else to a new child of that name (so a name used again elsewhere in
	/// the scene, a popup's b_close, is never taken from the wrong place); null Sprite fields get a blank sprite and
	/// null Sprite[] fields `sprites` blank ones. Prefabs and references to other parts of the scene are set before.
	/// </summary>
	public static T Fill<T> (T c, int sprites = 2) where T : Component
	{
		for (var t = c.GetType (); t != typeof (MonoBehaviour) && t != null; t = t.BaseType)
			foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsPrivate && f.GetCustomAttribute<SerializeField> () == null || f.GetValue (c) is UnityEngine.Object o && o != null)
					continue;
				var ft = f.FieldType;
				if (ft == typeof (Sprite))
					f.SetValue (c, Spr (f.Name));
				else if (ft == typeof (Sprite[]) && f.GetValue (c) == null)
					f.SetValue (c, Sprs (f.Name + "_", sprites));
				else if (ft == typeof (GameObject))
					f.SetValue (c, (Find (c.transform, f.Name) ?? Obj (f.Name, c.transform).transform).gameObject);
				else if (Array.IndexOf (own, ft) >= 0) {
					var x = Find (c.transform, f.Name);
					f.SetValue (c, x == null ? Make (ft, f.Name, c.transform) : x.GetComponent (ft) ?? x.gameObject.AddComponent (ft));
				}
			}
		return c;
	}

	static Component Make (Type t, string name, Transform parent)
	{
		if (t == typeof (Button))
			return Btn (name, parent);
		if (t == typeof (InputField))
			return Input (name, parent);
		return Obj (name, parent).AddComponent (t);
	}

	/// <summary>The nearest object of that name under t (breadth first).</summary>
	public static Transform Find (Transform t, string name)
	{
		var q = new Queue<Transform> ();
		q.Enqueue (t);
		while (q.Count > 0) {
			var x = q.Dequeue ();
			for (int i = 0; i < x.childCount; i++) {
				var c = x.GetChild (i);
				if (c.name == name)
					return c;
				q.Enqueue (c);
			}
		}
		return null;
	}
}

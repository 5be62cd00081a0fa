// The Unity player's part for the start program and the tests: boots the game with its server stand-in, runs
// the player's commands (README, "Play") and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class App
{
	/// <summary>Starts the game server stand-in where Connecter connects, registers the scenes in build order and loads the first.</summary>
	public static void Boot ()
	{
		// A boot before in this process (tests) leaves the engine's objects and the scripts' statics behind.
		Engine.Reset ();
		Messenger.Cleanup ();
		SmartFoxConnection.sfs = null;
		var connecter = new Connecter (); // its ServerIp / ServerPort defaults, as the scene keeps them
		GameServer.GameSetup.Start (connecter.ServerIp, connecter.ServerPort, () => Time.time);
		Engine.AddScene ("preloader", LoginScene.Preload);
		Engine.AddScene ("login", LoginScene.Build);
		Engine.AddScene ("GamePlay", GamePlayScene.Build);
		Engine.Boot (0);
	}

	/// <summary>Runs one command line and returns what it prints.</summary>
	public static string Run (string line)
	{
		var parts = line.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return "";
		string arg = parts.Length > 1 ? parts [1].Trim () : "";
		switch (parts [0]) {
		case "click":
			return Click (arg);
		case "type":
			var a = arg.Split (new[] { ' ' }, 2);
			return Type (a [0], a.Length > 1 ? a [1] : "");
		case "key":
			if (arg != "escape")
				return "keys: escape\n";
			Engine.PressKey (KeyCode.Escape);
			Tap ();
			return "";
		case "wait":
			float s;
			if (!Number (arg, out s))
				return "wait SECONDS\n";
			Engine.Wait (s);
			return "";
		case "show":
			return Show ();
		case "quit":
			Engine.Quit ();
			return "";
		}
		Engine.Frame ();
		return "commands: click NAME, type NAME TEXT, key escape, wait SECONDS, show, quit\n";
	}

	/// <summary>Clicks the active button named NAME (the top one, the last in the hierarchy), else an active
	/// clickable object of that name, else the active button that shows NAME as its text; else, for "NAME TEXT",
	/// the object NAME inside the row that shows TEXT.</summary>
	public static string Click (string name)
	{
		var all = Active ().ToList ();
		GameObject target = Named (all, name) ?? all.LastOrDefault (g => Usable (g.GetComponent<Button> ()) &&
			g.GetComponentsInChildren<Text> ().Any (t => t.text.Trim () == name));
		string[] inRow = name.Split (new[] { ' ' }, 2);
		var shown = target != null || inRow.Length < 2 ? null : all.FirstOrDefault (g => g.GetComponent<Text> ()?.text.Trim () == inRow [1]);
		for (var row = shown?.transform; target == null && row != null; row = row.parent)
			target = Named (row.GetComponentsInChildren<Transform> ().Select (t => t.gameObject), inRow [0]);
		var b = Usable (target?.GetComponent<Button> ()) ? target.GetComponent<Button> () : null;
		string said = "";
		if (b != null) {
			if (b.interactable)
				b.onClick.Invoke ();
			else
				said = name + " is not interactable\n";
		} else if (target != null) {
			var data = new PointerEventData (EventSystem.current);
			foreach (var h in target.GetComponents<IPointerClickHandler> ())
				if (Handles (h))
					h.OnPointerClick (data);
		} else
			said = "no such button: " + name + "\n";
		Tap ();
		return said;
	}

	/// <summary>The active button named NAME (the top one), else an active clickable object of that name.</summary>
	static GameObject Named (IEnumerable<GameObject> among, string name)
	{
		return among.LastOrDefault (g => g.name == name && Usable (g.GetComponent<Button> ())) ?? among.LastOrDefault (g => g.name == name && Clickable (g));
	}

	/// <summary>Types TEXT into the active input field NAME and ends the edit, or moves the active slider NAME to the value TEXT.</summary>
	public static string Type (string name, string text)
	{
		var all = Active ().ToList ();
		var f = all.Select (g => g.GetComponent<InputField> ()).LastOrDefault (i => i != null && i.isActiveAndEnabled && i.name == name);
		var slider = all.Select (g => g.GetComponent<Slider> ()).LastOrDefault (i => i != null && i.isActiveAndEnabled && i.name == name);
		float value;
		string said = "";
		if (f != null) {
			f.text = text;
			f.onValueChanged.Invoke (text);
			f.onEndEdit.Invoke (text);
		} else if (slider != null && Number (text, out value))
			slider.value = value;
		else
			said = (slider == null ? "no such input: " : "not a number for the slider: ") + name + "\n";
		Tap ();
		return said;
	}

	static bool Number (string text, out float value)
	{
		return float.TryParse (text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
	}

	/// <summary>A tap lasts two frames: what it opens has started (run Start) before the next command.</summary>
	static void Tap ()
	{
		Engine.Frame ();
		Engine.Frame ();
	}

	/// <summary>The screen: each active object's text, input and image, indented by depth; objects with nothing
	/// to show are left out unless something under them shows. [button] marks what `click` reaches.</summary>
	public static string Show ()
	{
		Engine.Frame ();
		var sb = new StringBuilder ();
		foreach (var root in Engine.Roots.ToList ())
			Show (root, 0, sb);
		return sb.ToString ();
	}

	static void Show (GameObject go, int depth, StringBuilder sb)
	{
		if (go == null || !go.activeSelf)
			return;
		var sub = new StringBuilder ();
		for (int i = 0; i < go.transform.childCount; i++)
			Show (go.transform.GetChild (i).gameObject, depth + 1, sub);
		string what = Describe (go);
		if (what.Length == 0 && sub.Length == 0)
			return;
		sb.Append (' ', depth * 2).Append (go.name).Append (what).Append ('\n').Append (sub);
	}

	static string Describe (GameObject go)
	{
		var s = new StringBuilder ();
		var f = go.GetComponent<InputField> ();
		var t = go.GetComponent<Text> ();
		var parent = go.transform.parent;
		var owner = parent == null ? null : parent.GetComponent<InputField> ();
		if (f != null && f.enabled)
			s.Append (" [input] \"").Append (f.text.Replace ("\n", "\\n")).Append ('"');
		else if (t != null && t.enabled && !string.IsNullOrEmpty (t.text) && (owner == null || owner.textComponent != t))
			s.Append (" \"").Append (t.text.Replace ("\n", "\\n")).Append ('"');
		var img = go.GetComponent<Image> ();
		if (img != null && img.enabled && img.sprite != null)
			s.Append (" <").Append (img.sprite.name == "" ? "sprite" : img.sprite.name).Append ('>');
		var raw = go.GetComponent<RawImage> ();
		if (raw != null && raw.enabled && raw.texture != null)
			s.Append (" <").Append (raw.texture.name == "" ? "texture" : raw.texture.name).Append ('>');
		var slider = go.GetComponent<Slider> ();
		if (slider != null && slider.isActiveAndEnabled)
			s.Append (" [slider] ").Append (slider.value.ToString (System.Globalization.CultureInfo.InvariantCulture));
		var b = go.GetComponent<Button> ();
		if (Usable (b))
			s.Append (b.interactable ? " [button]" : " [button, off]");
		else if (Clickable (go))
			s.Append (" [click]");
		return s.ToString ();
	}

	static bool Usable (Button b)
	{
		return b != null && b.isActiveAndEnabled;
	}

	/// <summary>An object that takes a click besides its Button: an EventTrigger with a PointerClick entry, an IPointerClickHandler.</summary>
	static bool Clickable (GameObject g)
	{
		return g.GetComponents<IPointerClickHandler> ().Any (Handles);
	}

	static bool Handles (IPointerClickHandler h)
	{
		var trigger = h as EventTrigger;
		return !(h is Selectable) && (trigger == null || trigger.triggers.Any (e => e.eventID == EventTriggerType.PointerClick));
	}

	/// <summary>Active objects of the loaded scene and the DontDestroyOnLoad ones, in hierarchy order.</summary>
	static IEnumerable<GameObject> Active ()
	{
		var stack = new Stack<Transform> (Engine.Roots.Reverse ().Select (g => g.transform));
		while (stack.Count > 0) {
			var t = stack.Pop ();
			if (t == null || !t.gameObject.activeSelf)
				continue;
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--)
				stack.Push (t.GetChild (i));
		}
	}
}

// The player's hands: typed commands for clicks and button presses, and look in place of a
// renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	// Runs one command; gives the seconds to wait after it, or -1 to quit.
	public static float Run(string line, TextWriter output)
	{
		// Splits the line into words, where a double-quoted run becomes one word without its
		// quotes: type "Name Field" Bob Smith gives type, Name Field, Bob, Smith, so object names
		// with spaces can be given.
		List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
		if (words.Count == 0) {
			return 0;
		}
		string verb = words[0];
		string name = words.Count > 1 ? words[1] : null;
		// open and close search with Host.FindAny, which covers every scene object, active or not,
		// so a hidden panel can be found and opened; the other verbs use GameObject.Find. Without
		// a second word, target stays null.
		GameObject target = name == null ? null : verb == "open" || verb == "close" ? Host.FindAny(name) : GameObject.Find(name);
		if (verb == "look" && name == null) {
			Look(output);
		} else if (verb == "wait" && name != null) {
			// Parsed with the invariant culture, so 0.5 means half a second on any machine; the
			// caller holds further commands until that much game time has passed. Text that is not
			// a number throws out of Run.
			return float.Parse(name, System.Globalization.CultureInfo.InvariantCulture);
		} else if (verb == "quit") {
			return -1;
		} else if (!target && (verb == "click" || verb == "call" || verb == "type" || verb == "open" || verb == "close" || verb == "look")) {
			// Reached when a verb that needs an object got no name, or a name that found nothing.
			output.WriteLine("No " + name + " to " + verb + " here.");
		} else if (verb == "click") {
			// Host.Click answers false when the object has no enabled PolygonCollider2D or is not
			// active in the hierarchy; otherwise every behaviour on it gets OnMouseDown.
			if (!Host.Click(target)) {
				output.WriteLine(name + " does not take clicks now.");
			}
		} else if (verb == "call" && words.Count > 2) {
			// call needs a method name as the third word; a shorter call line falls through to the
			// help text.
			Call(target, words[2], words.Count > 3 ? words[3] : null, output);
		} else if (verb == "type" && target.GetComponent<InputField>() != null) {
			// The text is cut from the raw line rather than rebuilt from the words, so quotes and
			// inner spacing survive: type "Name Field" Bob  Smith sets Bob  Smith, because \s?
			// drops only the one space after the name. An object without an InputField falls
			// through to the help text instead.
			Match typed = Regex.Match(line, "^\\s*type\\s+(\"[^\"]*\"|\\S+)\\s?(.*)$");
			target.GetComponent<InputField>().text = typed.Groups[2].Value;
		} else if (verb == "open" || verb == "close") {
			target.SetActive(verb == "open");
		} else if (verb == "look") {
			LookAt(target, output);
		} else {
			output.WriteLine("Commands: click NAME, call NAME METHOD [ARG], type NAME TEXT, open NAME, close NAME, wait SECONDS, look [NAME], quit");
		}
		return 0;
	}

	// A button on that object runs that public method.
	static void Call(GameObject target, string method, string arg, TextWriter output)
	{
		foreach (Component c in target.GetComponents<Component>()) {
			// The first component, in GetComponents order, with a public instance method of that
			// name gets the call; later components are not searched.
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
			if (m != null) {
				// The single ARG is converted to the type of every parameter, so it suits methods
				// of zero or one parameter: ARG 500 reaches Pay(int) as the int 500. Without ARG,
				// each parameter takes its declared default.
				object[] args = m.GetParameters().Select(p => arg != null ? Convert.ChangeType(arg, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
				// Host.Run logs an exception from the method and adds it to Host.errors, so a
				// failing button leaves the loop running.
				Host.Run(() => m.Invoke(c, args));
				return;
			}
		}
		output.WriteLine(target.name + " has no button for " + method + ".");
	}

	// The active texts and panels.
	static void Look(TextWriter output)
	{
		output.WriteLine("[" + Host.scene + "]");
		List<string> panels = new List<string>();
		// Host.Objects keeps the order the objects were made in, so lines follow the scene's build
		// order; anything under a hidden parent is skipped.
		foreach (GameObject go in Host.Objects().Where(o => o.activeInHierarchy)) {
			Text text = go.GetComponent<Text>();
			InputField field = go.GetComponent<InputField>();
			if (text != null) {
				output.WriteLine(go.name + ": " + text.text);
			} else if (field != null) {
				// An InputField is shown in brackets, so an empty field still shows as [].
				output.WriteLine(go.name + ": [" + field.text + "]");
			}
			// Scenes gives the Panel tag only to panels that wait for an answer, so this lists
			// what the player must deal with.
			if (go.tag == "Panel") {
				panels.Add(go.name);
			}
		}
		output.WriteLine("Open panels: " + (panels.Count > 0 ? string.Join(", ", panels) : "none"));
	}

	// One object, in place of a renderer.
	static void LookAt(GameObject go, TextWriter output)
	{
		// Active state and tag always lead; one fact follows for each recognised component, in
		// component order.
		List<string> facts = new List<string> { go.activeInHierarchy ? "active" : "hidden", "tag " + go.tag };
		foreach (Component c in go.GetComponents<Component>()) {
			if (c is SpriteRenderer r) {
				facts.Add("colour " + r.color + ", sprite " + (r.sprite ? r.sprite.name : "none"));
			} else if (c is Image i) {
				facts.Add("image colour " + i.color + ", sprite " + (i.sprite ? i.sprite.name : "none"));
			} else if (c is Text t) {
				facts.Add("text \"" + t.text + "\" in " + t.color);
			} else if (c is Animator a) {
				// Lists every trigger and bool the animator has been given, as name=True or
				// name=False.
				facts.Add("animator " + string.Join(" ", a.values.Select(v => v.Key + "=" + v.Value)));
			} else if (c is Button b) {
				facts.Add(b.interactable ? "interactable" : "not interactable");
			} else if (c is PolygonCollider2D p) {
				facts.Add(p.enabled ? "clickable" : "not clickable");
			}
		}
		List<string> children = new List<string>();
		for (int i = 0; i < go.transform.childCount; i++) {
			children.Add(go.transform.GetChild(i).gameObject.name);
		}
		if (children.Count > 0) {
			facts.Add("children: " + string.Join(", ", children));
		}
		output.WriteLine(go.name + ": " + string.Join("; ", facts));
	}
}

// The host's part of a run: frames of 1/30 s, and the commands wait, tap, hold, type and screen, one a line.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// FrameTime is the step that tap, hold and type take after their action, so each of these
	/// commands moves the game on by at least one frame of 1/30 s.
	/// </summary>
	public const float FrameTime = 1f / 30f;

	public static void Start()
	{
		Scenes.Register();
		Engine.LoadScene("Splash");
	}

	public static void Run(TextReader a_input)
	{
		string line;
		while ((line = a_input.ReadLine()) != null)
		{
			Execute(line);
		}
	}

	public static void Execute(string a_line)
	{
		// The split makes at most two parts: the command word and the rest of the line as one
		// argument, so "type John Smith" passes "John Smith" to Type.
		string[] words = a_line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		// A blank or all-space line gives an empty first word, so it is skipped without being
		// echoed.
		if (words[0].Length == 0)
		{
			return;
		}
		Engine.Print("> " + a_line.Trim());
		switch (words[0])
		{
			case "wait":
				float seconds;
				if (Number(arg, out seconds))
				{
					Engine.Run(seconds);
				}
				else
				{
					Engine.Print("wait: '" + arg + "' is not a number of seconds");
				}
				break;
			case "tap":
				Tap(arg);
				break;
			case "hold":
				Hold(arg);
				break;
			case "type":
				Type(arg);
				break;
			case "screen":
				Screen();
				break;
			default:
				Engine.Print("Unknown command '" + words[0] + "': use wait, tap, hold, type or screen");
				break;
		}
	}

	static bool Number(string a_text, out float a_value)
	{
		return float.TryParse(a_text, NumberStyles.Float, CultureInfo.InvariantCulture, out a_value);
	}

	static List<T> Active<T>() where T : Component
	{
		// Unity's FindObjectsOfType skips inactive objects, so hidden buttons, inputs and labels
		// are never found or listed.
		return new List<T>((T[])Object.FindObjectsOfType(typeof(T)));
	}

	static void Tap(string a_name)
	{
		UIButton button = Active<UIButton>().Find(b => b.name == a_name);
		if (button == null)
		{
			Engine.Print("tap: no active button named '" + a_name + "'");
			return;
		}
		GameObject go = button.gameObject;
		// One frame is stepped before the events, then the press, release and click are sent in
		// that order within the same frame, then one more frame is stepped. Each event is checked
		// for a listener on its own.
		Engine.Step(FrameTime);
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener != null && listener.onPress != null)
		{
			listener.onPress(go, true);
		}
		if (listener != null && listener.onPress != null)
		{
			listener.onPress(go, false);
		}
		if (listener != null && listener.onClick != null)
		{
			listener.onClick(go);
		}
		Engine.Step(FrameTime);
	}

	static void Hold(string a_args)
	{
		string[] parts = a_args.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		float x, y, seconds;
		// The hold command needs exactly three numbers. For example, "hold 480 500 2" touches at
		// (480, 500), runs 2 s, releases at the same point and steps one frame.
		if (parts.Length != 3 || !Number(parts[0], out x) || !Number(parts[1], out y) || !Number(parts[2], out seconds))
		{
			Engine.Print("hold: give X Y SECONDS, e.g. hold 480 500 2");
			return;
		}
		Engine.Touch(1, new Vector3(x, y, 0f));
		Engine.Run(seconds);
		Engine.Touch(0, new Vector3(x, y, 0f));
		Engine.Step(FrameTime);
	}

	static void Type(string a_text)
	{
		// The name input is taken to be the first active UIInput that has a label.
		UIInput input = Active<UIInput>().Find(i => i.label != null);
		if (input == null)
		{
			Engine.Print("type: no active name input");
			return;
		}
		// Text longer than maxChars is cut, so with maxChars 3, "Alice" becomes "Ali". A maxChars
		// of 0 or less passes the text through unchanged.
		string text = input.maxChars > 0 && a_text.Length > input.maxChars ? a_text.Substring(0, input.maxChars) : a_text;
		input.label.text = text;
		UIEventListener listener = input.GetComponent<UIEventListener>();
		if (listener != null && listener.onInput != null)
		{
			listener.onInput(input.gameObject, text);
		}
		Engine.Step(FrameTime);
	}

	static void Screen()
	{
		// Application.loadedLevelName is the name of the scene loaded last.
		Engine.Print("Scene: " + Application.loadedLevelName);
		foreach (UILabel label in Active<UILabel>())
		{
			Engine.Print("  " + label.name + ": " + label.text);
		}
		Engine.Print("  Buttons: " + string.Join(", ", Active<UIButton>().ConvertAll(b => b.name)));
	}
}

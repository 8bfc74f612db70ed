// Stand-in for the native dialogs plug-in: a box is printed and stays open until the host presses one of
// its buttons, which runs the box's callback with that button's label.
using System;
using System.Collections.Generic;

public class NativeDialogs
{
	class Box
	{
		public string title;
		public string[] buttons;
		public Action<string> callback;
	}

	static readonly NativeDialogs instance = new NativeDialogs();
	readonly List<Box> open = new List<Box>();

	public static NativeDialogs Instance { get { return instance; } }

	public void ShowMessageBox(string title, string message, string[] buttons, bool cancellable, Action<string> callback)
	{
		Console.WriteLine("[dialog] " + title + " - " + message + " [" + string.Join("] [", buttons) + "]");
		open.Add(new Box { title = title, buttons = buttons, callback = callback });
	}

	/// <summary>Titles of the boxes still open.</summary>
	public List<string> OpenTitles()
	{
		return open.ConvertAll(b => b.title);
	}

	/// <summary>Closes every open box without an answer, as leaving the app would.</summary>
	public void CloseAll()
	{
		open.Clear();
	}

	/// <summary>Presses the button on the newest open box that has it; false when none has.</summary>
	public bool Press(string button)
	{
		Box box = open.FindLast(b => Array.IndexOf(b.buttons, button) >= 0);
		if (box == null) return false;
		open.Remove(box);
		box.callback(button);
		return true;
	}
}

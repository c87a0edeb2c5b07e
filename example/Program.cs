// The start: loads the menu, then takes a player's commands from standard input, one a line, and prints the screen after each.
using System;
using System.Globalization;

static class Program
{
	static void Main()
	{
		Player.Load("main menu");
		Print();
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Splits at the first space only, so "press get free coins" gives the command press
			// and the name "get free coins".
			string[] words = line.Trim().Split(' ', 2);
			// Blank lines are skipped with no echo and no message.
			if (words[0] == "")
				continue;
			Console.WriteLine("> " + line.Trim());
			string arg = words.Length > 1 ? words[1] : "";
			// Do turns void actions into true so every command yields a bool. A number that does
			// not parse, or a missing key, fails the command before anything runs.
			bool done = words[0] switch {
				"press" => Player.Press(arg),
				"hold" => Player.Hold(arg),
				"release" => Player.Release(arg),
				"wait" => float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && Do(() => Player.Wait(seconds)),
				"tilt" => float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float tilt) && Do(() => Player.Tilt(tilt)),
				"key" => arg != "" && Do(() => Player.Key(arg)),
				_ => false
			};
			// The screen is printed only after a command was carried out.
			if (done)
				Print();
			else
				Console.WriteLine("can't follow: " + line.Trim() + " (commands: press NAME, hold NAME, release NAME, wait SECONDS, tilt X, key K; NAME must be shown and enabled)");
		}
	}

	static bool Do(Action action)
	{
		action();
		return true;
	}

	static void Print()
	{
		foreach (string line in Player.Screen())
			Console.WriteLine("  " + line);
	}
}

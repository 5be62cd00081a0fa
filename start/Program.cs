// The start program: boots the game and runs the player's commands from standard input, one a line, printing
// each command and what it shows (README, "Play").
using System;
using System.Text;

static class Program
{
	static void Main ()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Console.InputEncoding = Encoding.UTF8;
		App.Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#"))
				continue;
			Console.WriteLine ("> " + line);
			Console.Write (App.Run (line));
			if (line == "quit")
				return;
		}
		App.Run ("quit");
	}
}

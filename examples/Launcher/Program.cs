/*
 * Sets the invariant culture on this thread and as the default for new ones, so numbers parsed
 * from commands and printed by the host read the same on every machine. It then starts the host in
 * real time with the first argument, or BrokenGalaxy when there is none, and passes each remaining
 * line to Run. A bad command prints an error and the loop carries on.
 */
using System;
using System.Globalization;
using Duality;
using Duality.Input;

namespace Launcher
{
	/// <summary>
	/// Starts a game given by name and runs the commands typed on standard input, one a line, until
	/// the input ends or the game terminates.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			var host = new Host(args.Length > 0 ? args[0] : "BrokenGalaxy", Console.Out, true);
			string line;
			while (!host.Terminated && (line = Console.ReadLine()) != null)
			{
				string command = line.Trim();
				if (command.Length == 0 || command[0] == '#') continue;
				try
				{
					Run(host, command);
				}
				catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
				{
					// Only argument, format and index errors are reported this way, and any other
					// exception ends the program.
					Console.WriteLine("error: " + e.Message);
				}
			}
			// When the input ends before the game does, the engine is terminated here.
			if (host.Terminated) Console.WriteLine("terminated");
			else DualityApp.Terminate();
			return 0;
		}

		private static void Run(Host host, string command)
		{
			// rest is the line after the first word, so click and inspect take names with spaces,
			// while drag takes exactly two names without spaces. A missing argument, as in a bare
			// "frames", raises IndexOutOfRangeException and becomes an error line.
			string[] word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string rest = command.Substring(word[0].Length).Trim();
			switch (word[0])
			{
				case "frames": host.Frames(int.Parse(word[1])); break;
				case "click": host.Click(rest); break;
				case "rclick": host.Click(rest, MouseButton.Right); break;
				case "drag": host.Drag(word[1], word[2]); break;
				case "mouse": host.MouseTo(new Vector2(float.Parse(word[1]), float.Parse(word[2]))); break;
				case "press": host.Press(MouseButton.Left); break;
				case "release": host.Release(MouseButton.Left); break;
				case "wheel": host.Wheel(float.Parse(word[1])); break;
				case "key": host.Hold(ParseKey(word[1]), 1); break;
				case "hold": host.Hold(ParseKey(word[1]), int.Parse(word[2])); break;
				case "show": Console.Write(host.Show()); break;
				case "inspect": Console.Write(host.Inspect(rest)); break;
				default: throw new ArgumentException("unknown command: " + word[0] + " (frames, click, rclick, drag, mouse, press, release, wheel, key, hold, show, inspect)");
			}
		}

		private static Key ParseKey(string name)
		{
			// Key names match without regard to case.
			if (Enum.TryParse(name, true, out Key key)) return key;
			throw new ArgumentException("unknown key: " + name + " (" + string.Join(", ", Enum.GetNames(typeof(Key))) + ")");
		}
	}
}

using System;

// dotnet run --project example [-- SCENE]: starts at SCENE (default menu), then runs one command a line from
// standard input (frames, axis, press, click, touch, part, move, screen, get, prefs, log, load) and prints what it shows.
public static class Program {
	public static void Main(string[] args) {
		Scenes.Register();
		Scenes.Start(args.Length > 0 ? args[0] : "menu");
		string line;
		while ((line = Console.ReadLine()) != null) {
			string output = Commands.Run(line);
			if (output != "") Console.WriteLine(output);
		}
	}
}

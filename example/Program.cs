using System;

/// <summary>
/// The host: registers the scenes, opens `main` (or the scene named on the command line) and runs the
/// typed commands from standard input until its end or `quit`.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		Game.Register();
		Commands.Open(args.Length > 0 ? args[0] : "main");
		string line;
		while ((line = Console.ReadLine()) != null && Commands.Run(line)) {
		}
	}
}

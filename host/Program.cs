// The start: `dotnet run --project host [--iphone]`, then typed commands, one a line (README.md).
using System;

static class Program
{
	static int Main(string[] args)
	{
		bool iPhone = Array.IndexOf(args, "--iphone") >= 0 || Environment.GetEnvironmentVariable("LANESPLITTER_PLATFORM") == "iphone";
		var game = new Game(Console.Out, null, iPhone);
		game.Start();
		string line;
		while (!game.Quit && (line = Console.ReadLine()) != null)
		{
			if (!game.Do(line)) break;
		}
		UnityEngine.Engine.Flush();
		return 0;
	}
}

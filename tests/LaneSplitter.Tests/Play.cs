using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in is one Unity player per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new run of the program, as a player starts it, with its own PlayerPrefs file; typed commands in, printed lines out.
class Play
{
	public readonly StringWriter output = new StringWriter();
	public readonly Game game;

	public Play(bool iPhone = false)
	{
		// A GUID in the file name gives each run its own PlayerPrefs, so runs never share saved
		// values.
		var prefs = Path.Combine(Path.GetTempPath(), "lanesplitter-test-" + Guid.NewGuid().ToString("N") + ".json");
		game = new Game(output, prefs, iPhone);
	}

	public Play Start()
	{
		game.Start();
		return this;
	}

	// Runs the commands and returns what they printed.
	public string Do(params string[] commands)
	{
		// Only output written after this point is returned. Earlier commands' lines stay out.
		int from = output.GetStringBuilder().Length;
		foreach (var c in commands) game.Do(c);
		return output.ToString().Substring(from);
	}

	public static GameObject Find(string name) => GameObject.Find(name);
}

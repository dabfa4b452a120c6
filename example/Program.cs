// The start: a console host that does the engine's part. It builds the scenes in code, starts with
// "Main", then runs the player's commands from standard input, one a line (see Host.cs).
using System;
using UnityEngine;

public static class Program {

	public static void Main() {
		Host.Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Host.Run(line);
		}
	}
}

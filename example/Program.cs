using System;
using UnityEngine;

// The host: loads the level scene, runs its first frame, then reads commands from standard input.
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (line.TrimStart().StartsWith("#"))
			{
				continue;
			}
			try
			{
				Commands.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e.Message);
			}
		}
	}
}

// The start: plays the engine's part. Builds the splash scene's root objects, runs frames,
// and builds MainNew when the game loads it.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.WriteLine("player: start");
		return 0;
	}
}

// The start: loads the splash scene and plays the game from commands on standard input.
using System;

public static class Program
{
	public static void Main()
	{
		Host.Start();
		Host.Run(Console.In);
	}
}

using System;

/// <summary>
/// Starts the game at its bootstrap scene, then carries out one typed command a line until the input ends.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host.Boot();
		string line;
		while ((line = Console.ReadLine()) != null) Host.Run(line);
	}
}

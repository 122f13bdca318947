using System;

// The start: plays Unity's part. Filled in as the game's scenes come to run.
public static class Program
{
	public static int Main(string[] args)
	{
		Console.WriteLine("usage: Player SCRIPT");
		return 0;
	}
}

using System;

/// <summary>
/// The start: dotnet run --project example -- SAVEFOLDER, then one command a line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "saves");
		Console.WriteLine(Host.Help);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Host.Do(line)) break;
		}
	}
}

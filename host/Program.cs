// Stand-in for the Unity player: builds the scene and plays it with commands read from standard input.
using System;
using System.Linq;

public static class Program
{
	public static void Main(string[] args) {
		var session = new Session(args.Contains("ads-test"));
		string line;
		while (!session.IsOver && (line = Console.ReadLine()) != null) {
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line);
			if (line.Trim() == "quit")
				break;
			Console.Write(session.Execute(line));
		}
		session.Quit();
	}
}

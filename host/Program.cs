using System;
using System.IO;

/// <summary>
/// The start: boots the game as the Unity player would and reads typed commands, one a line, until
/// `quit` or the end of the input. The save (PlayerPrefs and the cloud stand-in) lives in save/
/// beside the binaries, or in the folder given as the first argument.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string saveDir = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
		GameHost host = new GameHost(saveDir);
		host.Start();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!host.Execute(line))
			{
				break;
			}
		}
	}
}

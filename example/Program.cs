using System;
using UnityEngine;

/// <summary>
/// The host's part of the engine: loads the scene named by the arguments (Menu when none), then
/// reads one command a line. Input commands act on the frames that the next "run" runs.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host.sceneBuilder = Scenes.Build;
		Host.Start(args.Length > 0 ? string.Join(" ", args) : "Menu", 1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Command(line.Trim());
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
			}
		}
	}

	static void Command(string line)
	{
		string[] words = line.Split(' ');
		switch (words[0])
		{
			case "key":
				Host.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), int.Parse(words[2]));
				break;
			case "click":
			case "rclick":
				Host.Click(words[0] == "click" ? 0 : 1, float.Parse(words[1]), float.Parse(words[2]));
				break;
			case "scroll":
				Host.Scroll(float.Parse(words[1]));
				break;
			case "button":
				Host.PressButton(line.Substring(6).Trim());
				break;
			case "run":
				Host.Run(int.Parse(words[1]));
				break;
			case "show":
				Console.WriteLine("scene " + Application.loadedLevelName + ", time " + Time.time.ToString("F2"));
				foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
				{
					if (!t.parent) Console.WriteLine("  " + t.name + " " + t.position);
				}
				break;
			case "":
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}
}

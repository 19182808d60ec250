// Shared start for the tests: the engine is static, so tests run one at a time, each from a fresh start.
using System.Diagnostics;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	// Starts the example's game as the console does and runs a_seconds of frames.
	public static void Start(float a_seconds = 0f, int a_seed = 1)
	{
		Engine.Reset();
		Random.seed = a_seed;
		Host.Start();
		Engine.Run(a_seconds);
	}

	// Starts and drives: the Game scene, a few seconds after the Drive button.
	public static void Drive(int a_seed = 1)
	{
		Start(10f, a_seed);
		Do("tap Drive", "wait 2.5");
	}

	// Puts a clone of a road object's prefab on the player, as the road would bring it.
	public static GameObject Hit(GameObject a_prefab)
	{
		GameObject obj = (GameObject)Object.Instantiate(a_prefab, Player.Instance.transform.position, Quaternion.identity);
		Engine.Step(Host.FrameTime);
		return obj;
	}

	// Launches the example as its own program beside the tests, with a_commands on its standard input,
	// and gives back what it printed once it has quit.
	public static string[] Launch(params string[] a_commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "Example.dll");
		info.WorkingDirectory = System.AppContext.BaseDirectory;
		info.RedirectStandardInput = info.RedirectStandardOutput = true;
		using (Process process = Process.Start(info))
		{
			process.StandardInput.Write(string.Join("\n", a_commands) + "\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output.Split('\n');
		}
	}

	public static void Do(params string[] a_commands)
	{
		foreach (string command in a_commands)
		{
			Host.Execute(command);
		}
	}

	public static T Find<T>(string a_name) where T : Component
	{
		foreach (T c in (T[])Object.FindObjectsOfType(typeof(T)))
		{
			if (c.name == a_name)
			{
				return c;
			}
		}
		return null;
	}

	public static bool Printed(string a_text)
	{
		return Engine.Lines.Exists(l => l.Contains(a_text));
	}
}

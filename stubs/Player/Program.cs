// Stands in for the Unity player: builds the first scene, then runs frames in real time until
// Application.Quit or the end of standard input, reading commands from standard input:
//   click NAME | drag NAME DX | stroke NAME SECONDS X Y | input NAME TEXT | wait SECONDS | screen | quit
// (NAME#N picks the Nth active object of that name, in the order that screen prints them)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	private const float FRAME_SECONDS = 1.0f / 30.0f;

	public static int Main(string[] args)
	{
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(delegate()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				lines.Add(line);
			}
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		// The game has one scene; Application.LoadLevel(0) builds it anew.
		PlayerLoopStandIn.SceneLoader = delegate(int level) { FirstScene.Build(); };
		FirstScene.Build();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0.0;
		double waitUntil = 0.0;
		while (!PlayerLoopStandIn.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			TouchScreen.Stroking(now);
			PlayerLoopStandIn.RunFrame((float)(now - last));
			last = now;

			string line;
			while (now >= waitUntil && lines.TryTake(out line))
			{
				// As in Unity, an exception in what a touch starts is logged and the frames go on.
				bool goOn = true;
				try
				{
					goOn = Command(line.Trim(), now, ref waitUntil);
				}
				catch (Exception e)
				{
					Console.WriteLine("Exception: " + e);
				}
				if (!goOn)
				{
					return 0;
				}
			}
			if (lines.IsCompleted && now >= waitUntil)
			{
				break;
			}

			double rest = FRAME_SECONDS - (clock.Elapsed.TotalSeconds - now);
			if (rest > 0)
			{
				Thread.Sleep(TimeSpan.FromSeconds(rest));
			}
		}
		return 0;
	}

	// Runs one command; false ends the player.
	private static bool Command(string line, double now, ref double waitUntil)
	{
		string[] words = line.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
		case "click":
			if (words.Length < 2 || !TouchScreen.Click(line.Substring(line.IndexOf(' ') + 1).Trim()))
			{
				Console.WriteLine("[player] no active object: " + line);
			}
			break;
		case "drag":
			float dx;
			if (words.Length < 3 || !float.TryParse(words[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dx) || !TouchScreen.Drag(words[1], dx))
			{
				Console.WriteLine("[player] no draggable object: " + line);
			}
			break;
		case "stroke":
			// A press held on NAME for SECONDS while the pointer strokes around the screen point X, Y.
			string[] stroke = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float[] args = new float[3];
			bool read = stroke.Length == 5;
			for (int i = 0; read && i < 3; i++)
			{
				read = float.TryParse(stroke[i + 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out args[i]);
			}
			if (!read || !TouchScreen.Stroke(stroke[1], args[1], args[2], now + args[0]))
			{
				Console.WriteLine("[player] no pressable object: " + line);
			}
			else
			{
				waitUntil = now + args[0];
			}
			break;
		case "input":
			if (words.Length < 2 || !TouchScreen.Input(words[1], words.Length > 2 ? words[2] : string.Empty))
			{
				Console.WriteLine("[player] no active UIInput: " + line);
			}
			break;
		case "wait":
			double seconds;
			if (words.Length > 1 && double.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
			{
				waitUntil = now + seconds;
			}
			break;
		case "screen":
			Console.Write(TouchScreen.Print());
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("[player] unknown command: " + line);
			break;
		}
		return true;
	}
}

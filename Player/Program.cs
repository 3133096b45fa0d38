using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

// The start: loads scene "00" (the default) or "01" and runs it in real time, about 60 frames a
// second, until Application.Quit. Each typed line is a command applied at the next frame.
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Host.Load(args.Length > 0 ? args[0] : "00");
		ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) commands.Enqueue(line);
		}) { IsBackground = true }.Start();
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (!Host.quit)
		{
			Thread.Sleep(Math.Max(0, (int)((last + 1 / 60.0 - clock.Elapsed.TotalSeconds) * 1000)));
			while (commands.TryDequeue(out string command)) Apply(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			double now = clock.Elapsed.TotalSeconds;
			Host.Step((float)(now - last));
			last = now;
		}
	}

	static void Apply(string[] words)
	{
		if (words.Length == 2 && words[0] == "key") Host.Key(words[1]);
		else if (words.Length == 3 && words[0] == "mouse") Host.Mouse(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
		else if (words.Length == 2 && words[0] == "click" && Scenes.Buttons.ContainsKey(words[1])) Scenes.Buttons[words[1]]();
		else Console.WriteLine("commands: key NAME | mouse DX DY | click " + string.Join("|", Scenes.Buttons.Keys));
	}
}

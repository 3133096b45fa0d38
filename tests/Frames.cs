using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads one of the Player's scenes and steps it in fixed frames of 1/60 s, keeping what the
// engine stand-in prints.
class Frames
{
	public const float Length = 1 / 60f;
	readonly StringWriter log = new StringWriter();
	int seen;
	public readonly float Start;

	public Frames(string scene)
	{
		Console.SetOut(log);
		Scenes.Register();
		Host.quit = false;
		Host.Load(scene);
		Start = Time.time;
	}

	public string Log { get { return log.ToString(); } }

	public static void Run(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Length); i > 0; i--) Host.Step(Length);
	}

	// Steps until the stand-in prints the text after what was seen before; returns the time since the load.
	public float Until(string text)
	{
		for (int i = 0; i < 30000 && log.ToString().IndexOf(text, seen) < 0; i++) Host.Step(Length);
		int at = log.ToString().IndexOf(text, seen);
		Assert.True(at >= 0, "never printed: " + text);
		seen = at + text.Length;
		return Time.time - Start;
	}

	// Turns the view with one frame of mouse input, as MouseLook reads it: yaw right and pitch down in degrees.
	public static void Turn(Transform view, float yaw, float pitch = 0)
	{
		Vector3 now = view.localEulerAngles;
		float dx = ((yaw - now.y) % 360 + 540) % 360 - 180, dy = -pitch - (now.x > 180 ? 360 - now.x : -now.x);
		Host.Mouse(dx / 15, dy / 15);
		Host.Step(Length);
	}
}

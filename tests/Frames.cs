using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Steps the engine stand-in in fixed frames of 1/60 s, as the tests run the scenes.
static class Frames
{
	public const float Length = 1 / 60f;

	public static void Run(float seconds)
	{
		for (int i = (int)System.Math.Round(seconds / Length); i > 0; i--) Host.Step(Length);
	}
}

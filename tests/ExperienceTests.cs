/*
 * Plays scene "01" to its load of level "02" twice, once idle and once turning the head toward
 * each prompted object, and compares the end times. A second test restarts partway through and
 * checks that timing begins again from the reload. Frames.Until searches only past its previous
 * match, so acts must be awaited in the order they print.
 */
using UnityEngine;
using Xunit;

public class ExperienceTests
{
	static readonly string[] Acts = { "sound 背景音乐 plays on Music, looped", "RunEvent3", "RunEvent4", "RunEvent5", "RunEvent6", "RunEvent7", "\"To be continued . . .\"", "LoadLevel(\"02\")" };

	/// <summary>
	/// Returns the time of the last act, the "02" load, measured from the scene load.
	/// </summary>
	static float RunToTheEnd(Frames frames)
	{
		float end = 0;
		foreach (string act in Acts) end = frames.Until(act);
		return end;
	}

	[Fact]
	public void GazeAnswersMoveTheActsOnBeforeTheTimeoutsToTheSameEnd()
	{
		float idle = RunToTheEnd(new Frames("01"));

		Frames frames = new Frames("01");
		Transform head = GameObject.Find("Head").transform;
		frames.Until("ZombieRoot hidden");
		Frames.Turn(head, 270);
		// Holds the gaze at 270 for a second before turning on.
		Frames.Run(1);
		Frames.Turn(head, 180);
		frames.Until("RunEvent5");
		Frames.Turn(head, 190, 20);
		frames.Until("RunEvent6");
		Frames.Turn(head, 90);
		frames.Until("nurse1Object shown");
		Frames.Turn(head, 275);
		frames.Until("RunEvent7");
		Frames.Turn(head, 270);
		frames.Until("nurse2Object shown");
		Frames.Turn(head, 10);
		frames.Until("Dog shown");
		Frames.Turn(head, 270);
		float answered = frames.Until("LoadLevel(\"02\")");

		// An idle view waits out eight gaze timeouts, 63 s in all, the shortest of them 3 s.
		Assert.True(idle - answered > 60, "answered at " + answered + " s, idle at " + idle + " s");
		Assert.Equal("01", Application.loadedLevelName);
	}

	[Fact]
	public void RestartPartwayBringsBackAFreshSceneWhoseActsStartFromTheFirst()
	{
		Frames frames = new Frames("01");
		frames.Until("RunEvent4");
		Scenes.Buttons["restart"]();
		float reload = frames.Until("level 01 loaded");
		// Times are taken from the reload: 2 to 2.1 s for the first subtitle and 20 to 20.5 s for
		// RunEvent3 show the scene started over.
		Assert.InRange(frames.Until("\"(ChStr 0)\"") - reload, 2, 2.1f);
		Assert.InRange(frames.Until("RunEvent3") - reload, 20, 20.5f);
		// Searches the whole log, so RunEvent5 must not have printed before the restart either.
		Assert.DoesNotContain("RunEvent5", frames.Log);
	}
}

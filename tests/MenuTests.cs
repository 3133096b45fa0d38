/*
 * Drives the gaze menu in scene "00", which each test loads fresh through the frames field. Gaze
 * on a button fills its bar over about two seconds, then its action runs: button zero fades out
 * and loads "01", button one reloads "00", and button two quits. A turn away resets the old bar.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	readonly Frames frames = new Frames("00");
	readonly Transform view = GameObject.Find("Main Camera").transform;

	static float Fill(int button) { return GameObject.Find("Button" + button).GetComponent<Image>().fillAmount; }

	[Fact]
	public void TwoSecondsOfGazeOnButtonZeroFillItsBarThenFadeOutAndLoadTheExperience()
	{
		Frames.Run(1.9f);
		// At 1.9 s the bar is short of full; by 2.1 s it is full, yet the level is still "00"
		// while the fade runs.
		Assert.InRange(Fill(0), 0.8f, 0.99f);
		Frames.Run(0.2f);
		Assert.Equal(1, Fill(0));
		Assert.Equal("00", Application.loadedLevelName);
		Assert.InRange(frames.Until("level 01 loaded"), 4.5f, 4.8f);
		Assert.Contains("bokeh3 hidden", frames.Log);
	}

	[Fact]
	public void ButtonTwoQuits()
	{
		Frames.Turn(view, 30);
		Frames.Run(2.1f);
		Assert.True(Host.quit);
	}

	[Fact]
	public void ATaggedObjectWithoutAnImageStillFiresAfterTwoSecondsOfGaze()
	{
		GameObject target = new GameObject("Target");
		target.tag = "Collider";
		target.transform.position = new Vector3(3, 0, 0);
		target.AddComponent<BoxCollider>();
		RayCubeManger manager = target.AddComponent<RayCubeManger>();
		manager.UI_Num = 2;
		manager.IsMenu = false;
		Frames.Turn(view, 90);
		Frames.Run(2.1f);
		Assert.True(Host.quit);
	}

	[Fact]
	public void TurningToAnotherButtonBeforeTheFillEndsStartsThatButtonFromZero()
	{
		Frames.Run(1.5f);
		Frames.Turn(view, -30);
		Frames.Run(0.1f);
		Assert.Equal(0, Fill(0));
		Assert.InRange(Fill(1), 0, 0.1f);
		// The first call consumes the initial load, so the second waits for a later load, 6 to 6.2
		// s after the first.
		frames.Until("level 00 loaded");
		Assert.InRange(frames.Until("level 00 loaded"), 6f, 6.2f);
	}

	[Fact]
	public void KeyAPlacesTheMenuInFrontOfTheTurnedViewASecondLater()
	{
		Transform menu = GameObject.Find("Menu").transform;
		Frames.Turn(view, 90);
		Host.Key("a");
		Frames.Run(0.9f);
		Assert.Equal(new Vector3(0, 0, 3), menu.position);
		Frames.Run(0.2f);
		Assert.Equal(0, (menu.position - view.position - view.forward * 3).magnitude, 3);
		float fill = Fill(0);
		Frames.Run(0.5f);
		// A two-second fill grows about 0.25 in half a second, so gaze on button zero carries on
		// after the move.
		Assert.InRange(Fill(0) - fill, 0.2f, 0.3f);
	}
}

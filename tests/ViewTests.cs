/*
 * Tests the view in scene "01": MouseLook turning the head from mouse deltas, SmoothFlow easing
 * the subtitles toward the head or another target, and SetDebugCam. Each test loads the scene anew
 * and steps one frame before its own input.
 */
using UnityEngine;
using Xunit;

// The view's scripts in the Player's scene "01": MouseLook on the head, SmoothFlow on the
// subtitles under it, SetDebugCam.
public class ViewTests
{
	readonly Transform head, subtitles;
	readonly GameObject debugCam;

	public ViewTests()
	{
		new Frames("01");
		head = GameObject.Find("Head").transform;
		subtitles = GameObject.Find("Subtitles").transform;
		debugCam = GameObject.Find("DebugCam");
		Frames.Run(Frames.Length);
	}

	static void Mouse(float dx, float dy, bool button = true)
	{
		Host.Mouse(dx, dy, button);
		Frames.Run(Frames.Length);
	}

	[Fact]
	public void MouseLookTurnsOnlyWhileTheButtonIsHeldAndStopsThePitchAtSixty()
	{
		// Without the button nothing turns. Held, each unit turns 15 degrees: dx 2 gives yaw 30,
		// and dy 10 asks for 150 degrees of pitch but stops at 60 up, read as 300. Then dy -20
		// swings down and stops at 60.
		Mouse(2, 1, false);
		Assert.Equal(new Vector3(0, 0, 0), head.localEulerAngles);
		Mouse(2, 10);
		Assert.Equal(300, head.localEulerAngles.x, 3);
		Assert.Equal(30, head.localEulerAngles.y, 3);
		Mouse(0, -20);
		Assert.Equal(60, head.localEulerAngles.x, 3);
	}

	[Fact]
	public void MouseLooksXAndYModesTurnOneAxisAlone()
	{
		MouseLook look = head.GetComponent<MouseLook>();
		look.axes = MouseLook.RotationAxes.MouseX;
		Mouse(2, 1, false);
		Assert.Equal(new Vector3(0, 30, 0), head.localEulerAngles);
		look.axes = MouseLook.RotationAxes.MouseY;
		Mouse(2, 1, false);
		// In the one-axis modes the head turns without the button: dx 2 gives yaw 30, and then dy
		// 1 gives pitch 15 up, read as 345, with yaw left at 30.
		Assert.Equal(345, head.localEulerAngles.x, 3);
		Assert.Equal(30, head.localEulerAngles.y, 3);
	}

	[Fact]
	public void SmoothFlowLeavesItsParentAndClosesOnItsViewOrOnASwitchedTarget()
	{
		Assert.Null(subtitles.parent);
		Mouse(6, 0);
		float first = Vector3.Dot(subtitles.forward, head.forward);
		Frames.Run(0.5f);
		float later = Vector3.Dot(subtitles.forward, head.forward);
		// Half a second after a 90 degree turn the subtitles face nearer the head, but not yet
		// fully.
		Assert.True(first < later && later < 1, first + " then " + later);
		Frames.Run(2);
		Assert.Equal(1, Vector3.Dot(subtitles.forward, head.forward), 3);

		Transform door = GameObject.Find("door1").transform;
		door.position = new Vector3(1, 2, 3);
		// After the switch, within 3 s the subtitles sit at the door's position and face the way
		// it faces.
		subtitles.GetComponent<SmoothFlow>().SwitchTarget("door1");
		Frames.Run(3);
		Assert.Equal(0, (subtitles.position - door.position).magnitude, 3);
		Assert.Equal(1, Vector3.Dot(subtitles.forward, door.forward), 3);
	}

	[Fact]
	public void SetDebugCamHidesItsObjectOnThisPlayerPlatform()
	{
		Assert.False(debugCam.activeSelf);
	}
}

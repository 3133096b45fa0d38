/*
 * Runs VrMask coroutines on a mask built in an empty scene, checking the material's "_Alpha"
 * value, its color alpha and the fog distances over time.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class VrMaskTests
{
	readonly VrMask vrMask;
	readonly Material material;

	public VrMaskTests()
	{
		Host.Register("empty", () => { });
		new Frames("empty");
		GameObject mask = new GameObject("Mask");
		material = mask.AddComponent<MeshRenderer>().material;
		vrMask = mask.AddComponent<VrMask>();
		Frames.Run(Frames.Length);
	}

	[Fact]
	public void FadeToMovesAlphaOverItsDurationThenCallsBack()
	{
		bool called = false;
		vrMask.StartCoroutine(vrMask.FadeTo(1, 1f, Ease.Linear, false, () => called = true));
		Frames.Run(0.5f);
		// Linear over 1 s gives about half at 0.5 s; the callback fires only once the fade ends.
		Assert.InRange(material.GetFloat("_Alpha"), 0.45f, 0.55f);
		Assert.False(called);
		Frames.Run(0.55f);
		Assert.Equal(1, material.GetFloat("_Alpha"));
		Assert.True(called);

		// With true the fade moves color alpha instead and leaves "_Alpha" at 1. InOutCubic a
		// quarter through is 1 - 4 * 0.25³ = 0.9375 of the way back from 1.
		vrMask.StartCoroutine(vrMask.FadeTo(0, 1f, Ease.InOutCubic, true, null));
		Frames.Run(0.25f);
		Assert.InRange(material.color.a, 0.9f, 0.95f);
		Frames.Run(0.8f);
		Assert.Equal(0, material.color.a);
		Assert.Equal(1, material.GetFloat("_Alpha"));
	}

	[Fact]
	public void FogFadeToLeavesTheStartAloneWhenFromIsZero()
	{
		RenderSettings.fogStartDistance = 5;
		RenderSettings.fogEndDistance = 0;
		vrMask.StartCoroutine(vrMask.FogFadeTo(10, 0, 1f));
		Frames.Run(1.1f);
		// With from 0 the start distance stays 5 while the end eases from 0 to 10; with from 2 the
		// start is set to 2.
		Assert.Equal(5, RenderSettings.fogStartDistance);
		Assert.Equal(10, RenderSettings.fogEndDistance);

		vrMask.StartCoroutine(vrMask.FogFadeTo(20, 2, 1f));
		Frames.Run(1.1f);
		Assert.Equal(2, RenderSettings.fogStartDistance);
	}

	[Fact]
	public void MaskValueIgnoresAValueOutsideZeroToOne()
	{
		vrMask.MaskValue = 0.3f;
		vrMask.MaskValue = 1.5f;
		vrMask.MaskValue = -0.1f;
		// Only 0.3 lies within 0 to 1, so the later two writes leave it in place.
		Assert.Equal(0.3f, material.GetFloat("_Alpha"));
	}
}

// Stand-in for the DOTween tween library (DG.Tweening): float tweens with their eases, advanced
// each frame by an updater behaviour on a hidden object, which a level load destroys with its tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear, OutQuad, InOutCubic, InOutExpo }

	public class Tween
	{
		internal Action<float> apply;
		internal float duration, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal bool complete;

		internal void Advance(float deltaTime)
		{
			elapsed += deltaTime;
			float t = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
			apply(Curve(t));
			complete = t >= 1;
		}

		float Curve(float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
				case Ease.InOutExpo:
					if (t == 0 || t == 1) return t;
					return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, 10 - 20 * t)) / 2;
				default: return 1 - (1 - t) * (1 - t);
			}
		}
	}

	public class DOTween : MonoBehaviour
	{
		static DOTween updater;
		List<Tween> tweens = new List<Tween>();

		void Update()
		{
			foreach (Tween t in tweens.ToArray()) t.Advance(Time.deltaTime);
			tweens.RemoveAll(t => t.complete);
		}

		internal static DOTween Updater()
		{
			// Host.Load kills this object along with every other, so any unfinished tweens stop on
			// a level load. DOTween's own updater object is kept across scene loads.
			if (!updater) updater = new GameObject("[DOTween]").AddComponent<DOTween>();
			return updater;
		}

		internal static Tween Play(float from, float to, float duration, Action<float> setter)
		{
			Tween t = new Tween { duration = duration, apply = k => setter(from + (to - from) * k) };
			Updater().tweens.Add(t);
			return t;
		}

		internal static IEnumerator Wait(Tween t)
		{
			while (!t.complete) yield return null;
		}

		public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return Play(getter(), endValue, duration, setter);
		}
	}

	public static class TweenExtensions
	{
		public static Tween SetEase(this Tween t, Ease ease)
		{
			t.ease = ease;
			return t;
		}

		public static Coroutine WaitForCompletion(this Tween t) { return DOTween.Updater().StartCoroutine(DOTween.Wait(t)); }

		public static Tween DOFade(this AudioSource source, float endValue, float duration)
		{
			return DOTween.Play(source.volume, endValue, duration, v => source.volume = v);
		}

		public static Tween DOFade(this Material material, float endValue, float duration)
		{
			return DOTween.Play(material.color.a, endValue, duration, v => material.color = new Color(material.color.r, material.color.g, material.color.b, v));
		}

		public static Tween DOFloat(this Material material, float endValue, string property, float duration)
		{
			return DOTween.Play(material.GetFloat(property), endValue, duration, v => material.SetFloat(property, v));
		}

		public static Tween DOMove(this Transform transform, Vector3 endValue, float duration)
		{
			Vector3 from = transform.position;
			return DOTween.Play(0, 1, duration, k => transform.position = from + (endValue - from) * k);
		}
	}
}

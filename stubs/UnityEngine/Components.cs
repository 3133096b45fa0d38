// Stand-in for the game engine (UnityEngine): the components the scripts use, ray casts, and the
// engine's settings. Sound, animation and rendering are printed, not played or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		Transform _parent;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				// Position and rotation keep their world values across a reparent, but localScale
				// is left unchanged. Unity also adjusts the scale so the world size stays the
				// same.
				Vector3 p = position;
				Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 TransformPoint(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent == null ? p : _parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null) p = _parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		internal IEnumerable<Transform> Tree() { return new[] { this }.Concat(children.SelectMany(c => c.Tree())); }
	}

	public class Camera : Behaviour
	{
		public Ray ViewportPointToRay(Vector3 p)
		{
			// A vertical field of view of 60 degrees, the engine's default.
			float h = (float)Math.Tan(Math.PI / 6), w = h * Screen.width / Screen.height;
			return new Ray(transform.position, transform.rotation * new Vector3((2 * p.x - 1) * w, (2 * p.y - 1) * h, 1));
		}
	}

	public class Material
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Color color = Color.white;
		public Texture2D mainTexture;
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }
	}

	public class MeshRenderer : Component
	{
		public Material material = new Material();
	}

	public class Texture2D : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		public void Play()
		{
			Debug.Show("sound " + (clip ? clip.name : "(no clip)") + " plays on " + name + (loop ? ", looped" : ""));
		}
	}

	public class Animator : Behaviour
	{
		public void SetBool(string name, bool value) { Debug.Show(this.name + " animator " + name + " = " + value); }
		public void SetInteger(string name, int value) { Debug.Show(this.name + " animator " + name + " = " + value); }
	}

	public class ParticleSystem : Component
	{
		public int maxParticles = 1000;
		public bool enableEmission = true;
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	public class Collider : Behaviour
	{
		/// <summary>
		/// Here the bounds are the transform's position and its own localScale, ignoring rotation
		/// and parents' scale. Unity gives the world-space axis-aligned box around the collider.
		/// </summary>
		public Bounds bounds { get { return new Bounds { center = transform.position, size = transform.localScale }; } }
	}

	public class BoxCollider : Collider { }

	public class SphereCollider : Collider { }

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}

	public static class Physics
	{
		// Each collider is a unit cube or a sphere of radius 0.5 in its own space, as the engine's defaults.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			float nearest = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled))
			{
				Vector3 o = c.transform.InverseTransformPoint(ray.origin), d = c.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
				float t = c is SphereCollider ? Sphere(o, d) : Box(o, d);
				if (t >= 0 && t < nearest)
				{
					nearest = t;
					hit = new RaycastHit { transform = c.transform, point = ray.origin + ray.direction * t };
				}
			}
			return hit.transform != null;
		}

		static float Box(Vector3 o, Vector3 d)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
			for (int i = 0; i < 3; i++)
			{
				if (ds[i] == 0)
				{
					if (Math.Abs(os[i]) > 0.5f) return -1;
					continue;
				}
				float t1 = (-0.5f - os[i]) / ds[i], t2 = (0.5f - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}

		static float Sphere(Vector3 o, Vector3 d)
		{
			float a = Vector3.Dot(d, d), b = 2 * Vector3.Dot(o, d), disc = b * b - 4 * a * (Vector3.Dot(o, o) - 0.25f);
			return disc < 0 ? -1 : (-b - (float)Math.Sqrt(disc)) / (2 * a);
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode;
		public static float fogStartDistance, fogEndDistance;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1920 by 1080 and is writable. Unity reports the window's
		/// actual size, read-only.
		/// </summary>
		public static int width = 1920, height = 1080, sleepTimeout;
		public static ScreenOrientation orientation;
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public enum ScreenOrientation { LandscapeLeft }
	public enum KeyCode { Escape }
	public enum FogMode { Linear }
	public enum PrimitiveType { Sphere }
	public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXPlayer, LinuxPlayer }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		string _text = "";
		public Color color = Color.black;

		public string text
		{
			get { return _text; }
			set
			{
				if (value != _text) Debug.Show(name + " text: \"" + value + "\"");
				_text = value;
			}
		}
	}

	public class Image : Behaviour
	{
		float fill = 1;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0, 1); } }
	}
}

namespace UnityEngine.Rendering
{
	class Placeholder { }
}

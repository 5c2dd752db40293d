// Stand-in for the rest of the Unity engine that the game's scripts call: values (Vector3,
// Quaternion, Color), rendering and sound components that only remember what they are told
// (Sprite, SpriteRenderer, PolygonCollider2D, Animator, AudioSource, AudioListener), and Time,
// Random, Debug, Resources and Application.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color black { get { return new Color(0, 0, 0); } }

		public static bool operator ==(Color x, Color y)
		{
			return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		}

		public static bool operator !=(Color x, Color y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return other is Color c && this == c;
		}

		public override int GetHashCode()
		{
			return (r, g, b, a).GetHashCode();
		}

		public override string ToString()
		{
			string[] names = { "white", "grey", "green", "red", "yellow", "black" };
			Color[] colors = { white, grey, green, red, yellow, black };
			for (int i = 0; i < names.Length; i++) {
				if (colors[i] == this) {
					return names[i];
				}
			}
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	// A blank sprite: only its name tells one from another.
	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
		public Sprite sprite;
		public int sortingOrder;
	}

	public class PolygonCollider2D : Behaviour
	{
	}

	// Remembers its triggers and bools, so that they can be shown.
	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

		public void SetTrigger(string name)
		{
			values[name] = true;
		}

		public void ResetTrigger(string name)
		{
			values[name] = false;
		}

		public void SetBool(string name, bool value)
		{
			values[name] = value;
		}
	}

	// No sound is played here.
	public class AudioSource : Behaviour
	{
		public void Play()
		{
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Time
	{
		public static float time { get { return Host.time; } }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		// The max is excluded.
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.log.WriteLine(message);
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Host.Prefab(path);
		}
	}

	public static class Application
	{
		// At the end of the frame every scene object but the DontDestroyOnLoad ones goes and the
		// named scene is built.
		public static void LoadLevel(string name)
		{
			Host.LoadLevel(name);
		}
	}
}
